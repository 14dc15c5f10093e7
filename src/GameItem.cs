/*
 * Serializable shop entry that pairs an id, icon and price with a prefab.
 */
using UnityEngine;

[System.Serializable]
public class GameItem 
{
    public string id;
    public Sprite icon;
    public int price;
    public GameObject prefab;
}
