/*
 * Starts the anti-damage window on the root character on a fixed call count and shows its effect.
 * Active counts calls; on each TimetoActiveSkill-th call it plays the sound and schedules at most
 * one "Anti" effect parented to root. It then hands the timing and rates to root's
 * AntiDamageSkillController, which does the reflecting.
 */
using MEC;
using UnityEngine;
public class AntiDamageSkillInTarget : SkillBaseController
{
    [Header("Setting")]
    public Vector3 OffsetNotActive;

    [Range(0, 100)] public float AntiRateActive; //ti le anti dame

    [Tooltip("% dame anti")]
    [Range(0, 100)] public float RatioDamageAnti;
	
    public float ActiveTime;

    public float DelayTimeActiveEffect;

    public Character root;

    /// <summary>
    /// Set while an "Anti" effect is scheduled or alive, so repeated triggers never stack effects;
    /// cleared only by the delayed destroy callback.
    /// </summary>
    private bool IsRealyHasEffect;

    private float damage;
    

    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        // Returning here avoids a division by zero below.
        if (ActiveSkillPercent == 0)
        {
            return;
        }
        // Example: ActiveSkillPercent 25 gives 4, so the skill fires on every fourth call.
        TimetoActiveSkill = (int)(100 / ActiveSkillPercent);
        if (++t == TimetoActiveSkill)
        {
            t = 0;
            if (audioClip != null)
            {
                Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);
            }
            if (SkillEffect != null && !IsRealyHasEffect)
            {
                IsRealyHasEffect = true;
                if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                {
                    try
                    {
                        Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {
                            var go = Instantiate(SkillEffect, transform.position + OffSetVector,
                                Quaternion.identity);
                            // AntiDamageSkillController looks up this name to destroy the effect
                            // when the status is cleared early.
                            go.name = "Anti";
                            go.transform.SetParent(root.transform, true);

                            // The effect appears DelayTimeActiveEffect after the window starts and
                            // lasts ActiveTime - 0.1 s; with delay 0.3 and ActiveTime 2 it shows
                            // from 0.3 s to 2.2 s, while the window ends at 2 s.
                            Timing.CallDelayed(ActiveTime - 0.1f, () =>
                            {
                                IsRealyHasEffect = false;
                                Destroy(go);
                            });
                        });
                    }
                    catch (System.Exception)
                    {
                    }
                }

                else
                {
                    try
                    {
                        Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {

                            var go = Instantiate(SkillEffect, transform.position + OffSetVector,
                                Quaternion.Euler(0f, 0f, 0f));
                            go.name = "Anti";
                            go.transform.SetParent(root.transform, true);
                            Timing.CallDelayed(ActiveTime - 0.1f, () =>
                            {
                                IsRealyHasEffect = false;
                                Destroy(go);
                            });
                        });
                    }catch (System.Exception)
                    {
                         
                    }
                    
                }
            }



            // The window starts now, regardless of the effect delay and even when no effect was
            // scheduled.
            root.GetComponent<AntiDamageSkillController>().Active(ActiveTime,AntiRateActive,RatioDamageAnti,kindOfEnemy);
           
        }

    }

}
