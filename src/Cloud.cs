/*
 * Stores a cloud's movement speed; this class does not move anything.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    public float speed;
}
