/*
 * Bullet that flies along its local right axis at power units per second, dragging its trail,
 * until it reaches or passes the player's x. It then stops, shows its children, cancels the
 * parent's z rotation and plays the lightning animation and sound; after 0.2 s it marks a hit,
 * raises its hit event, and kills and blows up the player with the current enemy spell.
 */
using UnityEngine;
using System.Collections;

public class VoldemortBullet : Bullet
{
	public Animator lightAnimator;
	bool isAnimationStarted=false;

	void Update ()
	{
		if (isAnimationStarted)
			return;
		transform.position += transform.right * power * Time.deltaTime;
		if (targetTrail != null) {
			targetTrail.position = transform.position;
			targetTrail.rotation = transform.rotation;
			Debug.Log ("== " + transform.position);
		}

		// isAnimationStarted makes this branch run once; later Updates return at once.
		if (transform.position.x <= GameController.Instance.playerCharacter.transform.position.x) {
			foreach (Transform item in transform) {
				item.gameObject.SetActive (true);
			}
			transform.Rotate (new Vector3 (0, 0, -transform.parent.eulerAngles.z));
			lightAnimator.CrossFade ("lightning", 0);
			ManagerSounds.PlayEffect ("voldemort_lightning");
			isAnimationStarted = true;
			StartCoroutine(AfterHit());
		}
	}

	IEnumerator AfterHit()
	{
		yield return new WaitForSeconds (0.2f);
		isHitTheMark = true;
		RiseOnHit ();
		GameController.Instance.playerCharacter.SetCharacterState (Character.CharacterState.Dead);
		GameController.Instance.playerCharacter.BlowPlayer (Enemy.currentEnemySpell);
	}
}
