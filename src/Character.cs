/*
 * Base for player and enemy characters. SetCharacterState stores the state and runs the matching
 * virtual behaviour; each behaviour cross-fades the animator to a named clip, and Dead also raises
 * onDied. Shot spawns the current spell at shotPoint with an optional muzzle particle.
 */
using System;
using UnityEngine;

public class Character : MonoBehaviour
{
	public enum CharacterState
	{
		Idle,
        Walk,
		Shoot,
		Dead
	}

	public Animator animator;
	public Transform shoulder;
	public Transform shotPoint;
	public Spell spell;
	public Action onDied;
    public CharacterState currentState;

	public virtual void SetCharacterState(CharacterState newState)
	{
		currentState = newState;

		switch (currentState)
		{
		    case CharacterState.Idle:
			    IdleBehaviour();
			    break;
            case CharacterState.Walk:
                WalkBehaviour();
                break;
            case CharacterState.Shoot:
			    ShootBehaviour();
			    break;
		    case CharacterState.Dead:
			    DeadBehaviour();
			    break;
		}
	}

	public virtual void ResetCharacter()
	{
		gameObject.SetActive(true);

		// Clears any aim set on the shoulder, such as the rotation from Enemy.Shot, before the
		// character returns to Idle.
		shoulder.rotation = default(Quaternion);

		SetCharacterState(CharacterState.Idle);
	}

	/// <summary>
	/// Shot from current spell
	/// </summary>
	public virtual void Shot()
	{
		var bullet = Instantiate(spell, shotPoint.position, shotPoint.rotation);

		bullet.SetBulletOptions(true);

		if (bullet.prefabParticleShoot)
		{
			var particle = Instantiate(bullet.prefabParticleShoot, shotPoint.position, shotPoint.rotation);
			// The particle prefab must carry an ItemParticle component, because TriggerAction is
			// called on it without a check.
			particle.GetComponent<ItemParticle>().TriggerAction();
		}
    }

    #region Behaviour

    protected virtual void IdleBehaviour()
	{
		if (animator != null)
		{
			// A transition time of zero switches clips at once. A missing animator is skipped, so
			// the state still changes.
			animator.CrossFade("idle", 0);
		}
	}

    protected virtual void WalkBehaviour()
    {
        if (animator != null)
        {
            animator.CrossFade("walk", 0);
        }
    }

    protected virtual void ShootBehaviour()
    {
        if (animator != null)
            animator.CrossFade("shoot", 0);
    }

    protected virtual void DeadBehaviour()
    {
        if (animator != null)
        {
            animator.CrossFade("die", 0);
        }

        // Listeners are told of the death after the die clip has started.
        raiseOnDied();
    }
    #endregion

    protected void raiseOnDied()
    {
        if (onDied != null)
        {
            onDied();
        }
    }
}
