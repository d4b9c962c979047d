/*
 * Casts a delayed area buff. Active reads the level-scaled data for spell 27, sizes the magic
 * circle and the hit box from its first property, and schedules the object's removal after the
 * spell animation. Update waits until TimeStartAttack has passed. Then, once only, it finds
 * characters of the caster's own kind inside the box and boosts each non-tower one through
 * PowerfulSkillController. After a delay it attaches a visual effect to each of them that lasts
 * about as long as the boost.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using Spine.Unity;
using MEC;
using AssetKits.ParticleImage;

public class HolySunflowerSpell : BaseSpell
{
    public float TimeStartAttack;

    public float BoxSizeOverload;

    public float DurationBoost;

    [Tooltip("Inscrease attack speed and move speed")]
    public float PercentBoost;

    public bool IsIncreaseDame;
    public bool IsIncreaseMoveSpeed;
    public bool IsIncreaseAttackSpeed;
    public bool IsDecreaseCooldownAttackSpeed;


    public GameObject EffectSkillHoly;
    public GameObject EffectSkillHolyPart2;
    public Vector3 OffSetVector;
    public float TimeDelayActiveEffect;


    public GameObject CircleMagicLock;

    /// <summary>
    /// Divides Property1 to get the circle's scale; for example 8 / 4 gives a scale of 2.
    /// </summary>
    public float CoefficientScale = 4f;

    [Header("")]
    public float CoefficientTimeEndAttack;

    private List<Transform> attach = new List<Transform>();
    private BoxCollider2D Box;
    private SkeletonAnimation _animation;
    private Run runable;
    CoroutineHandle CoHandle;
    private const int ID_ENEMY_HOLYSUNFLOWERSPELL = 27;


    private void Awake()
    {
        _animation = GetComponent<SkeletonAnimation>();
    }

    public override void Active(Vector2 vec, CharacterData.KindOfEnemy kindOfEnemy)
    {
        base.Active(vec, kindOfEnemy);

        // Rows are indexed by caster level minus one, so a level 1 caster reads entry 0. Property1
        // sets the circle scale and box width, Property2 the boost duration and Property3 the
        // boost percent.
        SpellData _spellData = Singleton<Gamemanager>.Instance.DataSpellCard[ID_ENEMY_HOLYSUNFLOWERSPELL][_character.Data.EnemyLevel - 1];

        GameObject circle = Instantiate(CircleMagicLock, transform);
        circle.transform.localScale = new Vector3(_spellData.Property1 / CoefficientScale, _spellData.Property1 / CoefficientScale);
        circle.name = "Sunflower";
        DurationBoost = _spellData.Property2;
        PercentBoost = _spellData.Property3;

        Box = GetComponent<BoxCollider2D>();
        // Only the width follows the data, as Property1 times BoxSizeOverload; the height keeps
        // the prefab value. The box starts off and is enabled when the attack fires.
        Box.size = new Vector2(_spellData.Property1 * BoxSizeOverload, Box.size.y);
        Box.enabled = false;

        PlayAnimationWithName();

        try
        {
            // Lifetime is the first animation's length divided by timeScale, times
            // CoefficientTimeEndAttack: a 2 s clip at timeScale 1 with a coefficient of 1.5 is
            // destroyed after 3 s.
            CoHandle = Timing.CallDelayed(_animation.skeletonDataAsset.GetSkeletonData(true).Animations.Items[0].Duration / _animation.timeScale * CoefficientTimeEndAttack, () =>
            {
                if (gameObject != null)
                {
                    Destroy(gameObject);
                }
            });
        }
        catch (System.Exception)
        {

        }
    }

    /// <summary>
    /// Records characters of the same kind as the caster, once each; tower, attack-box and spell
    /// colliders and objects without a Character are ignored.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == StaticDatagame.TowerTag || other.gameObject.tag == StaticDatagame.BoxAttackTag || other.gameObject.tag == "Spell")
        {
            return;
        }

        if (!other.gameObject.GetComponent<Character>())
        {
            return;
        }

        if (_character.Data.KindofEnemy != other.gameObject.GetComponent<Character>().Data.KindofEnemy)
        {
            return;
        }

        if (!attach.Contains(other.gameObject.transform))
        {
            attach.Add(other.gameObject.transform);
        }
    }

    private void Update()
    {
        if (_isRunning)
        {
            _time += Time.deltaTime;
            if (_time > TimeStartAttack)
            {
                // Cleared first so the burst happens only once per cast.
                _isRunning = false;
                Box.enabled = true;

                if (sound != null)
                {
                    SoundManager.Instance.PlaySound(sound, transform.position, false);
                }

                // Passing the caster's own kind makes the search read that kind's position lists,
                // so the boost goes to characters on the caster's side.
                List<Transform> _targetAttack = GetListTarGet(_character.Data.KindofEnemy, Box.size);
                if (_targetAttack.Count == 0)
                {
                    return;
                }

                foreach (var target in _targetAttack)
                {
                    if (target.gameObject.tag != StaticDatagame.TowerTag)
                    {

                        // PercentBoost fills every percentage argument; the four flags are
                        // forwarded as set in the Inspector.
                        target.gameObject.GetComponent<PowerfulSkillController>().Active(DurationBoost, PercentBoost, _character.Data.KindofEnemy, PercentBoost, PercentBoost, IsIncreaseDame, IsIncreaseMoveSpeed, IsIncreaseAttackSpeed, IsDecreaseCooldownAttackSpeed, PercentBoost);
                        Timing.CallDelayed(TimeDelayActiveEffect, () =>
                       {
                           Vector3 pos = Vector3.zero;
                           if (_character.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
                           {
                               pos = target.localPosition + OffSetVector;
                           }
                           else
                           {
                               pos = target.localPosition + OffSetVector;
                           }

                           GameObject go = Instantiate(EffectSkillHoly, pos, Quaternion.identity);
                           go.name = "Sunflower";
                           go.transform.SetParent(target, true);

                           GameObject goArrow = Instantiate(EffectSkillHolyPart2, pos, Quaternion.identity);
                           goArrow.name = "ArrowFlower";
                           goArrow.transform.SetParent(go.transform, true);

                           // The effect is destroyed 0.1 s before the boost ends; with
                           // DurationBoost 5 it goes after 4.9 s.
                           Timing.CallDelayed(DurationBoost - .1f, () =>
                           {
                               Destroy(go);
                           });
                       });
                    }
                }
            }
        }
    }
    public void PlayAnimationWithName(string _nameAnim = "Spells")
    {
        _animation.AnimationName = _nameAnim;
    }

    /// <summary>
    /// Collects transforms from every lane in the caster's TargetLand, reading the player or enemy
    /// position lists by the given kind. It keeps those that IsTouch matches against this object's
    /// position and the box size; any other kind yields an empty list.
    /// </summary>
    protected override List<Transform> GetListTarGet(CharacterData.KindOfEnemy kindOfEnemy, Vector2 size)
    {
        List<Transform> listTransform = new List<Transform>();
        Vector2 _pos = transform.position;

        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (var lane in _character.Data.TargetLand)
            {
                foreach (Transform trans in Gamemanager.Instance.PlayerDataPosition[lane])
                {

                    if (IsTouch(_pos, trans.position, size))
                    {
                        listTransform.Add(trans);
                    }
                }
            }
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (var lane in _character.Data.TargetLand)
            {
                foreach (Transform trans in Gamemanager.Instance.EnemyDataPosition[lane])
                {

                    if (IsTouch(_pos, trans.position, size))
                    {
                        listTransform.Add(trans);
                    }
                }
            }
        }
        return listTransform;
    }
}
