/*
 * Runs one cast of a spell. SetBulletOptions configures the bullets, Activate hooks each bullet's
 * onHit and attaches optional trails, and SpawnBullets releases them in order. OnBulletDestroy
 * collects each report, plays miss or hit effects, and once every bullet has reported destroys the
 * spell, first telling GameController of a miss if none hit the mark.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Spell : MonoBehaviour
{
	public string spellName;
	public float rechargeTime;
	public float power=10f;
	public GameObject prefabParticleShoot;
	public GameObject prefabParticleTrail;
	public GameObject prefabParticleHitWall;
	public GameObject prefabParticleHitChar;
	public GameObject prefabParticleHitBonus;
	[SerializeField]private List<Bullet> bullets=new List<Bullet> ();
	private List<Bullet> shotedBullets=new List<Bullet>();

	/// <summary>
	/// Entry point of a cast; Power and isSimple are set on every bullet before Activate releases
	/// them.
	/// </summary>
	public void SetBulletOptions (bool isSimple)
	{
		gameObject.SetActive (true);
		foreach (var item in bullets) {
			item.isSimple = isSimple;
			item.Power = power;
		}
		Activate ();

	}

	void Activate ()
	{
		foreach (var item in bullets) {
			item.onHit += OnBulletDestroy;
			if (prefabParticleTrail) {
				GameObject trail = Instantiate (prefabParticleTrail, item.transform.position, item.transform.rotation);
				item.targetTrail = trail.transform;
				trail.GetComponent<ItemParticle> ().TriggerAction ();
			}
		}
		StartCoroutine (SpawnBullets ());
		ManagerSounds.PlayEffect (spellName + "_shoot");
	}

	/// <summary>
	/// Waits rechargeTime between bullets; with 0 or less, all bullets are activated in the same
	/// frame.
	/// </summary>
	IEnumerator SpawnBullets ()
	{
		for (int i = 0; i < bullets.Count; i++) {
			bullets [i].gameObject.SetActive (true);
			if (rechargeTime > 0)
				yield return new WaitForSeconds (rechargeTime);
		}
	}

	void OnBulletDestroy(Bullet bullet)
	{
		// Only bullets with a trail are unsubscribed and lose their trail here.
		if (bullet.targetTrail != null) {
			bullet.onHit-= OnBulletDestroy;
			bullet.targetTrail.gameObject.GetComponent<ItemParticle> ().Remove ();
			bullet.targetTrail = null;
		}
		shotedBullets.Add (bullet);
		if (bullet.isHitTheWall) {
			ManagerSounds.PlayEffect (spellName + "_miss");
			if (prefabParticleHitWall) {
				// angleBullet goes from radians to degrees with 3.14 as pi: 1.57 gives
				// 1.57*180/3.14 = 90 degrees.
				GameObject particle = Instantiate (prefabParticleHitWall, bullet.transform.position, Quaternion.Euler (new Vector3 (0, 0, bullet.angleBullet * 180 / 3.14f)));
				particle.GetComponent<ItemParticle> ().TriggerAction ();
			}
		} else if (bullet.isHitTheMark) {
			ManagerSounds.PlayEffect (spellName + "_hit");

			foreach (Bullet b in bullets) {
				// Disables every bullet's collider so the remaining ones stop colliding after the
				// first hit.
				b.GetComponent<Collider2D>().enabled=false;
			}
		} 
		// Completion is count-based, so a bullet reported twice counts twice.
		if (bullets.Count == shotedBullets.Count) {
			if(!shotedBullets.Exists(item=>item.isHitTheMark)){
				GameController.Instance.BulletsMiss(spellName);
			}
			Destroy (gameObject);
		}

	}

}
