/*
 * Game item data that adds the id of the character's default spell.
 */
using UnityEngine;

[System.Serializable]
public class CharacterGameItem : GameItem
{
	public string defaultSpellId;
}
