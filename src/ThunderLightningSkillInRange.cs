/*
 * Decides when a unit casts chained lightning and at whom. Each call to Active counts toward a
 * threshold taken from ActiveSkillPercent. At the threshold it picks the nearest opponent in
 * range, which also sets a second target, and plays sound and the casting effect. It then hands
 * everything to the ThunderLightningSkillController on root, which times the bolts, damage and
 * freezes. An effect on the first target appears after DelayTimeActiveEffect. There is no extra
 * random roll, and ActiveSkillPercent is left unchanged, so the skill casts on every cycle that
 * finds a target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;


public class ThunderLightningSkillInRange : SkillBaseController
{
    [Header("Setting")]
    public float ActiveTime;
    public float DelayTimeActive;
    public float TimeFrozen;
    public float DelayTimeActiveEffect;
    public float RateCastingAttack;
    [Header("Setting Beffore Active")]
    public float DistanceAffect;
    public int CountObjectAffect;
    /// <summary>
    /// Passed on to the controller, where it is the percent taken off the second hit.
    /// </summary>
    public float DameReductionAffect;
    public GameObject ThunderLightning;
    public Character root;
    public GameObject Lightning;
    /// <summary>
    /// Second target, set as a side effect of GetTarget and read by Active; it keeps its last value
    /// when no candidate is found.
    /// </summary>
    Transform target2;
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (ActiveSkillPercent == 0)
        {
            return;
        }
        // Calls per cast: ActiveSkillPercent 20 gives 5, so every fifth call casts.
        TimetoActiveSkill = (int)(100 / ActiveSkillPercent);
        t++;
        if (t == TimetoActiveSkill)
        {
            // Reset before the lookup, so a cycle with no target in range still starts counting
            // again.
            t = 0;
            // GetTarget must run before the controller call because it also sets target2.
            Transform target = GetTarget(Target, kindOfEnemy);
            if (target != null)
            {
                if (audioClip != null)
                {
                    SoundManager.Instance.PlaySound(audioClip, transform.position);
                }
              


                if (SkillEffect != null)
                {
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {
                        try
                        {
                            // The casting effect is parented to root and removed 0.15 s short of
                            // ActiveTime after it appears.
                            MEC.Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                GameObject go1 = Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.identity);
                                go1.name = "StartThunder";
                                go1.transform.SetParent(root.transform, true);

                                MEC.Timing.CallDelayed(ActiveTime - 0.15f, () =>
                                {
                                    Destroy(go1);
                                });
                            });
                        }
                        catch (Exception e)
                        {

                        }
                    }
                    else
                    {
                        try
                        {
                            MEC.Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                GameObject go1 = Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.Euler(0, 0, 0));
                                go1.name = "StartThunder";
                                go1.transform.SetParent(root.transform, true);
                                MEC.Timing.CallDelayed(ActiveTime - 0.15f, () =>
                                {
                                    Destroy(go1);
                                });
                            });
                        }
                        catch (Exception e)
                        {

                        }
                    }
                }
                // Timing, damage and freezing happen in the controller; this class only supplies
                // settings and the two targets.
                root.GetComponent<ThunderLightningSkillController>().Active(ActiveTime, kindOfEnemy,
                    RateCastingAttack, DistanceAffect, CountObjectAffect, DameReductionAffect,
                        ThunderLightning, Lightning, target, DelayTimeActive, TimeFrozen, target2);
                
                if (SkillEffectOnTarget != null)
                {
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {
                        // The target effect sits at the target's health bar offset plus
                        // OffSetVectorOnTarget, so the target must have a HealthBar.
                        MEC.Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {
                            // The target may be destroyed during the delay; then no effect.
                            if (!target) return;
                            GameObject go1 = Instantiate(SkillEffectOnTarget,
                                target.GetComponent<HealthBar>().HealthBarOffset + target.position + OffSetVectorOnTarget,
                                Quaternion.identity);
                            go1.transform.SetParent(target, true);
                            go1.name = "Thunder";
                            MEC.Timing.CallDelayed(ActiveTime - .1f, () =>
                            {
                                Destroy(go1);
                            });
                        });
                    }
                    else
                    {
                        // Enemy-side target effects are rotated 180 degrees about Y.
                        MEC.Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {
                            // The target may be destroyed during the delay; then no effect.
                            if (!target) return;
                            GameObject go1 = Instantiate(SkillEffectOnTarget,
                                target.position + target.GetComponent<HealthBar>().HealthBarOffset+ OffSetVectorOnTarget,
                                Quaternion.Euler(0, 180, 0));
                            go1.transform.SetParent(target, true);
                            go1.name = "Thunder";
                            MEC.Timing.CallDelayed(ActiveTime - .1f, () =>
                            {
                                Destroy(go1);
                            });
                        });
                    }
                }
            }
        }
    }


    protected override Transform GetTarget(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        // Gathers opponents from the listed lanes of the other side's position list that are
        // within GetTargetListRange by the base Value distance.
        List<Transform> candidates = new List<Transform>();
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (var lane in target)
            {
                foreach (var unit in Gamemanager.Instance.EnemyDataPosition[lane])
                {
                    float distance = Value(unit.position, transform.position);
                    if (distance <= GetTargetListRange)
                    {
                        candidates.Add(unit);
                    }
                }
            }
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (var lane in target)
            {
                foreach (var unit in Gamemanager.Instance.PlayerDataPosition[lane])
                {
                    float distance = Value(unit.position, transform.position);
                    if (distance <= GetTargetListRange)
                    {
                        candidates.Add(unit);
                    }
                }
            }
        }
        // Empty candidates return null without touching target2.
        if (candidates.Count == 0)
        {
            return null;
        }
        else
        {

            // Taking the last element of a largest-first sort yields the nearest; ties go to the
            // candidate collected latest.
            candidates = candidates.OrderByDescending(unit => Value(unit.position, transform.position)).ToList();
            // UltiGenerics.GetTransformDiffirent picks target2 from the same candidates, given the
            // chosen nearest one.
            target2 = UltiGenerics.GetTransformDiffirent(candidates.Last(),candidates);
            return candidates.Last();
        }
    }

}
