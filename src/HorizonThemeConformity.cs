/*
 * Serializable pairing of a game theme with the Horizon object used for it.
 */
using UnityEngine;

[System.Serializable]
public class HorizonThemeConformity
{
	public GameController.Theme theme;
	public Horizon horizon;
}
