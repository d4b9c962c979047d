/*
 * Runs one lightning strike. Active sizes and disables the hit box, starts the Thunder animation
 * and schedules the object's destruction from the animation length. While the base running flag is
 * set, Update adds frame time until it passes TimeStartAttack, then clears the flag and damages
 * each opposing ground unit that IsTouch places within the box size. SetingDamage stores the
 * damage and side used there and in trigger filtering, so the caller sets them before the strike
 * time.
 */
using MEC;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;


public class ThunderMagicLight : BaseSpell
{
    public float _areaAttack = 5f;
    public float TimeStartAttack;
    private BoxCollider2D Box;
    [Header("")]
    public float CoefficientTimeEndAttack;
    private List<Transform> touched = new List<Transform>();
    private SkeletonAnimation _animation;
    private MEC.CoroutineHandle CoHandle;

    void Awake()
    {
        _animation = GetComponent<SkeletonAnimation>();
    }
    public override void Active(Vector2 vec, CharacterData.KindOfEnemy kindOfEnemy)
    {
        base.Active(vec, kindOfEnemy);
        Box = GetComponent<BoxCollider2D>();
        // Only the width comes from _areaAttack; the height keeps the collider's own value, and
        // the box stays off until the strike time.
        Box.size = new Vector2(_areaAttack, Box.size.y);
        Box.enabled = false;
        PlayAnimationWithName("Thunder");
        try
        {
            // Lifetime is the first animation's duration divided by playback speed and multiplied
            // by the coefficient: a 1.2 s clip at timeScale 2 with coefficient 1.5 lives 0.9 s. If
            // reading the skeleton data throws, the catch swallows it and no destroy is scheduled.
            CoHandle = Timing.CallDelayed(_animation.skeletonDataAsset.GetSkeletonData(true).animations.Items[0].duration / _animation.timeScale * CoefficientTimeEndAttack, () =>
             {
                 if (gameObject != null)
                     Destroy(gameObject);
             });
        }
        catch (System.Exception)
        {
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == StaticDatagame.BoxAttackTag || other.gameObject.tag == "Spell")
            return;

        if (!other.gameObject.GetComponent<Character>())
            return;

        if (KindOfEnemy == other.gameObject.GetComponent<Character>().Data.KindofEnemy)
            return;

        // Each opposing Character is recorded once; attack boxes, spells, non-characters and
        // same-side units were filtered out above.
        if (!touched.Contains(other.gameObject.transform))
        {
            touched.Add(other.gameObject.transform);
        }
    }
    void Update()
    {
        if (_isRunning)
        {
            _time += Time.deltaTime;
            if (_time > TimeStartAttack)
            {
                // Clearing the flag first means the damage pass below runs a single time per
                // activation.
                _isRunning = false;
                Box.enabled = true;
                if (sound != null)
                {
                    Singleton<SoundManager>.Instance.PlaySound(sound, transform.position);
                }

                List<Transform> list = GetListTarGet(KindOfEnemy, Box.size);
                if (list.Count == 0)
                    return;
                foreach (Transform item in list)
                {
                    // The float damage is truncated to int, so 12.9 deals 12.
                    item.gameObject.GetComponent<Health>().Damage((int)damageEnemy, KindOfEnemy);
                }
            }
        }
    }

    private float damageEnemy;
    private CharacterData.KindOfEnemy KindOfEnemy;
    public void PlayAnimationWithName(string _nameAnim = "Spells")
    {
        _animation.AnimationName = _nameAnim;
    }
    public void SetingDamage(float _damage, CharacterData.KindOfEnemy _kindOfEnemy)
    {
        damageEnemy = _damage;
        KindOfEnemy = _kindOfEnemy;
    }

    protected override List<Transform> GetListTarGet(CharacterData.KindOfEnemy kindOfEnemy, Vector2 size)
    {
        List<Transform> list = new List<Transform>();
        Vector2 position = transform.position;
        // A Player caster hits units in the enemy ground list and an Enemy caster hits the player
        // ground list; any other side gets an empty list.
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (var item in Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName])
            {
                if (IsTouch(position, item.position, size))
                {
                    list.Add(item);
                }
            }
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (var item in Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName])
            {
                if (IsTouch(position, item.position, size))
                {
                    list.Add(item);
                }
            }
        }
        return list;
    }
}
