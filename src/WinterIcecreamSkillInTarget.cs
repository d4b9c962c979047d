/*
 * Locks onto the single nearest foe in range and fires a stream of ice crystals at it. On its turn
 * in the call cycle and after a rate roll, GetTarget picks the target and a sound and caster
 * effect play. A periodic timer then calls the target's WinterIcreCreamSkillController every
 * TimeBettweenTwiceAttack seconds for ActiveTime seconds. The timer ends early once the caster's
 * attack would have used up the health the target had at the start, or once the target is gone.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;
using MEC;
using Facebook.Unity.MiniJSON;
public class WinterIcecreamSkillInTarget : SkillBaseController
{
    public Vector3 OffsetNotActive;
    [Header("Setting")]

    public float ActiveTime;
    public float DelayTimeActiveEffect;
    public float TimeBettweenTwiceAttack;
    public Character root;
    Transform target;
    /// <summary>
    /// Handle of the latest periodic run; each run stops itself through its own copy.
    /// </summary>
    CoroutineHandle handle;

    [Header("Rate")]
    [Range(0, 100)]
    public float RateActiveSkill;

    // [crystal]
    public GameObject IceCrystal;
    public float TimeDelayCreateCrystal;
    public Vector3 offsetCreateCrystal;

    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (ActiveSkillPercent == 0f)
        {
            return;
        }
        // Same cycle as the other skills: 50 percent gives 2, so every second call rolls.
        TimetoActiveSkill = (int)(100f / ActiveSkillPercent);
        t = t % TimetoActiveSkill + 1;
        if (t == TimetoActiveSkill)
        {
            if (UltiGenerics.RandomMinTwice(RateActiveSkill))
            {
                t = 0;

                target = GetTarget(Target, kindOfEnemy);
                if (target != null)
                {
                    if (audioClip != null)
                    {
                        Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);

                    }
                    if (SkillEffect != null)
                    {
                        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                        {

                            Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.identity);
                        }
                        else
                        {

                            Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.Euler(0, 180, 0));
                        }

                    }
                    // Health is read once here and then counted down by the caster's attack for
                    // each shot; it is not read again during the run.
                    var remainingHealth = target.GetComponent<Character>().Data.CurrentHealth;
                    // This run keeps its own target and handle, so a newer activation neither
                    // retargets it nor is stopped by it.
                    var _target = target;
                    CoroutineHandle _handle = default(CoroutineHandle);
                    // CallPeriodically passes IceCrystal to every call as iceCrystal. Example:
                    // health 250 and attack 100 give shots at 250 (150 left), 150 (50 left) and
                    // 50, where 50 <= 100 ends the run, so three crystals at most, or fewer if
                    // ActiveTime ends first.
                    handle = _handle = Timing.CallPeriodically(IceCrystal, ActiveTime, TimeBettweenTwiceAttack, (GameObject iceCrystal) =>
                    {
                        if (_target)
                        {
                            _target.gameObject.GetComponent<WinterIcreCreamSkillController>().Active(ActiveTime, kindOfEnemy, iceCrystal, TimeDelayCreateCrystal, offsetCreateCrystal, root);

                            // Attack is read from root on every shot, so a change to it during the
                            // run changes the shot count.
                            if (remainingHealth <= root.Data.AttackDamge)
                            {
                                Timing.KillCoroutines(_handle);
                            }
                            else
                            {
                                remainingHealth -= root.Data.AttackDamge;
                            }
                        }
                        else
                        {
                            // A destroyed target fails the Unity null test and ends the run.
                            Timing.KillCoroutines(_handle);
                        }

                    });


                    // The effect's position is taken when DelayTimeActiveEffect ends, from the
                    // target's position and health bar offset, and the effect is parented to root.
                    if (SkillEffectOnTarget != null)
                    {
                        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                        {
                            Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                GameObject go = Instantiate(SkillEffectOnTarget, target.GetComponent<HealthBar>().HealthBarOffset + target.position + OffSetVectorOnTarget, Quaternion.identity);
                                go.transform.SetParent(root.transform, true);
                                go.name = ("winterCream");
                                Timing.CallDelayed(ActiveTime - 0.1f, () =>
                                {
                                    Destroy(go);
                                });

                            });
                        }
                        else
                        {
                            Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                GameObject go = Instantiate(SkillEffectOnTarget, target.position + target.GetComponent<HealthBar>().HealthBarOffset + OffSetVectorOnTarget, Quaternion.Euler(0, 180, 0));
                                go.transform.SetParent(root.transform, true);
                                go.name = ("winterCream");
                                Timing.CallDelayed(ActiveTime - 0.1f, () =>
                                {
                                    Destroy(go);
                                });
                            });
                        }



                    }

                }

            }
        }
    }
    /// <summary>
    /// Returns the nearest foe in range: candidates are sorted by distance descending, and Last is
    /// the closest. Filtering and sorting both use world position.
    /// </summary>
    protected override Transform GetTarget(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> candidates = new List<Transform>();
        List<Transform> sorted = new List<Transform>();
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (string lane in target)
            {
                foreach (Transform unit in Singleton<Gamemanager>.Instance.EnemyDataPosition[lane])
                {
                    if (Value(unit.position, transform.position) <= GetTargetListRange)
                    {
                        candidates.Add(unit);
                    }

                }
            }
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (string lane in target)
            {
                foreach (Transform unit in Singleton<Gamemanager>.Instance.PlayerDataPosition[lane])
                {
                    if (Value(unit.position, transform.position) <= GetTargetListRange)
                    {
                        candidates.Add(unit);
                    }

                }
            }
        }
        // An empty search gives null, which makes Active skip the shot.
        if (candidates.Count == 0)
        {
            return null;
        }
        else
        {
            // OrderByDescending is stable, so among equal distances the unit added last wins:
            // distances 3, 1, 1 for A, B, C sort to A, B, C, and C is returned.
            sorted = candidates.OrderByDescending(unit => Value(unit.position, transform.position)).ToList();
            return sorted.Last();
        }
    }

}
