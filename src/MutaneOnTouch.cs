/*
 * Bullet component that, on trigger contact, either converts the struck unit to the shooter's side
 * or damages it, then destroys itself. Colliding ignores characters on the shooter's side. When a
 * shooter is set and not marked IsAttackInRange, it passes on only the first contact. GetAttack
 * filters the collider, finds its Health, and rolls RateMutane to choose conversion through
 * MutaneController or damage through OnCollideWithDamageable. The hit sound plays once, and
 * ResetIsAttackedValue re-arms both one-time flags.
 */
using System;
using UnityEngine;

public class MutaneOnTouch : MonoBehaviour
{
    public Vector2 Force;
    public int DamageCaused;
    protected Health _colliderHealth;
    protected Health _health;
    public Character Character;
    public GameObject SkillEffect;
    private bool _isAttacked;
    public float ActiveTime;
    public float DamageReduction;
    [Range(0, 100)]
    public float RateMutane;
    [Header("Audio Hit")]
    public AudioClip _audio;
    public bool IsActiveObjectDiffirentBullet;
    public float _volume = 0.6f;
    private bool IsPlayAudioHit;
    private void Start()
    {
       _isAttacked = false;
    }
    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        Colliding(collider);
    }
    protected virtual void Colliding(Collider2D collider)
    {

        if (Character != null)
        {
            // Only a collider with a Character on the shooter's side is skipped; every other
            // collider goes on.
            if(collider.GetComponent<Character>() != null && collider.GetComponent<Character>().Data.KindofEnemy == Character.Data.KindofEnemy)
            {
                return;
            }
            if (Character.Data.IsAttackInRange)
            {
                GetAttack(collider);
            }
            else
            {
                // _isAttacked is set even when GetAttack returned early, so a first touch on a box
                // attack collider uses up the single hit.
                if (!_isAttacked)
                {
                    GetAttack(collider);
                    _isAttacked = true;
                }
            }
            if (!IsPlayAudioHit)
            {
                IsPlayAudioHit = true;
                // The sound needs IsActiveObjectDiffirentBullet or a BulletIdentifier. The flag is
                // set either way, so a failed first check ends all further tries.
                if (IsActiveObjectDiffirentBullet || GetComponent<BulletIdentifier>())
                {
                    Singleton<Gamemanager>.Instance.PlayAudio(this._audio, _volume, collider.transform.position, false);
                }
            }
        }
        else
        {
            GetAttack(collider);
            if (!IsPlayAudioHit)
            {
                IsPlayAudioHit = true;
                if (IsActiveObjectDiffirentBullet || GetComponent<BulletIdentifier>())
                {
                    Singleton<Gamemanager>.Instance.PlayAudio(this._audio, _volume, collider.transform.position, false);
                }
            }
        }

    }

    private void GetAttack(Collider2D collider)
    {
        if (collider.gameObject.tag == StaticDatagame.BoxAttackTag)
        {
            return;
        }
        // Flying characters and box attack colliders are passed through without damage and without
        // destroying the bullet.
        if (collider.GetComponent<Character>() && collider.gameObject.GetComponent<Character>().Data.CharacterLand == StaticDatagame.FlyName)
        {
            return;
        }
        // The Health may sit on a parent of the collider.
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
            // Towers are always damaged, never converted.
            if (collider.gameObject.tag == StaticDatagame.TowerTag)
            {
                OnCollideWithDamageable(_colliderHealth);
            }
            // A unit already dying is out of the lists and is not converted back into one.
            else if (_colliderHealth.CurrentHealth > 0 && UltiGenerics.RandomMinTwice(RateMutane))
            {
                // The struck unit moves into the shooter's GroundName list before it is converted.
                // With no shooter set, the bullet's side is taken, facing as that side's units do.
                CharacterData.KindOfEnemy kind = Character != null ? Character.Data.KindofEnemy : GetComponent<BulletController>().KindOfEnemy;
                if (kind == CharacterData.KindOfEnemy.Enemy)
                {
                    Singleton<Gamemanager>.Instance.PlayerDataPosition[StaticDatagame.GroundName].Remove(collider.transform);
                    Singleton<Gamemanager>.Instance.EnemyDataPosition[StaticDatagame.GroundName].Add(collider.transform);
                }
                else
                {
                    Singleton<Gamemanager>.Instance.EnemyDataPosition[StaticDatagame.GroundName].Remove(collider.transform);
                    Singleton<Gamemanager>.Instance.PlayerDataPosition[StaticDatagame.GroundName].Add(collider.transform);
                }
                // The struck unit must carry MutaneController on the collider's own object.
                collider.GetComponent<MutaneController>().Active(this.ActiveTime,this.DamageReduction,this.SkillEffect ,kind, kind == CharacterData.KindOfEnemy.Player ? CharacterData.MovingDirection.Left : CharacterData.MovingDirection.Right);
            }
            else
            {
                OnCollideWithDamageable(_colliderHealth);
            }
            // Any contact that found a Health destroys the bullet.
            Destroy(this.gameObject);
        }
    }

    protected virtual void OnCollideWithDamageable(Health health)
    {
        // With a shooter, damage comes from its current attack and bonus, not from DamageCaused,
        // and the bonus is then cleared; AttackDamge 80 with a bonus of 0.25 deals 100.
        if (Character != null)
        {
            health.Damage((int)(Character.Data.AttackDamge * (1 + Character.IncreaseAttackDamgePercent)), Character.Data.KindofEnemy, Character.GetComponent<Transform>(), false);
            Character.IncreaseAttackDamgePercent = 0; 
        }
        else
        {
            // Without a shooter, DamageCaused is dealt for the bullet's side.
            health.Damage(DamageCaused, GetComponent<BulletController>().KindOfEnemy, null, false);
            if (health.GetComponent<Character>().Data.KindofEnemy != GetComponent<BulletController>().KindOfEnemy)
            {
                Destroy(this.gameObject);
            }
        }
    }

    public void ResetIsAttackedValue()
    {
        this._isAttacked = false;
        this.IsPlayAudioHit = false;
    }
}
