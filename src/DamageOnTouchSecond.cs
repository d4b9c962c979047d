using UnityEngine;

/// <summary>
/// Add this class to an object and it will cause damage (as defined in the Damage Caused field in the inspector) to any classes that inherit from Health that are in the trigger zone. Requires a Collider2D.
/// </summary>
public class DamageOnTouchSecond : DamageOnTouch
{
    private Transform TargetAttack;
    #region Tag Attack
    public override void OnTriggerStay2D(Collider2D collider)
    {
        if (TargetAttack != null)
        {
            return;
        }
        if (collider.gameObject.GetComponent<DamageOnTouch>())
        {
            return; // bỏ qua đạn của kẻ địch
        }
        Colliding(collider);
    }

    protected override void GetAttack(Collider2D collider)
    {

        //Check parent Health
        if (collider.GetComponent<Health>() == null)
        {
            _colliderHealth = collider.GetComponentInParent<Health>();
        }
        else
        {
            _colliderHealth = collider.GetComponent<Health>();
        }
        if (_colliderHealth != null)
        {
            // Storing the hit transform blocks later OnTriggerStay2D hits. OnTriggerEnter2D is not
            // gated by it.
            TargetAttack = collider.transform;//Lưu name mục tiêu hiện tại
            OnCollideWithDamageable(_colliderHealth);
        }
    }
    #endregion
}
