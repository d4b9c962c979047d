/*
 * Freezes every foe in range at once. On its turn in the call cycle and after a rate roll, it
 * gathers all opposing units within GetTargetListRange across the named lanes, plays sound and a
 * caster effect, and tells each target's WinterIcreCreamSkillController to launch an ice crystal.
 * Each target also gets its own delayed effect, parented to root and removed just before
 * ActiveTime runs out. Player casters search enemy positions, and Enemy casters search player
 * positions.
 */
using System.Collections.Generic;
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;
using MEC;
using Facebook.Unity.MiniJSON;

public class WinterIcecreamSkillInRange : SkillBaseController
{
    public Vector3 OffsetNotActive;
    [Header("Setting")]

    public float ActiveTime;
    public float DelayTimeActiveEffect;
    public Character root;

    [Header("Rate")]
    [Range(0, 100)]
    public float RateActiveSkill;

    // [crystal]
    public GameObject IceCrystal;
    public float TimeDelayCreateCrystal;
    public Vector3 offsetCreateCrystal;
    List<Transform> targets;

    /// <summary>
    /// Called once per tick. t counts calls from 1 to TimetoActiveSkill and round again, and the
    /// skill can fire only on the call where t equals TimetoActiveSkill, and then only if the rate
    /// roll passes.
    /// </summary>
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (ActiveSkillPercent == 0f)
        {
            return;
        }
        TimetoActiveSkill = (int)(100f / ActiveSkillPercent);
        t = t % TimetoActiveSkill + 1;
        if (t == TimetoActiveSkill)
        {
            if (UltiGenerics.RandomMinTwice(RateActiveSkill))
            {
                // The cycle resets as soon as the roll passes, even when the search that follows
                // finds nothing, so an empty search still uses up the turn.
                t = 0;
                targets = GetListTarGet(Target, kindOfEnemy);
                if (targets.Count > 0)
                {
                    if (audioClip != null)
                    {
                        Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);

                    }
                    if (SkillEffect != null)
                    {
                        // Enemy casters get the effect turned 180 degrees on y, which mirrors it.
                        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                        {

                            Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.identity);
                        }
                        else
                        {
                            Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.Euler(0, 180, 0));
                        }

                    }
                    // Each target gets its own crystal launch with the same settings, with root as
                    // the owner.
                    foreach (var target in targets)
                    {
                        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                        {
                            target.gameObject.GetComponent<WinterIcreCreamSkillController>().Active(ActiveTime, kindOfEnemy, IceCrystal, TimeDelayCreateCrystal, offsetCreateCrystal, root);

                        }
                        else
                        {
                            target.gameObject.GetComponent<WinterIcreCreamSkillController>().Active(ActiveTime, kindOfEnemy, IceCrystal, TimeDelayCreateCrystal, offsetCreateCrystal, root);

                        }
                        if (SkillEffectOnTarget != null)
                        {
                            if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                            {
                                // The lambda captures this pass's target, so each delayed effect
                                // lands on its own unit. It is placed when the delay ends, at the
                                // target's position plus its health bar offset plus
                                // OffSetVectorOnTarget.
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
    }

    protected override List<Transform> GetListTarGet(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> inRange = new List<Transform>();
        // Only the Player and Enemy kinds search; any other kind returns an empty list. A unit
        // listed under more than one of the given lanes is added once per lane, so it gets more
        // than one crystal.
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (string lane in target)
            {
                foreach (Transform unit in Singleton<Gamemanager>.Instance.EnemyDataPosition[lane])
                {
                    // Range uses world positions and includes units exactly at GetTargetListRange.
                    if (Value(unit.position, transform.position) <= GetTargetListRange)
                    {
                        inRange.Add(unit);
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
                        inRange.Add(unit);

                    }

                }
            }
        }
        return inRange;
    }
}
