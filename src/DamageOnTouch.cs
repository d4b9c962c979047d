using System;
using MEC;
using UnityEngine;
using Random = UnityEngine.Random;

public delegate bool DelegateCheckAttack();
/// <summary>
/// Add this class to an object and it will cause damage (as defined in the Damage Caused field in the inspector) to any classes that inherit from Health that are in the trigger zone. Requires a Collider2D.
/// </summary>
[AddComponentMenu("Corgi Engine/Character/Damage/DamageOnTouch")]
public class DamageOnTouch : MonoBehaviour
{
    /// the amount of health to remove from the player's health bar
    public int DamageCaused;

    protected Health _colliderHealth;
    protected Health _health;
    public Character Character;    
    [Header("Audio Hit")]
    public AudioClip _audio;
    public float _volume = 0.6f;
    public bool IsActiveObjectDiffirentBullet = false;
    #region biến kiểm tra đã bắn trúng chưa
    private bool isAttacked;
    public bool IsAttacked { get => isAttacked; set => isAttacked = value; }
    #endregion
    #region Check xem đã bắn audio chưa
    protected bool isPlayAudioHit = false;

    public bool IsPlayAudioHit { get => isPlayAudioHit; set => isPlayAudioHit = value; }
    #endregion
    #region nổ AOE
    [Header("Boom")]
    public bool isBoom = false; //Check xem có phải bom hay không
    #endregion
    private void Start()
    {
        // Character is only assigned when one is found, so a Character the shooter set on a
        // spawned bullet before Start is kept.
        if (GetComponentInParent<Character>() != null) Character = GetComponentInParent<Character>();
        else if(GetComponent<Character>() != null) Character = GetComponent<Character>();
        // Starts armed, so the first hit of a non-area attacker always lands.
        IsAttacked = false;
    }
    #region Tag Attack
    public virtual void OnTriggerStay2D(Collider2D collider)
    {

    }
    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // Any collider carrying its own DamageOnTouch is ignored, so bullets and hitboxes never
        // damage each other.
        if (collider.gameObject.GetComponent<DamageOnTouch>())
        {
            return; // bỏ qua đạn của kẻ địch
        }
        Colliding(collider);
    }
    protected virtual void Colliding(Collider2D collider)
    {
        #region Badboon
        if (Character != null) //Check xem có phải Badboon không
        {
            // The same KindofEnemy means the same side; touching a teammate deals nothing.
            if(collider.GetComponent<Character>() !=null && collider.GetComponent<Character>().Data.KindofEnemy == Character.Data.KindofEnemy)
            {
                return; //Tránh trường hợp DamageOnTouch của chính nó bị Active
            }
            // Area attackers damage every collider that enters. Others damage once, until
            // ResetIsAttackedValue re-arms them.
            if (Character.Data.IsAttackInRange)
            {
                GetAttack(collider); //Đánh bình thường
            }
            else if (!IsAttacked)
            {
                GetAttack(collider); //Nhận damage
                IsAttacked = true;
            }
            // The hit sound plays at most once per reset, and only for bullets (BulletIdentifier)
            // or when IsActiveObjectDiffirentBullet is set.
            if (!IsPlayAudioHit)
            {
                IsPlayAudioHit = true;
                if (IsActiveObjectDiffirentBullet || GetComponent<BulletIdentifier>())
                {
                    Gamemanager.Instance.PlayAudio(_audio, _volume, collider.gameObject.transform.position, false);
                }
            }
        }
        else
        {
            GetAttack(collider); //Đánh bình thường cho Bullet
            if (!IsPlayAudioHit)
            {
                IsPlayAudioHit = true;
                if (IsActiveObjectDiffirentBullet || GetComponent<BulletIdentifier>())
                {
                    Gamemanager.Instance.PlayAudio(_audio, _volume, collider.gameObject.transform.position, false);
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Health may sit on a parent of the collider; the collider's own Health wins when both exist.
    /// </summary>
    protected virtual void GetAttack(Collider2D collider)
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
            OnCollideWithDamageable(_colliderHealth);

        }
    }
    #endregion
    protected virtual void OnCollideWithDamageable(Health health)
    {
        #region nổ AOE
        // A bomb flips a target's bubble to special. If the hit cannot kill (CurrentHealth >
        // DamageCaused), it flips back after 0.5 s. The delayed call rechecks the target because
        // it may be destroyed by then.
        if (isBoom) //Check xem có phải bom hay không
        {
            if (health.GetComponent<BubbleShowController>())
            {
                health.GetComponent<BubbleShowController>().ChangeToSpecial();
                if(health.CurrentHealth> DamageCaused) Timing.CallDelayed(0.5f, () => {
                    try //Do log on destroyed enemy
                    {
                        if (health)
                        {
                            health.GetComponent<BubbleShowController>().ChangeToNormal();
                        }
                    }catch(Exception e)
                    {

                    }
                });
            }
        }
        #endregion
        #region Badboon
        if (Character != null)
        {
            // Magic reduction applies only to bullets, and only when the target's EnemyLevel
            // reaches the skill's LevelRquiment. DameMagicReduction is divided by 100 as a
            // percentage.
            if (health.GetComponent<DefenceAttackMagicSkillController>() != null && GetComponent<BulletIdentifier>()&& health.GetComponent<Character>().Data.EnemyLevel >= (int)health.GetComponent<DefenceAttackMagicSkillController>().LevelRquiment) // check xem đối tượng bị bắn có skill Giảm phép hay không
            {
                health.Damage((int)(Character.Data.AttackDamge * (1 + Character.IncreaseAttackDamgePercent) * (1 - health.GetComponent<DefenceAttackMagicSkillController>().DameMagicReduction / 100)), Character.Data.KindofEnemy, null); //Nhận damage
                // The attack bonus is spent by this one hit.
                Character.IncreaseAttackDamgePercent = 0;
            }
            else
            {
                // Example: AttackDamge 100 with IncreaseAttackDamgePercent 0.25 gives (int)125.
                // This branch passes the attacker's transform as the source; the reduced branch
                // passes null.
                health.Damage((int)(Character.Data.AttackDamge * (1 + Character.IncreaseAttackDamgePercent)), Character.Data.KindofEnemy, Character.GetComponent<Transform>()); //Nhận damage
                Character.IncreaseAttackDamgePercent = 0;
            }
            // The bullet is destroyed only on a target whose side differs from
            // BulletController.KindOfEnemy, so it passes through its own side.
            if (GetComponent<BulletIdentifier>() && health.GetComponent<Character>().Data.KindofEnemy != GetComponent<BulletController>().KindOfEnemy) Destroy(this.gameObject);//Tránh trường hợp đạn đánh quân mình
        }
        else
        {
            // With no Character, the damage source side comes from BulletController.KindOfEnemy.
            if (health.GetComponent<DefenceAttackMagicSkillController>() != null && GetComponent<BulletIdentifier>()&&health.GetComponent<Character>().Data.EnemyLevel >= (int)health.GetComponent<DefenceAttackMagicSkillController>().LevelRquiment) // check xem đối tượng bị bắn có skill Giảm phép hay không
            {
                health.Damage((int)((DamageCaused) * (1 - health.GetComponent<DefenceAttackMagicSkillController>().DameMagicReduction / 100)), GetComponent<BulletController>().KindOfEnemy, null); //Nhận damage
            }
            else
            {
                health.Damage(DamageCaused, GetComponent<BulletController>().KindOfEnemy, null); //Nhận damage
            }
            if (health.GetComponent<Character>().Data.KindofEnemy != GetComponent<BulletController>().KindOfEnemy) Destroy(this.gameObject);//Tránh trường hợp đạn đánh quân mình
        }
        #endregion
    }
    #region Reset Value  isAttacked
    /// <summary>
    /// Called from AttackControllerCharacter.Reset when a non-area attack ends. Re-arms both the
    /// single hit and the hit sound.
    /// </summary>
    public void ResetIsAttackedValue()
    {
        IsAttacked = false;
        IsPlayAudioHit = false;
    }
    #endregion
}
