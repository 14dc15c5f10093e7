/*
 * Lazy singleton holding the character and spell item lists: Instance returns the cached
 * component, else one found in the scene, else a new one on a GameObject named Vars.
 * GameItemToPrefab pairs an item id with its prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Vars : MonoBehaviour
{
	private static Vars instance=null;
	public static Vars Instance
	{
		get
		{
			if(instance==null)
				instance=GameObject.FindObjectOfType<Vars>();
			if (instance ==null)
			{
				GameObject go=new GameObject();
				instance=go.AddComponent<Vars>();
				go.name="Vars";
			}
			return instance;
		}
	}

	public List<CharacterGameItem> characterGameItems;
	public List<GameItem> spellGameItems;

}

[System.Serializable]
public class GameItemToPrefab
{
    public string id;
    public GameObject prefab;
}
