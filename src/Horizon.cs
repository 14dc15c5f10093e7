/*
 * Stores a horizon strip's width, used to place and wrap its copies.
 */
using UnityEngine;
public class Horizon : MonoBehaviour
{
    public float width;
}
