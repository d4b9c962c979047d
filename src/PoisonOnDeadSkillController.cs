/*
 * Poisons nearby units of a given side when Active passes its level gate and its roll.
 * GetListTarGet collects living units in the StaticDatagame.GroundName lane within
 * RangeActivePoison. Active gives each of them a timed visual and starts its
 * PoisonSkillController. It also holds IsPoisoned true for ActiveTime seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using MEC;
using NaughtyAttributes;

public class PoisonOnDeadSkillController : MonoBehaviour
{
    [Header("Setting")]
    public GameObject Effect;
    public Vector3 OffSetVector;
    public float RangeActivePoison;
    public Vector3 OffsetNotActive;
    public AudioClip audioClip;
    [Range(0f, 100f)]
    public float RateActive;

    [Tooltip("% poison damage")]
    [Range(0f, 100f)]
    public float DamagePoison;
    public float ActiveTime;
    public float TimeBetweenTwicePoison;
    public float DelayTimeActiveEffect;
    /// <summary>
    /// Set true when the poison fires and set back to false by a delayed call ActiveTime seconds
    /// later.
    /// </summary>
    public bool IsPoisoned;

    [Header("Level Requiment To Unlock")]
    public IELevelRequiment LevelRquiment = IELevelRequiment.Level1;
    

    public void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
       
        // Gated on this unit's own EnemyLevel, not on the player's level.
        if (GetComponent<Character>().Data.EnemyLevel < (int)LevelRquiment)
        {
            return;
        }
        if (UltiGenerics.RandomMinTwice(RateActive))
        {
            IsPoisoned = true;
            if (audioClip != null)
            {
                Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);
            }
            List<Transform> targets = GetListTarGet(StaticDatagame.GroundName, kindOfEnemy);
            if (Effect != null)
            {
                // The side decides only which HealthBar offset places the visual; Euler(0, 0, 0)
                // below equals Quaternion.identity.
                if (kindOfEnemy.Equals(CharacterData.KindOfEnemy.Player))
                {
                    foreach (Transform target in targets)
                    {

                        try
                        {
                            Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                GameObject effect =
                                    Instantiate(Effect, target.GetComponent<HealthBar>().HealthBarOffset + OffSetVector,
                                        Quaternion.identity);
                                // Passing false keeps the local values, so the spawn vector,
                                // HealthBarOffset + OffSetVector, becomes an offset from the
                                // target rather than a world position.
                                effect.transform.SetParent(target, false);
                                // The visual lives ActiveTime - 0.1 s from its spawn, which
                                // happens DelayTimeActiveEffect after Active.
                                Timing.CallDelayed(ActiveTime - 0.1f, () =>
                                {
                                    Destroy(effect);

                                });
                            });
                        }
                        catch (Exception e)
                        {
                        }

                    }


                }
                else
                {
                    foreach (Transform target in targets)
                    {

                        try
                        {
                            Timing.CallDelayed(DelayTimeActiveEffect, () =>
                            {
                                GameObject effect =
                                    Instantiate(Effect, target.GetComponent<HealthBar>().HealthBarOffsetEnemy + OffSetVector,
                                        Quaternion.Euler(0f, 0f, 0f));
                                effect.transform.SetParent(target, false);
                                Timing.CallDelayed(ActiveTime - 0.1f, () =>
                                {
                                    Destroy(effect);

                                });
                            });
                        }
                        catch (Exception e)
                        {
                        }
                    }
                }
            }

            try
            {
                foreach (Transform target in targets)
                {
                    // Tick damage is this unit's attack times DamagePoison percent: attack 80 with
                    // 25 gives 20.
                    target.GetComponent<PoisonSkillController>().Active(ActiveTime, GetComponent<Character>().Data.AttackDamge * (DamagePoison / 100f), kindOfEnemy,
                        TimeBetweenTwicePoison);
                }
                Timing.CallDelayed(ActiveTime, () =>
                {
                    IsPoisoned = false;
                });
            }
            catch (Exception e)
            {
            }


        }

    }

    protected List<Transform> GetListTarGet(string targetName, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> targets = new List<Transform>();
        if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (Transform item in Singleton<Gamemanager>.Instance.EnemyDataPosition[targetName])
            {
                if (Value(transform.position, item.position) < RangeActivePoison)
                {
                    // Units at zero health or below are left out.
                    if (item.GetComponent<Character>().Data.CurrentHealth > 0)
                    {
                        targets.Add(item);
                    }

                }
            }
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (Transform item in Singleton<Gamemanager>.Instance.PlayerDataPosition[targetName])
            {
                if (Value(transform.position, item.position) < RangeActivePoison)
                {
                    if (item.GetComponent<Character>().Data.CurrentHealth > 0)
                    {
                        targets.Add(item);
                    }

                }
            }
        }

        return targets;
    }

    /// <summary>
    /// Distance in the XY plane only; the conversions to Vector2 drop z.
    /// </summary>
    private float Value(Vector2 target, Vector2 position)
    {
        return (target - position).magnitude;
    }
}
