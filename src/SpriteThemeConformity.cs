/*
 * Serializable pairing of a game theme with a sprite, used by StartScreen to skin its buttons.
 */
using UnityEngine;

[System.Serializable]
public class SpriteThemeConformity
{
	public GameController.Theme theme;
	public Sprite sprite;
}
