/*
 * Gives a character a chance to send one opposing unit back with a time gate. Active uses the same
 * call-count cadence as the other skills, then chooses either the caster's current AI attack
 * target or the nearest other non-tower unit in range. On success it plays the sound and cast
 * effect at once. After DelayTimeActiveSkill it starts the target's TimeGateSkillController for
 * the target's own side. Separately, after DelayTimeActiveEffect, it attaches a named effect to
 * the target that lives for just under ActiveTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MEC;
using UnityEngine;

public class TimeGateSkillInTarget : SkillBaseController
{
    [Header("Setting")]
    public float ActiveTime;
    public float DelayTimeActiveEffect;
    public Character root;
    [Header("Rate")]
    [Range(0, 100)]
    public float RateActiveSkill;
    private Transform target;
    /// <summary>
    /// Selects whether the gate hits the unit the caster is already attacking or a different unit
    /// found by GetTarget.
    /// </summary>
    public TypeTimeGateTarget typeTimeGate = TypeTimeGateTarget.ActiveWithTargetAttack;
    public float SpeedMove;
    public float DelayTimeActiveSkill;
    /// <summary>
    /// Chooses whether the on-target effect is offset by the target's HealthBarOffset or placed at
    /// the target's own position.
    /// </summary>
    public EffectFollow effectFollow = EffectFollow.HealthBar;
    public enum TypeTimeGateTarget
    {
        ActiveWithTargetAttack,
        ActiveWithOtherTarget
    }
    public enum EffectFollow
    {
        HealthBar = 0,
        Transform
    }
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (ActiveSkillPercent == 0)
        {
            return;
        }
        TimetoActiveSkill = (int)(100 / ActiveSkillPercent);
        // With ActiveSkillPercent 50, TimetoActiveSkill is 2, so t alternates 1, 2 and every
        // second call may fire. Setting t to 0 on success restarts the count.
        t = t % TimetoActiveSkill + 1;
        if (t == TimetoActiveSkill && UltiGenerics.RandomMinTwice(RateActiveSkill))
        {
            t = 0;
            switch (typeTimeGate)
            {
                case TypeTimeGateTarget.ActiveWithTargetAttack:
                    // A caster with no current attack target leaves target null, which skips the
                    // rest.
                    target = root.GetComponent<AiEnemyController>()._target;
                    break;
                case TypeTimeGateTarget.ActiveWithOtherTarget:
                    target = GetTarget(Target, kindOfEnemy);
                    break;
            }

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
                        // Effects for a non-Player caster are turned 180 degrees on Y to face the
                        // other way.
                        Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.Euler(0, 180, 0));
                    }
                }
                // The side passed on is the opposite of the caster's, which is the target's own
                // side, so the target is pushed toward its own start point.
                if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                {
                    Timing.CallDelayed(DelayTimeActiveSkill, () =>
                    {
                        // The lambda reads the target field when it runs, and the Unity null check
                        // skips a target destroyed during the delay.
                        if (target)
                            target.gameObject.GetComponent<TimeGateSkillController>()
                            .Active(ActiveTime, CharacterData.KindOfEnemy.Enemy, SpeedMove);
                    });
                }
                else
                {
                    Timing.CallDelayed(DelayTimeActiveSkill, () =>
                    {
                        if (target)
                            target.gameObject.GetComponent<TimeGateSkillController>()
                            .Active(ActiveTime, CharacterData.KindOfEnemy.Player, SpeedMove);
                    });
                }
                if (SkillEffectOnTarget != null)
                {
                    Vector3 effectOffset = Vector3.zero;
                    switch (effectFollow)
                    {
                        case EffectFollow.HealthBar:
                            // HealthBar mode requires a HealthBar component on the target.
                            effectOffset = target.GetComponent<HealthBar>().HealthBarOffset;
                            break;
                        case EffectFollow.Transform:

                            break;
                        default:
                            break;
                    }
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {
                        Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {
                            GameObject go = Instantiate(SkillEffectOnTarget, effectOffset + target.position, Quaternion.identity);
                            go.transform.SetParent(target, true);
                            // The name TimeGate is what TimeGateSkillController looks up to remove
                            // the effect early.
                            go.name = "TimeGate";
                            // With ActiveTime 3, the effect is destroyed 2.9 s after it spawns,
                            // which is DelayTimeActiveEffect plus 2.9 s after the cast.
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
                            GameObject go = Instantiate(SkillEffectOnTarget, target.position + effectOffset, Quaternion.Euler(0, 180, 0));
                            go.transform.SetParent(target, true);
                            go.name = "TimeGate";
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
    protected override Transform GetTarget(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> candidates = new List<Transform>();
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (var lane in target)
            {
                foreach (var unit in Gamemanager.Instance.EnemyDataPosition[lane])
                {
                    if (Value(unit.position, transform.position) <= GetTargetListRange && unit.gameObject.tag != StaticDatagame.TowerTag)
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
                    if (Value(unit.position, transform.position) <= GetTargetListRange && unit.gameObject.tag != StaticDatagame.TowerTag)
                    {
                        candidates.Add(unit);
                    }
                }
            }
        }
        // Towers are left out, as they cannot be sent back. Excludes the caster's current attack
        // target, so this mode picks a different foe. If that target was the only one in range,
        // the result is null.
        if (UltiGenerics.ExistInList(ref root.GetComponent<AiEnemyController>()._target, ref candidates))
        {
            candidates.Remove(root.GetComponent<AiEnemyController>()._target);
        }

        if (candidates.Count == 0)
        {
            return null;
        }
        // A descending sort followed by Last yields the candidate with the smallest Value from
        // this transform.
        candidates = candidates.OrderByDescending(unit => Value(unit.position, transform.position)).ToList();
        return candidates.Last();
    }
}
