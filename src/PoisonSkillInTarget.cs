/*
 * Poisons the single nearest opposing unit in the Target lanes when a periodic chance fires.
 * Active gates on a call counter and a PoisonRateActive roll, GetTarget picks the closest unit
 * within GetTargetListRange, and that unit's PoisonSkillController is started with the computed
 * damage. A "Poison" effect is then spawned on the unit after DelayTimeActiveEffect and destroyed
 * just before the poison would end.
 */
using System.Linq;
using UnityEngine;
using MEC;

public class PoisonSkillInTarget : SkillBaseController
{
    public Vector3 OffsetNotActive;
    [Header("Setting")]
    public bool IsUseDameBaseReduction = false;
    [Range(0, 100)]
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
        // Example: ActiveSkillPercent 50 gives TimetoActiveSkill 2, so every second call rolls. A
        // failed roll leaves t at 2, and the next call wraps it to 1.
        TimetoActiveSkill = (int)(100.0f / ActiveSkillPercent);
        t = t % TimetoActiveSkill + 1;
        if (t == TimetoActiveSkill && UltiGenerics.RandomMinTwice(PoisonRateActive))
        {
            t = 0;
            damage = CaculateDamagePoison();
            var target = GetTarget(Target, kindOfEnemy);
            // With no unit in range, nothing plays and no poison starts, although t was already
            // reset.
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

                // The side passed is the target's, the opposite of the caster's, and
                // PoisonSkillController hands it to Health.Damage on each tick.
                if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                {

                    target.gameObject.GetComponent<PoisonSkillController>().Active(ActiveTime, damage, CharacterData.KindOfEnemy.Enemy, TimeBettwenTwicePoison);
                }
                else
                {

                    target.gameObject.GetComponent<PoisonSkillController>().Active(ActiveTime, damage, CharacterData.KindOfEnemy.Player, TimeBettwenTwicePoison);
                }
                if (SkillEffectOnTarget != null)
                {
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {
                        Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {
                            // No OffSetVectorOnTarget is added here, so the effect sits at the
                            // health bar offset above the target. The name "Poison" lets
                            // PoisonSkillController destroy it when the poison ends early or is
                            // reapplied.
                            var go = Instantiate(SkillEffectOnTarget, target.gameObject.GetComponent<HealthBar>().HealthBarOffset + target.position, Quaternion.identity);
                            go.transform.SetParent(target, true);
                            go.name = "Poison";
                            // The effect is destroyed 0.1 s before ActiveTime from its own spawn,
                            // which itself came DelayTimeActiveEffect after Active.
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
                            var go = Instantiate(SkillEffectOnTarget, target.position + target.gameObject.GetComponent<HealthBar>().HealthBarOffset, Quaternion.Euler(0, 180, 0));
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
    float CaculateDamagePoison()
    {
        if (IsUseDameBaseReduction)
        {
            // The cast binds to AttackDamge only, so the product keeps its fraction: 37.5 with
            // reduction 40 gives 37 × 0.6 = 22.2, which PoisonSkillController truncates to 22 per
            // tick.
            return (int)root.Data.AttackDamge * (1 - DamageReduction/ 100);
        }
        return (int)ValuePoison;
    }
    protected override Transform GetTarget(System.Collections.Generic.List<string> target,CharacterData.KindOfEnemy kindOfEnemy)
    {
        System.Collections.Generic.List<Transform> listTransform = new System.Collections.Generic.List<Transform>();
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            // Player casters scan EnemyDataPosition and Enemy casters scan PlayerDataPosition, per
            // lane in Target, with an inclusive range test. Any other kind leaves the list empty.
            foreach (var lane in target)
            {
                foreach (var unit in Gamemanager.Instance.EnemyDataPosition[lane])
                {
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
        // An empty list returns null, and Active treats that as no cast.
        if (listTransform.Count == 0)
        {
            return null;
        }
        // Sorting in descending order and taking Last yields the smallest distance. The ordering
        // uses world position, as the range test does.
        listTransform = listTransform.OrderByDescending(unit => Value(unit.position, transform.position)).ToList();
		return listTransform.Last<Transform>();
    }
}
