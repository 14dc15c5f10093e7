/*
 * An enemy that aims at the player before it fires and dies from the first bullet entering its
 * head or body trigger. Either trigger reports the kill through onShooted, with true for a head
 * shot, then switches to the Dead state and spawns a hit particle rotated to the bullet's heading.
 * isDead, which ResetCharacter also clears, stops a second contact from counting. No hit counts
 * while GameController.missed is set.
 */
using System;
using UnityEngine;

public class Enemy : Character
{
    public TriggerProvider headTrigger;
    public TriggerProvider bodyTrigger;
    public bool isDead = false;
    public Vector3 shiftForTarget;
    public Action<bool> onShooted;

    /// <summary>
    /// Holds the last spell fired by any enemy and is set on every shot.
    /// </summary>
    public static Spell currentEnemySpell;

    #region Public methods

    public override void Shot ()
    {
        currentEnemySpell = spell;

        Vector3 aimPoint = GameController.Instance.playerCharacter.transform.position + shiftForTarget;
        // The cast to Vector2 drops z, so aiming happens in the XY plane.
        Vector2 direction = (aimPoint - shoulder.position).normalized;
        Quaternion rotation = Quaternion.LookRotation(direction);
        Vector3 angle = rotation.eulerAngles;

        // The x Euler angle of the look rotation is used as the shoulder's z angle. This is set
        // before base.Shot spawns the spell at shotPoint.
        shoulder.rotation = Quaternion.Euler(0, 0, angle.x);

        base.Shot();
    }

    public override void ResetCharacter ()
    {
        base.ResetCharacter ();

        isDead = false;
    }
    #endregion

    #region Private methods

    private void Awake()
    {
        isDead = false;

        // These handlers are subscribed once, in Awake, and stay attached across resets.
        headTrigger.onTriggerEnter += HeadShot;
        bodyTrigger.onTriggerEnter += BodyShot;
    }

    private void HeadShot(Collider2D collider)
    {
        if (isDead || GameController.missed)
        {
           return;
        }
        if (collider.tag == "bullet")
        {
            isDead = true;
            // Read before the callback, which restarts the count on the third head shot in a row.
            bool isBonusShot = GameController.Instance.headShotInARow == 2;
            raiseOnShooted(true);
            SetCharacterState(CharacterState.Dead);

            var bullet = collider.GetComponent<Bullet>();
            // The third headshot in a row shows the bonus effect; other head shots show the normal
            // hit effect.
            if (isBonusShot)
            {
                
                // The Spell component is on the parent object of the bullet's collider.
                var spell = collider.transform.parent.GetComponent<Spell>();
                if (spell.prefabParticleHitBonus)
                {
                    // angleBullet is in radians; multiplying by 180 / 3.14 gives the z rotation in
                    // degrees.
                    var particle = Instantiate(spell.prefabParticleHitBonus, headTrigger.transform.position, Quaternion.Euler(new Vector3(0f, 0f, bullet.angleBullet * 180f / 3.14f)));
                    particle.GetComponent<ItemParticle>().TriggerAction();
                }
            }
            else
            {
                var spell = collider.transform.parent.GetComponent<Spell>();
                if (spell.prefabParticleHitChar)
                {
                    var particle = Instantiate(spell.prefabParticleHitChar, headTrigger.transform.position, Quaternion.Euler(new Vector3(0f, 0f, bullet.angleBullet * 180f / 3.14f)));
                    particle.GetComponent<ItemParticle>().TriggerAction();
                }
            }
        }
    }

    private void BodyShot(Collider2D collider)
    {
        if (isDead || GameController.missed)
        {
            return;
        }

        if (collider.tag == "bullet")
        {
            isDead = true;
            // A body hit always reports false and always uses the normal hit particle, never the
            // bonus one.
            raiseOnShooted(false);
            SetCharacterState(CharacterState.Dead);

            var bullet = collider.GetComponent<Bullet>();

            var spell = collider.transform.parent.GetComponent<Spell>();
            if (spell.prefabParticleHitChar)
            {
                var particle = Instantiate(spell.prefabParticleHitChar, bodyTrigger.transform.position, Quaternion.Euler(new Vector3(0f, 0f, bullet.angleBullet * 180f / 3.14f)));
                particle.GetComponent<ItemParticle>().TriggerAction();
            }
            
        }
    }

    private void raiseOnShooted(bool isHeadShot)
    {
        if (onShooted != null)
        {
            onShooted(isHeadShot);
        }
    }
    #endregion
}
