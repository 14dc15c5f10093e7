/*
 * Keeps a set of decorative clouds drifting left. FirstSpawn replaces any existing clouds with a
 * random number of new ones scattered across the travel band. Update moves each cloud by its own
 * speed and recycles it to spawnPosX once it passes destroyPosX.
 */
using System.Collections.Generic;
using UnityEngine;
public class DecorationCloudsController : MonoBehaviour
{
    public Cloud cloudPrefab;
    public Vector2 minMaxCount;
    public Vector2 minMaxSpeed;
    public Vector2 minMaxYPos;
    public float spawnPosX;
    public float destroyPosX;

    private List<Cloud> clouds = new List<Cloud>();

    public void FirstSpawn()
    {
        if (clouds.Count > 0)
        {
            foreach (var item in clouds)
            {
                Destroy(item.gameObject);
            }
            clouds.Clear();
        }
        // The float draw from x to y + 1 is truncated, so minMaxCount (2, 4) yields 2, 3 or 4
        // clouds.
        int count = (int)Random.Range(minMaxCount.x, minMaxCount.y + 1);
        for (int i = 0; i < count; i++)
        {
            var temp = Instantiate(cloudPrefab);
            temp.transform.SetParent(transform);
            clouds.Add(temp);
            // The starting X lies anywhere between the spawn and destroy positions, so the band is
            // already populated on the first frame.
            temp.transform.position = new Vector3(Random.Range(spawnPosX, destroyPosX), Random.Range(minMaxYPos.x, minMaxYPos.y), transform.position.z);
            temp.speed = Random.Range(minMaxSpeed.x, minMaxSpeed.y);
        }
    }

    void Update()
    {
        foreach (var item in clouds)
        {
            // Recycling keeps the list size fixed, and each recycled cloud gets a fresh height and
            // speed.
            if (item.transform.position.x <= destroyPosX)
            {
                item.transform.position = new Vector3(spawnPosX, Random.Range(minMaxYPos.x, minMaxYPos.y), transform.position.z);
                item.speed = Random.Range(minMaxSpeed.x, minMaxSpeed.y);
            }
            item.transform.position += Vector3.left * Time.deltaTime * item.speed;
        }
    }
}
