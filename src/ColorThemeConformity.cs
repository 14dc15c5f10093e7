/*
 * Serializable pairing of a game theme with a single color.
 */
using UnityEngine;

[System.Serializable]
public class ColorThemeConformity
{
	public GameController.Theme theme;
	public Color color;
}
