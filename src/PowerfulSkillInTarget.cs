/*
 * Buffs one randomly chosen ally, other than root, standing within MinLengthtoActive in the Target
 * lanes when a periodic chance fires. Active gates on a call counter and a RateActiveSkill roll,
 * GetTarget collects qualifying allies and picks one, and that ally's PowerfulSkillController
 * receives the configured increases for ActiveTime. Sound and the caster effect play at once, and
 * the on-target "powerful" effect follows after DelayTimeActiveEffect.
 */
using System.Linq;
using UnityEngine;
using MEC;

public class PowerfulSkillInTarget : SkillBaseController
{
    [Header("Setting")]
    public float MinLengthtoActive;
    public float ActiveTime;
    public Vector3 OffsetNotActive;
    [Range(0, 100)]
    public float RateActiveSkill;
    [Header("Increase")]
    public bool isIncreaseDame;
    public bool isIncreaseMoveSpeed;
    public bool isincreaseAttackSpeed;
    [Range(0, 100)]
    public float IncreaseDamageRate;
    [Range(0, 100)]
    public float IncreaseMoveSpeed;
    [Range(0, 100)]
    public float IncreaseAttackSpeed;
    [Range(0, 90)]
    public float DecreaseCooldown;
    public bool isDecreaseCooldownAttackSpeed;
    public float DelayTimeActiveEffect;
    public Character root;
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (ActiveSkillPercent == 0)
        {
            return;
        }
        // Example: ActiveSkillPercent 10 gives TimetoActiveSkill 10, so the roll happens on every
        // tenth call, and a failed roll lets the count wrap from 10 to 1.
        TimetoActiveSkill = (int)(100.0f / ActiveSkillPercent);
        t = t % TimetoActiveSkill + 1;
        if (t == TimetoActiveSkill && UltiGenerics.RandomMinTwice(RateActiveSkill))
        {
            t = 0;
            var target = GetTarget(Target, kindOfEnemy);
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
                // The kind passes through unchanged because the target is on the caster's side.
                target.gameObject.GetComponent<PowerfulSkillController>().Active(ActiveTime, IncreaseDamageRate, kindOfEnemy, IncreaseMoveSpeed, IncreaseAttackSpeed, isIncreaseDame, isIncreaseMoveSpeed, isincreaseAttackSpeed, isDecreaseCooldownAttackSpeed, DecreaseCooldown);
                if (SkillEffectOnTarget != null)
                {
                    // Enemy-side effects are rotated 180° about Y, and both variants add
                    // OffSetVectorOnTarget to the health bar offset.
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {

                        Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {
                            // This effect gets no timed Destroy. PowerfulSkillController removes a
                            // child named "powerful" when the buff is reapplied or its status is
                            // cleared early.
                            var go = Instantiate(SkillEffectOnTarget, target.GetComponent<HealthBar>().HealthBarOffset + target.position + OffSetVectorOnTarget, Quaternion.identity);
                            go.name = "powerful";
                            go.transform.SetParent(target, true);
                        });
                    }
                    else
                    {

                        Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {
                            var go = Instantiate(SkillEffectOnTarget, target.position + target.GetComponent<HealthBar>().HealthBarOffset + OffSetVectorOnTarget, Quaternion.Euler(0, 180, 0));
                            go.name = "powerful";
                            go.transform.SetParent(target, true);
                        });                        
                    }
                }
            }
        }
    }
    protected override Transform GetTarget(System.Collections.Generic.List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        System.Collections.Generic.List<Transform> listTransform = new System.Collections.Generic.List<Transform>();

        // Enemy casters read EnemyDataPosition and Player casters read PlayerDataPosition, that
        // is, their own side. The root check means root itself is never chosen, and Towers are
        // left out.
        if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {

            foreach (var lane in target)
            {
                foreach (var unit in Gamemanager.Instance.EnemyDataPosition[lane])
                {
					float distance = Value (transform.position, unit.position);
					bool isOtherInRange = (distance < MinLengthtoActive) && (unit != root.transform);
                    if (isOtherInRange && unit.gameObject.tag != StaticDatagame.TowerTag)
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
					float distance = Value (transform.position, unit.position);
					bool isOtherInRange = (distance < MinLengthtoActive) && (unit != root.transform);
					if (isOtherInRange && unit.gameObject.tag != StaticDatagame.TowerTag)
                    {
                        listTransform.Add(unit);

                    }
                }
            }
        }
        // If no ally qualifies, GetTarget returns null and Active casts nothing.
        if (listTransform.Count == 0)
        {
            return null;
        }
        listTransform = listTransform.OrderByDescending(unit => Value(unit.localPosition, transform.localPosition)).ToList();
        // Random.Range with int bounds excludes the upper bound, so index covers 0 to Count - 1
        // and each listed ally has an equal chance.
        int index = Random.Range(0, listTransform.Count);
        return listTransform[index];
    }
}
