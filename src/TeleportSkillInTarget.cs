/*
 * Decides when a unit teleports and where it lands. Each call to Active advances a counter and
 * rolls TeleportRateActive on every Nth call. On success it picks either the opposing tower or the
 * nearest opponent in range, and plays sound and effects. It then hands the landing point to the
 * TeleportSkillController on root, which does the hiding, waiting and moving. Effects on the
 * caster and the target appear after DelayTimeActiveEffect and are removed 0.1 s short of
 * ActiveTime after they appear. After one successful teleport, ActiveSkillPercent is zeroed.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;


public class TeleportSkillInTarget : SkillBaseController
{
    public Vector3 OffsetNotActive;
    [Header("Setting")]
    [Range(0,100)]
    public float TeleportRateActive;
    /// <summary>
    /// Horizontal gap between the target and the landing point: added for players, subtracted for
    /// enemies.
    /// </summary>
    public float DistanceTeleport;

    /// <summary>
    /// Passed to TeleportSkillController, which uses its x as the closest allowed distance to the
    /// opposing tower.
    /// </summary>
    public Vector3 DistanceAvableTeleportTower;
    public float ActiveTime;
    public float DelayTimeActiveEffect;
    public Character root;
    /// <summary>
    /// When set, the tower is the target and the controller replaces the landing point with a
    /// tower-based one.
    /// </summary>
    public bool SupperTeleport;
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (ActiveSkillPercent == 0)
        {
            return;
        }
        // Calls per roll: ActiveSkillPercent 25 gives 4, and 30 gives 3 after truncation.
        TimetoActiveSkill = (int)(100 / ActiveSkillPercent);
        // With a value of 4 the counter cycles 1, 2, 3, 4, 1, so the rate roll happens on every
        // fourth call. A failed roll leaves t at 4, and the next call wraps it to 1.
        t = t % TimetoActiveSkill + 1;
        if (t == TimetoActiveSkill)
        {
            if (UltiGenerics.RandomMinTwice(TeleportRateActive))
            {
                // Reset before the target lookup, so a roll that finds no target still starts a
                // new cycle.
                t = 0;
                Transform target = null;
                // Tower mode asks the game manager for the tower transform for this kind;
                // otherwise GetTarget supplies the nearest opponent.
                if (SupperTeleport)
                {
                    target = Gamemanager.Instance.GetTowerTranform(kindOfEnemy);
                }
                else
                {
                    target = GetTarget(Target, kindOfEnemy);
                }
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
                            // The caster effect is parented to root so it travels with the unit.
                            MEC.Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                GameObject go1 = Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.identity);
                                go1.transform.SetParent(root.transform, true);
                                MEC.Timing.CallDelayed(ActiveTime - 0.1f, () =>
                                {
                                    Destroy(go1);
                                });
                            });
                        }
                        else
                        {
                            MEC.Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                GameObject go2 = Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.Euler(0, 180, 0));
                                go2.transform.SetParent(root.transform, true);
                                MEC.Timing.CallDelayed(ActiveTime - 0.1f, () =>
                                {
                                    Destroy(go2);
                                });
                            });
                        }
                    }

                    // A player lands DistanceTeleport to the right of the target and an enemy to
                    // the left: target x 5 with distance 2 gives 7 or 3. The controller may still
                    // replace this point.
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {
                        root.GetComponent<TeleportSkillController>().Active(ActiveTime, kindOfEnemy, target.position + new Vector3(DistanceTeleport, 0),
                            root.Data.CharacterLand,
                            SkillEffect, OffSetVector,DistanceAvableTeleportTower,SupperTeleport);
                    }
                    else
                    {
                        root.GetComponent<TeleportSkillController>().Active(ActiveTime, kindOfEnemy,
                            target.position - new Vector3(DistanceTeleport, 0),
                            root.Data.CharacterLand,
                            SkillEffect, OffSetVector,DistanceAvableTeleportTower,SupperTeleport);
                    }

                    if (SkillEffectOnTarget != null)
                    {
                        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                        {
                            // The target effect sits at the target's health bar offset and is
                            // parented to the target, so the target must have a HealthBar
                            // component.
                            MEC.Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                GameObject go1 = Instantiate(SkillEffectOnTarget,
                                       target.GetComponent<HealthBar>().HealthBarOffset + target.position,
                                       Quaternion.identity);
                                go1.transform.SetParent(target, true);
                                MEC.Timing.CallDelayed(ActiveTime - 0.1f, () =>
                                {
                                    Destroy(go1);
                                });
                            });
                        }

                        else
                        {
                            MEC.Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                GameObject go1 = Instantiate(SkillEffectOnTarget,
                                    target.position +
                                    target.GetComponent<HealthBar>().HealthBarOffset,
                                    Quaternion.Euler(0, 180, 0));
                                go1.transform.SetParent(target, true);
                                MEC.Timing.CallDelayed(ActiveTime - 0.1f, () =>
                                {
                                    Destroy(go1);
                                });
                            });
                        }
                    }

                    // Setting this to zero makes the early return fire on every later call, so the
                    // skill acts once, on the roll that finds a target.
                    ActiveSkillPercent = 0;
                }
            }
        }
    }

    protected override Transform GetTarget(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        // Collects opponents from each listed lane of the other side's position list whose Value
        // distance is within GetTargetListRange.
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
       
      


        // No candidate gives null, which Active treats as no teleport; this includes the case of a
        // kind other than Player or Enemy.
        if (candidates.Count == 0)
        {
            return null;
        }
        else
        {

            // Sorting largest first and taking the last element returns the smallest distance.
            // Among equal distances the stable sort keeps collection order, so the one collected
            // latest wins.
            candidates = candidates.OrderByDescending(unit => Value(unit.position, transform.position)).ToList();
            return candidates.Last();
        }
    }
    
}
