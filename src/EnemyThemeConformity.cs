/*
 * Serializable pairing of a game theme with the enemy used for it.
 */
using UnityEngine;

[System.Serializable]
public class EnemyThemeConformity
{
	public GameController.Theme theme;
	public Enemy enemy;
}
