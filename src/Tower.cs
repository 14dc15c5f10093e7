/*
 * Replays the tower animation from its start whenever a collider tagged bullet enters its trigger.
 */
using UnityEngine;	
public class Tower : MonoBehaviour 
{
	public Transform characterPoint;
	public SpriteRenderer spriteRenderer;
    public Animator towerAnimator;

    void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "bullet")
		{
            towerAnimator.CrossFade("tower", 0);
		}
	}
}
