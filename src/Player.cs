/*
 * Player-controlled shooter. While the game state is Game and isReadyForShot is true, holding the
 * mouse button away from UI enters Shoot and turns the shoulder upward; releasing fires the spell
 * from shotPoint. Each shot starts a 0.35 s delay, after which a coroutine turns the shoulder back
 * at double speed and snaps it to zero. PresenterShot fires at a given angle without input, and
 * touching a "bullet" trigger sets the Dead state and spawns the hitting spell's hit particle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Player : Character
{
	public float minAngle;

	private bool isAIM;

	public float maxAngle = 90f;

	public float rotationSpeed = 10f;

	/// <summary>
	/// Cleared after a release shot; nothing in this class sets it back to true.
	/// </summary>
	public bool isReadyForShot = true;

	public void RotateShoulderToStartPosition()
	{
		this.StartCoroutine(this.RotateShoulderToStartPosRoutine());
	}

	public void PresenterShot(float angle)
	{
		this.SetCharacterState(CharacterState.Shoot);
		this.shoulder.rotation = Quaternion.Euler(0f, 0f, angle);
		this.Shot();
	}

	public override void Shot()
	{
		// The static missed flag is reset before every shot.
		GameController.missed = false;
		Instantiate(this.spell, this.shotPoint.position, this.shotPoint.rotation).SetBulletOptions(false);
		if (this.spell.prefabParticleShoot)
		{
			// The particle's x rotation mirrors the shot angle, e.g. a shotPoint z of 30° gives x
			// = 330°, with y fixed at 90°.
			GameObject particle = Instantiate(this.spell.prefabParticleShoot, this.shotPoint.position, Quaternion.Euler(new Vector3(360f - this.shotPoint.eulerAngles.z, 90f, 0f)));
			particle.GetComponent<ItemParticle>().TriggerAction();
		}
		this.StartCoroutine(this.DelayBack());
	}

	private IEnumerator DelayBack()
	{
		yield return new WaitForSeconds(0.35f);
		this.RotateShoulderToStartPosition();
		yield break;
	}

	private void Update()
	{
		if (GameController.Instance.CurrentState == GameController.GameState.Game && this.isReadyForShot)
		{
			// isOverUI checks both the mouse pointer and the first touch, so pressing a UI button
			// does not aim.
			if ((Input.GetMouseButton(0) && !this.isOverUI()))
			{
				// State and isAIM are set only on the first frame of a hold; the release branch
				// fires only when such a hold has begun.
				if (this.currentState != Character.CharacterState.Shoot)
				{
					this.SetCharacterState(Character.CharacterState.Shoot);
					this.isAIM = true;
				}
				this.RotateShoulder(Vector3.forward, 1);
			}
			else if ((Input.GetMouseButtonUp(0) && this.isAIM))
			{
				this.Shot();
				this.isAIM = false;
				this.isReadyForShot = false;
			}
		}
	}

	private bool isOverUI()
	{
		return EventSystem.current.IsPointerOverGameObject() || (Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId));
	}

	private IEnumerator RotateShoulderToStartPosRoutine()
	{
		float prevAngle = this.shoulder.rotation.eulerAngles.z;
		// Stops at minAngle, or when z grows, which means it wrapped past zero: e.g. 5 → 1 → 357,
		// where 357 > 1 ends the loop before the snap to zero.
		while (this.shoulder.rotation.eulerAngles.z > this.minAngle && prevAngle >= this.shoulder.rotation.eulerAngles.z)
		{
			prevAngle = this.shoulder.rotation.eulerAngles.z;
			this.RotateShoulder(Vector3.back, 2);
			yield return null;
		}
		this.shoulder.rotation = Quaternion.Euler(Vector3.zero);
		yield break;
	}

	private void RotateShoulder(Vector3 direction, int type)
	{
		// Angles of 355° or more are read as a wrap just below zero and snapped back to 0.
		if (this.shoulder.rotation.eulerAngles.z >= 355f)
		{
			this.shoulder.rotation = Quaternion.Euler(Vector3.zero);
		}
		// Turns only while z is at most maxAngle; type 1 turns rotationSpeed degrees per second
		// and any other type twice that, e.g. speed 10 at 0.02 s per frame gives 0.2° or 0.4°.
		if (this.shoulder.rotation.eulerAngles.z <= this.maxAngle)
		{
			if (type == 1)
			{
				this.shoulder.Rotate(direction * Time.deltaTime * this.rotationSpeed);
			}
			else
			{
				this.shoulder.Rotate(direction * Time.deltaTime * this.rotationSpeed * 2f);
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "bullet")
		{
			this.SetCharacterState(Character.CharacterState.Dead);
			// The bullet collider's parent must carry the Spell component.
			Spell spell = collision.transform.parent.GetComponent<Spell>();
			if (spell.prefabParticleHitBonus)
			{
				GameObject particle = Instantiate(spell.prefabParticleHitBonus, base.transform.position, Quaternion.Euler(Vector3.zero));
				particle.GetComponent<ItemParticle>().TriggerAction();
			}
		}
	}

	/// <summary>
	/// Spawns the hit particle at z = 0 without changing the character state.
	/// </summary>
	public void BlowPlayer(Spell spell)
	{
		if (spell.prefabParticleHitBonus)
		{
			GameObject particle = Instantiate(spell.prefabParticleHitBonus, new Vector3(base.transform.position.x, base.transform.position.y, 0f), Quaternion.Euler(Vector3.zero));
			particle.GetComponent<ItemParticle>().TriggerAction();
		}
	}
}
