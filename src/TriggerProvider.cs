/*
 * Forwards each 2D trigger-enter collider to the onTriggerEnter action, doing nothing when none is
 * subscribed.
 */
using UnityEngine;

public class TriggerProvider : MonoBehaviour
{
	
	public System.Action<Collider2D> onTriggerEnter;

	void raiseOnTriggerEnter (Collider2D collider)
	{ 
		
		if (onTriggerEnter != null) {
			onTriggerEnter (collider);
		}
	}



	void OnTriggerEnter2D (Collider2D collision)
	{
		raiseOnTriggerEnter (collision);
	}


}
