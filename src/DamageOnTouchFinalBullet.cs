/*
 * Bullet damage that reacts only to its FinalTargetBulletController's target and passes that
 * collider to Colliding.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class DamageOnTouchFinalBullet : DamageOnTouch
{
    public override void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject != GetComponent<FinalTargetBulletController>().targetAttack.gameObject)
        {
            return;
        }

        Colliding(collider);
    }
}
