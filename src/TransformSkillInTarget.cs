/*
 * A skill that turns one nearby opposing unit into another shape. Each call to Active advances a
 * counter, and every Nth call it rolls RateActiveSkill; on success it finds the nearest target in
 * range, plays sound and effects, and starts the target's TransformSkillController for ActiveTime.
 * The delayed effect on the target is tied to that controller through its "transformshape" name.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using MEC;


public class TransformSkillInTarget : SkillBaseController
{
    public Vector3 OffsetNotActive;
    [Header("Setting")]
    public float ActiveTime;
    public float DelayTimeActiveEffect;
    public Character root;
    [Header("Rate")]
    [Range(0f, 100f)]
    public float RateActiveSkill;

    Transform target;
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        // An ActiveSkillPercent of 0 turns the skill off and keeps the division below from
        // dividing by zero.
        if (ActiveSkillPercent == 0)
        {
            return;
        }
        // Calls per roll: an ActiveSkillPercent of 25 gives 4, and 30 gives 3 after truncation.
        TimetoActiveSkill = (int)(100f / ActiveSkillPercent);
        // With N at 4, t goes 0, 1, 2, 3, 4 and the roll happens on 4; from 4 the modulo brings it
        // back to 1.
        t = t % TimetoActiveSkill + 1;
        if (t == TimetoActiveSkill)
        {
            // RateActiveSkill is a chance from 0 to 100. t counts 1 to N again whether or not it succeeds.
            if (UltiGenerics.RandomMinTwice(RateActiveSkill))
            {
                // Success restarts the count from 0, so the next roll is again N calls away.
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
                        // For an Enemy caster, effects face the other way through a 180-degree
                        // turn about y.
                        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                        {
                            Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.identity);
                        }
                        else
                        {
                            Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.Euler(0, 180, 0));
                        }
                    }
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {
                        // The target must carry a TransformSkillController, which ignores the call
                        // if the target is already transformed.
                        target.gameObject.GetComponent<TransformSkillController>().Active(ActiveTime, kindOfEnemy);
                    }
                    else
                    {
                        target.gameObject.GetComponent<TransformSkillController>().Active(ActiveTime, kindOfEnemy);
                    }

                    if (SkillEffectOnTarget != null)
                    {
                        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                        {
                            // The effect spawns after DelayTimeActiveEffect on the target, is named
                            // "transformshape" (the target's TransformSkillController removes it if
                            // the shape ends early), and is destroyed ActiveTime - 0.1 s after it
                            // spawns.
                            Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                // The lambda reads the field target when it runs, not when it was
                                // scheduled, so a later activation within DelayTimeActiveEffect
                                // moves this effect to the newer target.
                                GameObject go = Instantiate(SkillEffectOnTarget, target.position + OffSetVectorOnTarget, Quaternion.identity);
                                go.transform.SetParent(target, true);
                                go.name = "transformshape";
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
                                GameObject go = Instantiate(SkillEffectOnTarget, target.position + OffSetVectorOnTarget, Quaternion.Euler(0, 180, 0));
                                go.transform.SetParent(target, true);
                                go.name = "transformshape";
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
    /// Collects opposing units in the given lanes whose Value to this unit is at most
    /// GetTargetListRange, and returns the one with the smallest Value, or null when none
    /// qualifies. Among equal values, the last one gathered wins because the sort keeps their
    /// order.
    /// </summary>
    protected override Transform GetTarget(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> candidates = new List<Transform>();
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (string lane in target)
            {
                foreach (var unit in Gamemanager.Instance.EnemyDataPosition[lane])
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
                foreach (var unit in Gamemanager.Instance.PlayerDataPosition[lane])
                {
                    if (Value(unit.position, transform.position) <= GetTargetListRange)
                    {
                        candidates.Add(unit);
                    }
                }
            }
        }

        if (candidates.Count == 0)
        {
            return null;
        }
        // Sorted farthest first, so Last() is the nearest. The sort uses world position, as the
        // range check above does.
        candidates = candidates.OrderByDescending((Transform unit) => Value(unit.position, transform.position)).ToList();
        return candidates.Last();

    }
}
