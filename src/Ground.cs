/*
 * Holds one ground tile's renderers, which EnvironmentController recolours per theme, and reports
 * the tile width.
 */
using System.Collections.Generic;
using UnityEngine;
public class Ground : MonoBehaviour
{
    public List<SpriteRenderer> stones;
    public SpriteRenderer floor;
    public SpriteRenderer floorEdge;
    public SpriteRenderer curves;
    public SpriteRenderer curvesShadow;
    public SpriteRenderer wall;

    private float width;
    public float Width
    {
        get
        {
            // Zero marks "not measured", so the first stone sprite's bounds width is read on first
            // use and cached.
            if (width == 0)
            {
                width = stones[0].GetComponent<SpriteRenderer>().sprite.bounds.size.x;
            }
            return width;
        }
    }
}
