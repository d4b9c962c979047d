/*
 * Fires a timed volley of arrows at the AI controller's current target. Active gates each call
 * with the counter t and a RateActiveSkill roll, then schedules a periodic coroutine that calls
 * CreateSoulArrow. The volley stops once the damage sent would cover the health the target had at
 * activation, or once the target is gone. CreateSoulArrow spawns one arrow facing the root's
 * direction, gives its touch component the root's damage plus the one-shot bonus, and fires it.
 * GetTarget returns a random in-range unit from the opposing lane lists other than that target.
 * The skill effect is shown by at most one activation at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MEC;

public class MultiArrowSkillInTarget : SkillBaseController
{
    [Header("Setting")]
    public GameObject SoulArrow;
    public int CountSoulArrow;
    public float ActiveTime;
    public float DelayCreateSoulArrow;
    public float DelayBetweenTwiceArrow;
    public float DelayTimeActiveEffect;
    [Range(0, 100)]
    public float RateActiveSkill;
    public Character root;
    public Transform BulletPosition;

    /// <summary>
    /// Set when an activation schedules its effect and cleared when that effect is destroyed, so
    /// activations in between spawn no second effect.
    /// </summary>
    private bool IsRealyHasEffect;
    private Transform RealyTarget;
    private Vector3 _targetPosition;
    /// <summary>
    /// Both handles are overwritten by each activation, so they refer only to the latest volley.
    /// </summary>
    private CoroutineHandle handleCreateSoulArrow;
    private CoroutineHandle handle;
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (ActiveSkillPercent == 0)
        {
            return;
        }
        // RealyTarget is read on every call, even those that do not fire, and GetTarget leaves it
        // out of its picks.
        RealyTarget = root.GetComponent<AiEnemyController>()._target;
        // The cast truncates, so an ActiveSkillPercent of 25 gives 4 and one of 30 gives 3. t
        // counts calls from 1 to this number and round again, and only the call where t equals it can fire.
        TimetoActiveSkill = (int)(100 / ActiveSkillPercent);
        t = t % TimetoActiveSkill + 1;
        if (t == TimetoActiveSkill && UltiGenerics.RandomMinTwice(RateActiveSkill))
        {
            t = 0;
            if (RealyTarget != null)
            {
                // Health is read once here, and each arrow subtracts the root's current attack
                // damage from this copy rather than from hits landed. With 250 health and 100
                // damage, the first two ticks fire (250, then 150 remain). The third sees 50 <=
                // 100 and stops the volley.
                float remainingHealth = RealyTarget.GetComponent<Character>().Data.CurrentHealth;
                // This volley keeps its own target and handle, so a newer one neither retargets it
                // nor is stopped by it.
                var _target = RealyTarget;
                CoroutineHandle _handle = default(CoroutineHandle);
                handle = Timing.CallDelayed(DelayCreateSoulArrow, () =>
                {
                    // The volley window is CountSoulArrow periods plus 0.089 s, with a tick every
                    // DelayBetweenTwiceArrow; 5 arrows 0.2 s apart give a 1.089 s window. The tick
                    // stops itself through _handle, which the closure reads at the time it runs.
                    handleCreateSoulArrow = _handle = Timing.CallPeriodically(this.SoulArrow, DelayBetweenTwiceArrow * CountSoulArrow + 0.089f, DelayBetweenTwiceArrow, (arrowPrefab) =>
                    {
                        // Unity's object test fails for a destroyed target, which ends the volley.
                        if (_target)
                        {
                            if (remainingHealth <= root.Data.AttackDamge)
                            {
                                Timing.KillCoroutines(_handle);
                            }
                            else
                            {
                                CreateSoulArrow(_target);
                                remainingHealth -= root.Data.AttackDamge;
                            }
                        }
                        else
                        {
                            Timing.KillCoroutines(_handle);
                        }
                    });
                });
                // The sound plays at activation, DelayCreateSoulArrow before the first arrow.
                if (audioClip != null)
                {
                    Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position, false);
                }

                if (SkillEffect != null && !IsRealyHasEffect)
                {
                    IsRealyHasEffect = true;
                    // Both branches spawn the effect the same way, since Euler(0, 0, 0) equals
                    // identity. It follows the root and is destroyed ActiveTime - 0.1 s after it
                    // appears; with a 0.5 s delay and ActiveTime 2 it shows from 0.5 s to 2.4 s.
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {
                        // The try covers only the scheduling call; the delayed lambdas run later,
                        // outside it.
                        try
                        {
                            Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                GameObject go = Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.identity);
                                go.transform.SetParent(root.transform, true);
                                Timing.CallDelayed(ActiveTime - 0.1f, () =>
                                {
                                    IsRealyHasEffect = false;
                                    Destroy(go);
                                });
                            });
                        }
                        catch (Exception)
                        {

                        }
                    }
                    else
                    {
                        try
                        {
                            Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                GameObject go = Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.Euler(0, 0, 0));
                                go.transform.SetParent(root.transform, true);
                                Timing.CallDelayed(ActiveTime - 0.1f, () =>
                                {
                                    IsRealyHasEffect = false;
                                    Destroy(go);
                                });
                            });

                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Aims at the target's position at spawn time, kept in _targetPosition, and also passes the
    /// target itself to Fire.
    /// </summary>
    protected void CreateSoulArrow(Transform _target)
    {
        try
        {
            GameObject arrow;
            _targetPosition = _target.position;
            if (root.Data.Direction == CharacterData.MovingDirection.Right)
            {
                arrow = Instantiate(SoulArrow, BulletPosition.position, Quaternion.identity);
                arrow.name = "SoulArrow";
            }
            else
            {
                arrow = Instantiate(SoulArrow, BulletPosition.position, Quaternion.Euler(0, 180, 0));
                arrow.name = "SoulArrow";
            }

            // Prefabs tagged Arrow carry MutaneOnTouch and are fired with true; all others carry
            // DamageOnTouch and are fired with false.
            if (arrow.tag == "Arrow")
            {
                arrow.GetComponent<MutaneOnTouch>().Character = root.GetComponent<Character>();
                // An AttackDamge of 100 with a bonus of 0.5 gives (int)150.
                arrow.GetComponent<MutaneOnTouch>().DamageCaused = (int)(root.Data.AttackDamge * (1 + root.IncreaseAttackDamgePercent));
                arrow.GetComponent<BulletController>().Fire(root.Data.Direction, root.Data.KindofEnemy, root.transform, _targetPosition, true, _target);
            }
            else
            {
                arrow.GetComponent<DamageOnTouch>().Character = root.GetComponent<Character>();
                arrow.GetComponent<DamageOnTouch>().DamageCaused = (int)(root.Data.AttackDamge * (1 + root.IncreaseAttackDamgePercent));
                arrow.GetComponent<BulletController>().Fire(root.Data.Direction, root.Data.KindofEnemy, root.transform, _targetPosition, false, _target);
            }
            // Clearing the bonus makes it apply to one arrow only. If any step above throws, the
            // empty catch drops the arrow and this reset is skipped.
            root.IncreaseAttackDamgePercent = 0;
        }
        catch (System.Exception)
        {

        }
        finally
        {

        }
    }

    /// <summary>
    /// Collects units from the opposing side's lists for the given lanes that lie within
    /// GetTargetListRange, leaving out the root and towers. It then picks one uniformly at random
    /// from those other than RealyTarget.
    /// </summary>
    protected override Transform GetTarget(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> targets = new List<Transform>();
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (string lane in target)
            {
                foreach (var unit in Singleton<Gamemanager>.Instance.EnemyDataPosition[lane])
                {
                    if (Value(transform.position, unit.position) < GetTargetListRange)
                    {
                        if (unit.gameObject != root.gameObject && unit.gameObject.tag != StaticDatagame.TowerTag)
                        {
                            targets.Add(unit);
                        }
                    }
                }
            }
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (string lane in target)
            {
                foreach (var unit in Singleton<Gamemanager>.Instance.PlayerDataPosition[lane])
                {
                    if (Value(transform.position, unit.position) < GetTargetListRange && unit.gameObject.tag != StaticDatagame.TowerTag && unit.gameObject != root.gameObject)
                    {
                        targets.Add(unit);
                    }
                }
            }
        }

        // Null comes back when nothing is in range.
        if (targets.Count == 0)
        {
            return null;
        }
        targets = targets.OrderByDescending(unit => Value(unit.localPosition, transform.localPosition)).ToList();
        List<Transform> others = new List<Transform>();
        foreach(var item in targets)
        {
            if(item != RealyTarget)
            {
                others.Add(item);
            }
        }
        // Also null when the only unit in range is RealyTarget. If A, B and RealyTarget are in
        // range, A or B is returned with equal chance.
        if(others.Count == 0)
        {
            return null;
        }
        int index = UnityEngine.Random.Range(0, others.Count);
        return others[index];
    }
}
