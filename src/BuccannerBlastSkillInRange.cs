/*
 * The counter in Active wraps by itself, so a failed roll or a missing target simply starts a new
 * cycle. All movement of the victim is delegated to the KnockbackSkillController it must carry.
 */
using MEC;
using UnityEngine;
/// <summary>
/// On every TimetoActiveSkill-th call, with chance RateActiveSkill and only while a foe is within
/// GetTargetListRange, it plays the sound, spawns the skill effect and knocks that foe back, away
/// from the caster's side, at SpeedKnockback for ActiveTime.
/// </summary>
public class BuccannerBlastSkillInRange : SkillBaseController
{
    public Vector3 OffsetNotActive;

    [Header("Setting")]
    public float ActiveTime;

    public float DelayTimeActiveEffect;

    public Character root;
    [Header("Rate")]
    [Range(0, 100)]
    public float RateActiveSkill;  //Ti le active skill
    public GameObject LazeBeam;
    public float TimeDelayCreateLazeBeam;
    public Vector3 offsetCreateLazeBeam;
    public float SpeedKnockback;
    private Transform target;    
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (ActiveSkillPercent == 0)
        {
            return;
        }
        TimetoActiveSkill = (int)(100 / ActiveSkillPercent);
        // Example with TimetoActiveSkill 4: t runs 1, 2, 3, 4; on 4 a failed roll leaves t at 4,
        // and the next call computes 4 % 4 + 1 = 1, starting a fresh cycle. The modulo also keeps
        // t within the cycle if TimetoActiveSkill shrinks.
        if ((t = t % TimetoActiveSkill + 1) == TimetoActiveSkill)
        {
            if (UltiGenerics.RandomMinTwice(RateActiveSkill))
            {
                t = 0;
                target = GetTarget(Target, kindOfEnemy);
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
                            Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.Euler(0f, 180f, 0f));
                            
                        }
                    }
                    // The distance is speed times time, e.g. SpeedKnockback 5 and ActiveTime 0.4
                    // give 2; Player casters push right and Enemy casters push left.
                    target.GetComponent<KnockbackSkillController>().Active(ActiveTime, SpeedKnockback, kindOfEnemy == CharacterData.KindOfEnemy.Player ? Vector2.right : Vector2.left, SpeedKnockback * ActiveTime, root, TimeDelayCreateLazeBeam);

                }
            }


            }

    }
}
