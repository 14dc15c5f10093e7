/*
 * Spawns a burst of coin and diamond objects at a position, replacing the previous burst.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyDropAnimator : MonoBehaviour
{
    public GameObject coinPrefab;
    public GameObject diamondPrefab;
    public int coinsToDiamond;
    List<GameObject> toRemove = new List<GameObject>();

    public void SpawnAnimation(Vector3 position, int coinsCount)
    {
        // Objects from the previous call are destroyed first, so only one burst exists at a time.
        if (toRemove.Count > 0)
        {
            foreach (var r in toRemove)
            {
                Destroy(r);
            }

            toRemove.Clear();
        }

        // Each group of coinsToDiamond coins becomes one diamond and the rest stay coins: 23 coins
        // at 10 per diamond spawn 3 coins and 2 diamonds. coinsToDiamond must not be zero.
        for (int i = 0; i < coinsCount%coinsToDiamond; i++)
        {
            toRemove.Add(Instantiate(coinPrefab, position, Quaternion.Euler(0, 0, Random.Range(0f, 360f))));
        }

        for (int i = 0; i < coinsCount/coinsToDiamond; i++)
        {
            toRemove.Add(Instantiate(diamondPrefab, position, Quaternion.Euler(0, 0, Random.Range(0f, 360f))));
        }
    }
}
