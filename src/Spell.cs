/*
 * Battle spells that run on a spawned object carrying a Character component. Active fills the
 * shared state (_character, _isRunning); each subclass's Update then counts _time up every frame
 * until its start time, picks units from the Gamemanager lane lists that fall inside a box around
 * the spell, and applies its effect once. FireSpell damages opposing units and removes itself,
 * FrozenSpell freezes opposing units, and HealthSpell heals units on its own side over time. The
 * frozen and healing spells take their numbers from a SpellData row chosen by the caster's level
 * and schedule their own destruction from the Spine animation length.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using MEC;
using Spine.Unity;
using System.Linq;

public class BaseSpell : MonoBehaviour
{
    protected Character _character;
    public AudioClip sound;


    protected float _time;
    protected bool _isRunning;

    /// <summary>
    /// Must run before Update does anything: it fetches the Character on this same object and sets
    /// _isRunning. The vec and kindOfEnemy arguments are not used here.
    /// </summary>
    public virtual void Active(Vector2 vec, CharacterData.KindOfEnemy kindOfEnemy)
    {
        _character = GetComponent<Character>();
        _isRunning = true;
    }
    /// <summary>
    /// Walks each lane named in the caster's TargetLand and keeps the units whose centre is inside
    /// the box around the spell. A Player caster searches EnemyDataPosition and an Enemy caster
    /// PlayerDataPosition; any other kind yields an empty list. If the same transform appears in
    /// two scanned lanes, it is added twice.
    /// </summary>
    protected virtual List<Transform> GetListTarGet(CharacterData.KindOfEnemy kindOfEnemy, Vector2 size)
    {
        List<Transform> datas = new List<Transform>();
        Vector2 _position = transform.position;
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (string lane in _character.Data.TargetLand)
            {
                foreach (var item in Gamemanager.Instance.EnemyDataPosition[lane])
                {
                    if (IsTouch(_position, item.position, size))
                    {
                        datas.Add(item);
                    }
                }
            }

        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (string lane in _character.Data.TargetLand)
            {
                foreach (var item in Gamemanager.Instance.PlayerDataPosition[lane])
                {
                    if (IsTouch(_position, item.position, size))
                    {
                        datas.Add(item);
                    }
                }
            }
        }
        return datas;
    }

    /// <summary>
    /// Compares the centre distance on each axis with the full size, strictly. With size (2, 1) and
    /// the spell at (0, 0), a unit at (1.5, 0.5) touches and one at (2, 0) does not, so the area
    /// reaches size.x on either side of the spell.
    /// </summary>
    protected bool IsTouch(Vector2 position, Vector2 target, Vector2 size)
    {
        if (Mathf.Abs(target.x - position.x) < size.x && Mathf.Abs(target.y - position.y) < size.y)
        {
            return true;
        }
        return false;
    }
}

public class FireSpell : BaseSpell
{
    /// <summary>
    /// Collider whose size sets the damage area; it is read in Update, so Active must run first.
    /// </summary>
    BoxCollider2D _box;
    protected void Update()
    {
        if (_isRunning)
        {
            _time += Time.deltaTime;

            // Fires on the first frame where _time passes the caster's CountDowntime; the object
            // is then destroyed, so the hit happens once.
            if (_time > _character.Data.CountDowntime)
            {
                Singleton<SoundManager>.Instance.PlaySound(sound, transform.position);

                List<Transform> listtarget = GetListTarGet(_character.Data.KindofEnemy, _box.size);
                // With no target the spell strikes nothing and is removed all the same.
                if (listtarget.Count == 0)
                {
                    Destroy(gameObject);
                    return;
                }
                foreach (var item in listtarget)
                {
                    // Damage is the caster's AttackDamge truncated to an int, so 12.8 becomes 12.
                    // Every listed unit must carry a Health component.
                    item.gameObject.GetComponent<Health>().Damage((int)_character.Data.AttackDamge, _character.Data.KindofEnemy);
                }
                Destroy(gameObject);
            }
        }
    }

    public override void Active(Vector2 vec, CharacterData.KindOfEnemy kindOfEnemy)
    {
        base.Active(vec, kindOfEnemy);
        _box = GetComponent<BoxCollider2D>();
    }

}

public class FrozenSpell : BaseSpell
{
    /// <summary>
    /// Seconds after Active before the freeze lands.
    /// </summary>
    public float TimeStartAttack;
    /// <summary>
    /// Multiplier from SpellData.Property1 to the collider width.
    /// </summary>
    public float BoxSizeOverload;
    /// <summary>
    /// Overwritten in Active by SpellData.Property2; passed to each frozen unit and used to time
    /// the removal of its effect.
    /// </summary>
    public float DurationFrozen;
    public GameObject EffectSkillFrozen;
    public Vector3 OffSetVector;
    /// <summary>
    /// Delay between freezing a unit and attaching EffectSkillFrozen to it.
    /// </summary>
    public float TimeDelayActiveEffect;

    public GameObject CircleMagicLockThunder;
    public float CoefficientScale = 4f;
    /// <summary>
    /// Scales the Spine animation length into the lifetime of the spell object; see Active.
    /// </summary>
    [Header("")]
    public float CoefficientTimeEndAttack;

    BoxCollider2D Box;
    SkeletonAnimation _animation;
    Run runable;
    /// <summary>
    /// Row of Gamemanager.DataSpellCard that holds this spell's data, indexed by caster level.
    /// </summary>
    const int ID_ENEMY_FROZENSPELL = 25;
    private void Awake()
    {
        _animation = GetComponent<SkeletonAnimation>();
    }

    CoroutineHandle CoHandle;
    /// <summary>
    /// Opposing characters whose colliders entered the box after it was enabled; filled by
    /// OnTriggerEnter2D.
    /// </summary>
    List<Transform> attach = new List<Transform>();

    public override void Active(Vector2 vec, CharacterData.KindOfEnemy kindOfEnemy)
    {
        base.Active(vec, kindOfEnemy);
        // EnemyLevel is 1-based: level 1 reads index 0 of the row.
        SpellData spellData = Gamemanager.Instance.DataSpellCard[ID_ENEMY_FROZENSPELL][_character.Data.EnemyLevel - 1];
        {
            GameObject circle = Instantiate(CircleMagicLockThunder, transform);
            // The circle scales with the spell's reach: Property1 8 and CoefficientScale 4 give a
            // scale of 2 on x and y, and z is 0 because of the two-argument constructor.
            circle.transform.localScale = new Vector3(spellData.Property1 / CoefficientScale, spellData.Property1 / CoefficientScale);
            circle.name = "MagicForzen";
        }
        DurationFrozen = spellData.Property2;

        Box = GetComponent<BoxCollider2D>();
        // Only the width follows the data, so Property1 3 with BoxSizeOverload 1.5 gives a width
        // of 4.5, while the height stays as set on the prefab. The collider stays off until the
        // freeze lands, so no triggers fire before then.
        Box.size = new Vector2(spellData.Property1 * BoxSizeOverload, Box.size.y);
        Box.enabled = false;
        PlayAnimationWithName("Spells");
        try
        {
            // Lifetime is the first animation's duration divided by the playback speed, times
            // CoefficientTimeEndAttack: 2 s at timeScale 1 with a coefficient of 1.5 removes the
            // spell after 3 s. If reading the skeleton data throws, the exception is caught and no
            // removal is scheduled here.
            CoHandle = Timing.CallDelayed(_animation.skeletonDataAsset.GetSkeletonData(true).animations.Items[0].duration / _animation.timeScale * CoefficientTimeEndAttack, () =>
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

    void OnTriggerEnter2D(Collider2D other)
    {
        // Ignores towers, attack boxes, other spells and anything without a Character, and keeps
        // only characters of the other kind; each transform is stored once.
        if (other.gameObject.tag == StaticDatagame.TowerTag || other.gameObject.tag == StaticDatagame.BoxAttackTag || other.gameObject.tag == "Spell")
        {
            return;
        }
        if (!other.gameObject.GetComponent<Character>()) return;
        if (_character.Data.KindofEnemy == other.gameObject.GetComponent<Character>().Data.KindofEnemy)
        {
            return;
        }
        if (!attach.Contains(other.gameObject.transform))
            attach.Add(other.gameObject.transform);
    }

    void Update()
    {
        if (_isRunning)
        {
            _time += Time.deltaTime;

            // Clearing _isRunning first makes this block run only a single time.
            if (_time > TimeStartAttack)
            {
                _isRunning = false;
                Box.enabled = true;
                if (sound != null)
                {
                    Singleton<SoundManager>.Instance.PlaySound(sound, transform.position);
                }

                List<Transform> listtarget = GetListTarGet(_character.Data.KindofEnemy, Box.size);
                if (listtarget.Count == 0)
                {
                    return;
                }
                foreach (var item in listtarget)
                {
                    // Towers are skipped, and so are units without a FrozenControllerCharacter.
                    if (item.gameObject.tag != StaticDatagame.TowerTag)
                        if (item.GetComponent<FrozenControllerCharacter>())
                        {
                            item.GetComponent<FrozenControllerCharacter>().Active(DurationFrozen);
                            Timing.CallDelayed(TimeDelayActiveEffect, () =>
                            {
                                // The effect is placed by the caster's kind: an Enemy caster uses
                                // the unit's HealthBarOffsetEnemy and a Player caster uses
                                // HealthBarOffset, each plus OffSetVector.
                                Vector3 _position = Vector3.zero;
                                if (_character.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
                                {
                                    _position = item.GetComponent<HealthBar>().HealthBarOffsetEnemy + OffSetVector;
                                }
                                else
                                {
                                    _position = item.GetComponent<HealthBar>().HealthBarOffset + OffSetVector;
                                }

                                if (EffectSkillFrozen != null)
                                {
                                    GameObject go = Instantiate(EffectSkillFrozen, _position, Quaternion.identity);
                                    go.name = "OzFrozen";
                                    // SetParent with worldPositionStays false makes _position a
                                    // local offset from the unit, so the effect follows it.
                                    go.transform.SetParent(item, false);
                                    // Removed 0.1 s before the freeze ends, counted from when the
                                    // effect appears: with DurationFrozen 3 the effect lives 2.9
                                    // s.
                                    Timing.CallDelayed(DurationFrozen - 0.1f, () =>
                                    {
                                        Destroy(go);
                                    });
                                }
                            });

                        }
                }
            }
        }
    }

    /// <summary>
    /// Sets the Spine animation by name; Active uses the default.
    /// </summary>
    public void PlayAnimationWithName(string _nameAnim = "Spells")
    {
        _animation.AnimationName = _nameAnim;
    }


}

/// <summary>
/// Heals units on the caster's own side: after TimeStartAttack it picks them with the overridden
/// GetListTarGet and runs HealingPeroid on each at a fixed period for DurationHealing seconds.
/// </summary>
public class HealthSpell : BaseSpell
{
    public float TimeStartAttack;
    public float BoxSizeOverload;
    public float DurationHealing;
    /// <summary>
    /// Overwritten in Active by SpellData.Property3; this is the amount passed to Revive on each
    /// tick.
    /// </summary>
    public float PercentHealthPerSecond;
    /// <summary>
    /// Seconds between healing ticks.
    /// </summary>
    public float TimeDelayTwiceHealingBuff;
    public GameObject EffectSkillNature;
    public Vector3 OffSetVector;
    public float TimeDelayActiveEffect;


    public GameObject CircleMagicLock;
    public float CoefficientScale = 4f;
    [Header("")]
    public float CoefficientTimeEndAttack;

    BoxCollider2D Box;
    SkeletonAnimation _animation;
    Run runable;
    const int ID_ENEMY_HEALINGSPELL = 26;

    CoroutineHandle CoHandle;
    /// <summary>
    /// One periodic-call handle per healed unit, kept so that OnDestroy can stop them.
    /// </summary>
    List<CoroutineHandle> handle = new List<CoroutineHandle>();

    private void Awake()
    {
        _animation = GetComponent<SkeletonAnimation>();
    }
    List<Transform> attach = new List<Transform>();

    public override void Active(Vector2 vec, CharacterData.KindOfEnemy kindOfEnemy)
    {
        base.Active(vec, kindOfEnemy);
        SpellData spellData = Gamemanager.Instance.DataSpellCard[ID_ENEMY_HEALINGSPELL][_character.Data.EnemyLevel - 1];
        if (CircleMagicLock != null)
        {
            GameObject circle = Instantiate(CircleMagicLock, transform);
            circle.transform.localScale = new Vector3(spellData.Property1 / CoefficientScale, spellData.Property1 / CoefficientScale, 1);
            circle.name = "NatureHealing";

        }
        DurationHealing = spellData.Property2;
        PercentHealthPerSecond = spellData.Property3;

        Box = GetComponent<BoxCollider2D>();
        Box.size = new Vector2(spellData.Property1 * BoxSizeOverload, Box.size.y);
        Box.enabled = false;
        PlayAnimationWithName("Spells");
        try
        {
            CoHandle = Timing.CallDelayed(_animation.skeletonDataAsset.GetSkeletonData(true).animations.Items[0].duration / _animation.timeScale * CoefficientTimeEndAttack, () =>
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

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == StaticDatagame.TowerTag || other.gameObject.tag == StaticDatagame.BoxAttackTag || other.gameObject.tag == "Spell")
        {
            return;
        }
        if (!other.gameObject.GetComponent<Character>()) return;
        // Keeps only characters of the caster's own kind, the reverse of the FrozenSpell check.
        if (_character.Data.KindofEnemy != other.gameObject.GetComponent<Character>().Data.KindofEnemy)
        {
            return;
        }
        if (!attach.Contains(other.gameObject.transform))
            attach.Add(other.gameObject.transform);
    }

    void Update()
    {
        if (_isRunning)
        {
            _time += Time.deltaTime;

            if (_time > TimeStartAttack)
            {
                _isRunning = false;
                Box.enabled = true;
                if (sound != null)
                {
                    Singleton<SoundManager>.Instance.PlaySound(sound, transform.position);
                }

                List<Transform> listtarget = GetListTarGet(_character.Data.KindofEnemy, Box.size);
                if (listtarget.Count == 0)
                {
                    return;
                }

                foreach (var item in listtarget)
                {
                    if (item.gameObject.tag != StaticDatagame.TowerTag)
                    {
                        // MEC calls HealingPeroid with the unit every TimeDelayTwiceHealingBuff
                        // seconds for DurationHealing seconds, so DurationHealing 5 with a 1 s
                        // period gives about five ticks. The handle is stored so the ticks stop if
                        // the spell object is destroyed first.
                        handle.Add(Timing.CallPeriodically(item, DurationHealing, TimeDelayTwiceHealingBuff, (Transform m) => HealingPeroid(m), Segment.Update));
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
    /// Heals this spell's own object, not a target, and only while its Character health is above
    /// zero, then shows floating healing text if a DamageFloatingController is present.
    /// StopInvokeRepeating cancels any Invoke scheduling of it.
    /// </summary>
    public void StartInvokeRepeatHeal()
    {
        if (GetComponent<Character>().Data.CurrentHealth > 0)
        {
            GetComponent<Health>().Revive(PercentHealthPerSecond, _character.Data.KindofEnemy);
            if (gameObject.GetComponent<DamageFloatingController>())
            {
                gameObject.GetComponent<DamageFloatingController>().CreateDamageText(PercentHealthPerSecond, _character.Data.KindofEnemy, DamageFloatingController.StateDamage.HEALING);
            }
        }
    }

    public void StopInvokeRepeating()
    {
        CancelInvoke(nameof(StartInvokeRepeatHeal));
    }

    void HealingPeroid(Transform _tranform)
    {
        // Uses Unity's destroyed-object check, so a unit removed between ticks is skipped.
        if (!_tranform) return;
        // The amount is truncated to an int here, so 2.7 heals 2.
        _tranform.GetComponent<Health>().Revive((int)PercentHealthPerSecond, _character.Data.KindofEnemy);


        Timing.CallDelayed(TimeDelayActiveEffect, () =>
        {
            // The unit's localPosition plus OffSetVector is used as a world position, and
            // SetParent with true keeps that world position while attaching the effect.
            Vector3 _position = Vector3.zero;
            if (_character.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
            {
                _position = _tranform.localPosition + OffSetVector;
            }
            else
            {
                _position = _tranform.localPosition + OffSetVector;
            }

            if (EffectSkillNature != null)
            {
                GameObject go = Instantiate(EffectSkillNature, _position, Quaternion.identity);
                go.name = "Nature";
                go.transform.SetParent(_tranform, true);
                // The effect lives for the length of its own "animation" clip, as reported by
                // Gamemanager, minus 0.1 s.
                Timing.CallDelayed(Gamemanager.Instance.GetDurationAnimation("animation", EffectSkillNature.GetComponent<SkeletonAnimation>()) - 0.1f, () =>
                {

                    Destroy(go);
                });
            }
        });
    }

    /// <summary>
    /// Killing the periodic calls stops healing when the spell object is removed, even if
    /// DurationHealing has not run out.
    /// </summary>
    private void OnDestroy()
    {
        foreach (var h in handle)
        {
            Timing.KillCoroutines(h);
        }
    }

    /// <summary>
    /// Lanes are swapped from the base version: a Player caster searches PlayerDataPosition and an
    /// Enemy caster searches EnemyDataPosition, so the box collects the caster's own side.
    /// </summary>
    protected override List<Transform> GetListTarGet(CharacterData.KindOfEnemy kindOfEnemy, Vector2 size)
    {
        List<Transform> datas = new List<Transform>();
        Vector2 _position = transform.position;
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (string lane in _character.Data.TargetLand)
            {
                foreach (var item in Gamemanager.Instance.PlayerDataPosition[lane])
                {
                    if (IsTouch(_position, item.position, size))
                    {
                        datas.Add(item);
                    }
                }
            }

        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (string lane in _character.Data.TargetLand)
            {
                foreach (var item in Gamemanager.Instance.EnemyDataPosition[lane])
                {
                    if (IsTouch(_position, item.position, size))
                    {
                        datas.Add(item);
                    }
                }
            }
        }
        return datas;
    }
}
