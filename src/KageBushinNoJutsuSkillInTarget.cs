/*
 * Tries at intervals to trigger the shadow-copy skill on the character in root and shows its
 * effect. Start makes one attempt after a random delay of 0.4 to 2.5 seconds; further attempts
 * come from whatever calls Active. Each attempt advances a call counter. On the counter's turn a
 * rate roll decides whether to spawn the effect and pass the stored settings to root's
 * KageBushinNoJutsuSKillController.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;
using MEC;
using Facebook.Unity.MiniJSON;

public class KageBushinNoJutsuSkillInTarget : SkillBaseController
{
    [Header("Setting")]

    public float MinLengthtoActive;
    public Vector3 OffsetNotActive;

    [Range(0, 100)]
    public float RateActiveKageBushin;
    [Tooltip("% dame anti")]
    [Range(0, 100)]
    public float DamageReduction;
    [Range(0, 100)]

    public float HealthReduction;
    [Range(1, 10)]
    public float NumberKageBushin;
    public float TimeLifeKageBushin;

    public float ActiveTimeForEffect;
    public float DelayTimeActiveEffect;
    public GameObject EffectDeactiveKageBushin;

    public Vector3 OffsetCreate;
    public Character root;

    public Color colorKagebushin;
    public float tempOffsetYA;
    public float tempOffsetYB;
    private void Start()
    {
        float time = UnityEngine.Random.Range(0.4f, 2.5f);
        // The try covers only the scheduling; the callback runs later, outside it.
        try
        {
            Timing.CallDelayed(time, () =>
            {
                // root is checked when the delay ends, not when the call is scheduled.
                if (root != null)
                {
                    Active(root.Data.KindofEnemy);
                }

            });
        }
        catch (Exception)
        {

        }

    }
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        // A zero percent means the skill never fires, and this also keeps 100f / 0 out of the
        // cycle length.
        if (ActiveSkillPercent == 0f)
        {
            return;
        }
        // Cycle length is counted in whole calls: 25 percent gives 4, so t goes 1, 2, 3, 4 and
        // only the fourth call rolls. On a failed roll t stays at 4, and the next call wraps it to
        // 1.
        TimetoActiveSkill = (int)(100f / ActiveSkillPercent);
        t = t % TimetoActiveSkill + 1;
        if (t == TimetoActiveSkill)
        {
            if (UltiGenerics.RandomMinTwice(RateActiveKageBushin))
            {
                // Resetting to 0 makes the next call count as 1 again.
                t = 0;

                if (audioClip != null)
                {
                    Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);

                }
                if (SkillEffect != null)
                {
                    if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {

                        try
                        {
                            Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                GameObject go = Instantiate(SkillEffect, transform.position + OffSetVector, Quaternion.identity);
                                go.name = ("KageBushin");
                                // Parenting keeps the world position, so the effect then moves
                                // with root; it is destroyed 0.1 s short of ActiveTimeForEffect
                                // after it appears.
                                go.transform.SetParent(root.transform, true);

                                Timing.CallDelayed(ActiveTimeForEffect - 0.1f, () =>
                                {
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

                                go.name = ("KageBushin");
                                go.transform.SetParent(root.transform, true);
                                Timing.CallDelayed(ActiveTimeForEffect - 0.1f, () =>
                                {
                                    Destroy(go);
                                });


                            });
                        }
                        catch (Exception)
                        {

                        }

                    }

                }





                // This runs at once, not after DelayTimeActiveEffect, so copies can appear before
                // the effect does. If root's controller is still in a run, it ignores this call.
                root.GetComponent<KageBushinNoJutsuSKillController>().Active(TimeLifeKageBushin, DamageReduction, HealthReduction, kindOfEnemy, EffectDeactiveKageBushin, NumberKageBushin, OffsetCreate, tempOffsetYA, tempOffsetYB, colorKagebushin);



            }
        }
    }

}
