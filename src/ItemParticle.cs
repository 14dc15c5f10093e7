/*
 * Wraps a particle effect object. TriggerAction activates it and its direct children. Remove stops
 * emission on it and any direct child systems, then destroys it two seconds later. A positive
 * deleteTime makes Update call Remove when it counts down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ItemParticle : MonoBehaviour
{
    public float deleteTime = -1;

    private List<ParticleSystem> _arrayParticleSystems;

    public void Init()
    {
        // Init records systems only on this object and its direct children, not deeper
        // descendants.
        _arrayParticleSystems = new List<ParticleSystem>();

        if (gameObject.GetComponent<ParticleSystem>() != null)
        {
            _arrayParticleSystems.Add(gameObject.GetComponent<ParticleSystem>());
        }

        foreach (Transform child in gameObject.transform)
        {
            if (child.GetComponent<ParticleSystem>() != null)
            {
                _arrayParticleSystems.Add(child.GetComponent<ParticleSystem>());
            }
        }
    }

    public void TriggerAction()
    {
        if (gameObject.GetComponent<ParticleSystem>() != null)
        {
            gameObject.SetActive(true);
        }
        foreach (Transform child in gameObject.transform)
        {
            child.gameObject.SetActive(true);
        }
    }

    public void Remove()
    {
        if (gameObject.GetComponent<ParticleSystem>() != null)
        {
            // StopEmitting lets live particles finish, and the two-second delay gives them time
            // before destruction.
            gameObject.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }
        foreach (Transform child in gameObject.transform)
        {
            if (child.GetComponent<ParticleSystem>() != null)
            {
                child.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
        }
        StartCoroutine(DelayDestroy());
    }

    public IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }

    void Update()
    {
        // The default -1 disables the timer. Once the timer passes zero it stays non-positive, so
        // Remove runs once.
        if (deleteTime > 0)
        {
            deleteTime -= Time.deltaTime;
            if (deleteTime <= 0)
            {
                Remove();
            }
        }
    }
}
