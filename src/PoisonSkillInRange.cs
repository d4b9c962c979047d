/*
 * Poisons opposing units in the Target lanes within GetTargetListRange of the caster when a
 * periodic chance fires. Active gates on a call counter and a PoisonRateActive roll, GetListTarGet
 * gathers units from Gamemanager's per-lane position lists, and each non-Tower target's
 * PoisonSkillController is started with the computed damage. Sound and the caster effect play once
 * per cast. A per-target "Poison" effect is spawned after DelayTimeActiveEffect and destroyed
 * shortly before the poison ends.
 */
using UnityEngine;
using MEC;

public class PoisonSkillInRange : SkillBaseController
{
    public Vector3 OffsetNotActive;
    [Header("Setting")]
    public bool IsUseDameBaseReduction=false;
    [Range(0,100)]
    public float PoisonRateActive;
    [Range(0, 100)]
    public float DamageReduction;
    public float ValuePoison;
    public float ActiveTime;
    public float DelayTimeActiveEffect;
    public float TimeBettwenTwicePoison;

    public Character root;
    float damage;
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (ActiveSkillPercent == 0)
        {
            return;
        }
        // Example: with ActiveSkillPercent 25, TimetoActiveSkill is 4 and t runs 1, 2, 3, 4, so
        // only the fourth call rolls PoisonRateActive. A failed roll leaves t at 4, and 4 % 4 + 1
        // restarts the count at 1. Fractions truncate, so a percent of 30 gives 3.
        TimetoActiveSkill = (int)(100.0f / ActiveSkillPercent);
        t = t % TimetoActiveSkill + 1;
        if (t == TimetoActiveSkill && UltiGenerics.RandomMinTwice(PoisonRateActive))
        {
            t = 0;
            // The damage is computed once per cast, so every target of this cast gets the same
            // value.
            damage = CaculateDamagePoison();
            var listTarget = new System.Collections.Generic.List<Transform>(GetListTarGet(Target, kindOfEnemy));
            // An empty list means no sound, effect or poison, but the counter has already been
            // reset.
            if (listTarget.Count>0)
            {
                if (audioClip != null)
                {
                    Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);
                }
                if (SkillEffect != null)
                {
                    // Enemy-side effects are turned 180° about Y so they face the other way;
                    // player-side effects keep the identity rotation.
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {
                        Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.identity);
                    }
                    else
                    {
                        Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.Euler(0, 180, 0));
                    }
                }

                foreach (var target in listTarget)
                {
                    // A Tower takes no poison; the targets after it in the list still do.
                    if (target.gameObject.tag == StaticDatagame.TowerTag)
                    {
                        continue;
                    }
                    // The side passed is the target's, the opposite of the caster's, matching the
                    // list GetListTarGet scanned.
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {

                        target.gameObject.GetComponent<PoisonSkillController>().Active(ActiveTime, damage, CharacterData.KindOfEnemy.Enemy,TimeBettwenTwicePoison);
                    }
                    else
                    {

                        target.gameObject.GetComponent<PoisonSkillController>().Active(ActiveTime, damage, CharacterData.KindOfEnemy.Player, TimeBettwenTwicePoison);
                    }
                    if (SkillEffectOnTarget != null)
                    {
                        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                        {
                            // The effect is named "Poison" so PoisonSkillController can find and
                            // destroy it on an early end or a reapply. It is parented to the
                            // target and removed 0.1 s before ActiveTime, counted from its own
                            // spawn.
                            Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                var go = Instantiate(SkillEffectOnTarget, target.gameObject.GetComponent<HealthBar>().HealthBarOffset + target.position + OffSetVectorOnTarget, Quaternion.identity);
                                go.transform.SetParent(target, true);
                                go.name = "Poison";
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
                                var go = Instantiate(SkillEffectOnTarget, target.position + target.gameObject.GetComponent<HealthBar>().HealthBarOffset + OffSetVectorOnTarget, Quaternion.Euler(0, 180, 0));
                                go.transform.SetParent(target, true);
                                go.name = "Poison";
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
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (var lane in target)
            {
                foreach (var unit in Gamemanager.Instance.EnemyDataPosition[lane])
                {
                    // The range check is inclusive. Towers stay in the list, so they count toward
                    // listTarget.Count > 0 and can trigger the sound and caster effect even when
                    // no unit is poisoned.
                    if (Value(unit.position, transform.position) <= GetTargetListRange)
                    {
                        listTransform.Add(unit);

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
                    if (Value(unit.position, transform.position) <= GetTargetListRange)
                    {
                        listTransform.Add(unit);

                    }
                }
            }
        }
        return listTransform;
    }
    int CaculateDamagePoison()
    {
        // Example: AttackDamge 40 with DamageReduction 25 gives 40 × 0.75 = 30. The whole product
        // is truncated to int, so 37.5 × 0.6 = 22.5 becomes 22.
        if (IsUseDameBaseReduction)
        {
            return (int)(root.Data.AttackDamge * (1 - DamageReduction / 100));
        }
        return (int)ValuePoison;
    }
}
