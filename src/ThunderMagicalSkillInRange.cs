/*
 * Gives a character a chance to call a lightning strike on the nearest opposing unit in range.
 * Active counts calls. On every TimetoActiveSkill-th call that also passes the RandomMinTwice
 * check, it picks a target, plays the sound and starts a coroutine tied to the root character. The
 * coroutine waits, spawns the ThunderMagical prefab offset from the target, and passes it the
 * root's attack damage and side before activating it.
 */
using System.Collections.Generic;
using System.Linq;
using MEC;
using UnityEngine;

public class ThunderMagicalSkillInRange : SkillBaseController
{
    [Header("Setting")]
    public float ActiveTime;
    public float DelayTimeActiveEffect;
    public Character root;

    [Header("Rate")]
    [Range(0, 100)]
    public float RateActiveSkill;
    public GameObject ThunderMagical;
    public float TimeDelayCreateThunderMagical;
    public Vector3 OffsetNotActive;
    public Vector3 OffsetCreateThunder;
    private Transform target;

    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (ActiveSkillPercent == 0)
        {
            return;
        }
        // Cadence example: ActiveSkillPercent 25 gives 4, so t runs 1, 2, 3, 4 and only the fourth
        // call can fire. A failed random check at 4 wraps t back to 1 on the next call.
        TimetoActiveSkill = (int)(100 / ActiveSkillPercent);
        t = t % TimetoActiveSkill + 1;
        if (t == TimetoActiveSkill && UltiGenerics.RandomMinTwice(RateActiveSkill))
        {
            t = 0;
            target = GetTarget(Target, kindOfEnemy);
            if (target != null)
            {
                if (audioClip != null)
                {
                    Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);
                }
                // CancelWith stops the coroutine if the root object goes away before the spawn.
                Timing.RunCoroutine(CreateThunderLight().CancelWith(root.gameObject));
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
                    if (Value(unit.position, transform.position) <= GetTargetListRange)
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
        // Sorting by Value descending and taking the last element returns the candidate with the
        // smallest Value from this transform; among equal values the one added last wins.
        candidates = candidates.OrderByDescending(unit => Value(unit.position, transform.position)).ToList();
        return candidates.Last();
    }
    protected IEnumerator<float> CreateThunderLight()
    {
        yield return Timing.WaitForSeconds(TimeDelayCreateThunderMagical);
        GameObject thunderLight = Instantiate(ThunderMagical, target.position + OffsetCreateThunder, Quaternion.identity);
        thunderLight.name = "orb";
        thunderLight.GetComponent<ThunderMagicLight>().SetingDamage(root.Data.AttackDamge, root.Data.KindofEnemy);
        thunderLight.GetComponent<ThunderMagicLight>().Active(new Vector2(0, 0), root.Data.KindofEnemy);
    }
}
