/*
 * Buffs allied non-Tower units in the Target lanes within GetTargetListRange when a periodic
 * chance fires. Active gates on a call counter and a RateActiveSkill roll, GetListTarGet gathers
 * the caster's own side from Gamemanager, and each unit's PowerfulSkillController gets the
 * configured increases for ActiveTime. A caster effect and per-target effects, all named
 * "powerful", are spawned after DelayTimeActiveEffect and destroyed just before the buff ends.
 */
using UnityEngine;
using MEC;

public class PowerfulSkillInRange : SkillBaseController
{
    [Header("Setting")]
    public float ActiveTime;
    public Vector3 OffsetNotActive;
    [Range(0, 100)]
    public float RateActiveSkill;
    [Header("Increase")]
    public bool isIncreaseDame;
    public bool isIncreaseMoveSpeed;
    public bool isincreaseAttackSpeed;
    public bool isDecreaseCooldownAttackSpeed;
    [Range(0, 100)]
    public float IncreaseDamageRate;
    [Range(0, 100)]
    public float IncreaseMoveSpeed;
    [Range(0, 100)]
    public float IncreaseAttackSpeed;
    [Range(0, 90)]
    public float DecreaseCooldown;
    public float DelayTimeActiveEffect;
    public Character root;
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (ActiveSkillPercent == 0)
        {
            return;
        }
        // Example: ActiveSkillPercent 20 makes TimetoActiveSkill 5, so only every fifth call rolls
        // RateActiveSkill. A failed roll leaves t at 5, and the next call wraps it to 1.
        TimetoActiveSkill = (int)(100.0f / ActiveSkillPercent);
        t = t % TimetoActiveSkill + 1;
        if (t == TimetoActiveSkill && UltiGenerics.RandomMinTwice(RateActiveSkill))
        {

            t = 0;
            var listTarget = new System.Collections.Generic.List<Transform>(GetListTarGet(Target, kindOfEnemy));
            // With no ally in range, the whole cast is skipped, including the sound and effects,
            // although t was reset.
            if (listTarget.Count > 0)
            {
                if (audioClip != null)
                {
                    Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);
                }
                if (SkillEffect != null)
                {
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {
                        // The caster effect is parented to root while keeping its world position,
                        // so it follows the caster. It is removed 0.1 s before ActiveTime from its
                        // own spawn.
                        Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {
                            var go = Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.identity);
                            // "powerful" is the child name PowerfulSkillController destroys when a
                            // buff is reapplied or its status is cleared early.
                            go.name = "powerful";
                            go.transform.SetParent(root.transform, true);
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
                            var go = Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.Euler(0, 180, 0));
                            go.name = "powerful";
                            go.transform.SetParent(root.transform, true);
                            Timing.CallDelayed(ActiveTime - 0.1f, () =>
                            {
                                Destroy(go);
                            });
                        });
                    }
                }
                foreach (var target in listTarget)
                {
                    // The caster's own kind is passed unchanged because the targets are its
                    // allies. All four flags travel with their rates, so a unit given
                    // isIncreaseDame false keeps its damage while the other flagged stats rise.
                    target.gameObject.GetComponent<PowerfulSkillController>().Active(ActiveTime, IncreaseDamageRate, kindOfEnemy, IncreaseMoveSpeed, IncreaseAttackSpeed, isIncreaseDame, isIncreaseMoveSpeed, isincreaseAttackSpeed, isDecreaseCooldownAttackSpeed, DecreaseCooldown);
                    if (SkillEffectOnTarget != null)
                    {
                        // Enemy-side effects are rotated 180° about Y and player-side ones keep
                        // the identity rotation. These per-target effects add no
                        // OffSetVectorOnTarget.
                        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                        {
                            Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                var go = Instantiate(SkillEffectOnTarget, target.GetComponent<HealthBar>().HealthBarOffset + target.position, Quaternion.identity);
                                go.name = "powerful";
                                go.transform.SetParent(target, true);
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
                                var go = Instantiate(SkillEffectOnTarget, target.position + target.GetComponent<HealthBar>().HealthBarOffset, Quaternion.Euler(0, 180, 0));
                                go.name = "powerful";
                                go.transform.SetParent(target, true);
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
    protected override System.Collections.Generic.List<Transform> GetListTarGet(System.Collections.Generic.List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        System.Collections.Generic.List<Transform> listTransform = new System.Collections.Generic.List<Transform>();

        // Each side is mapped to its own list: Enemy casters read EnemyDataPosition and Player
        // casters read PlayerDataPosition, the reverse of the poison skills. The range test is
        // strict and Towers are left out; no check excludes the caster.
        if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {

            foreach (var lane in target)
            {
                foreach (var unit in Gamemanager.Instance.EnemyDataPosition[lane])
                {
                    if ((Value(unit.position, transform.position) < GetTargetListRange) && unit.gameObject.tag != StaticDatagame.TowerTag)
                    {
                        listTransform.Add(unit);

                    }
                }
            }
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (var lane in target)
            {

                foreach (var unit in Gamemanager.Instance.PlayerDataPosition[lane])
                {
                    if ((Value(unit.position, transform.position) < GetTargetListRange) && unit.gameObject.tag != StaticDatagame.TowerTag)
                    {
                        listTransform.Add(unit);

                    }
                }
            }
        }
        // Any other kind returns an empty list, and Active treats that as no cast.
        return listTransform;
    }
}
