/*
 * Serializable pairing of a game theme with the colors of the ground's stones, floor, floor edge,
 * curves, curve shadows and walls.
 */
using UnityEngine;

[System.Serializable]
public class GroundThemeConformity
{
	public GameController.Theme theme;
	public Color stonesColor;
	public Color floorColor;
	public Color floorEdgeColor;
	public Color curvesColor;
	public Color curvesShadowColor;
	public Color wallColor;
}
