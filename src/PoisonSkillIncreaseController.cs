/*
 * Raises this unit's attack damage for the length of its attack animation when its current target
 * is poisoned. Active checks the level gate, rolls RateActive, and asks Gamemanager.CheckStatus
 * whether the AI target has the POISON status. On success it shows a timed visual on this unit,
 * saves AttackDamge in _temp and scales it by DamageIncrease percent. A delayed call then restores
 * the saved value.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using MEC;
using NaughtyAttributes;
public class PoisonSkillIncreaseController : MonoBehaviour
{
    [Header("Setting")]
    public GameObject Effect;
    public Vector3 OffSetVector;
    public float MinLengthtoActive;
    public Vector3 OffsetNotActive;
    public AudioClip audioClip;
    [Range(0f, 100f)]
    public float RateActive;

    [Tooltip("% dame Critical")]
    [Range(120f, 200f)]
    public float DamageIncrease;
    public float ActiveTime;
    public float DelayTimeActiveEffect;
    [HideInInspector]
    public float _temp;
    /// <summary>
    /// True from the raise until the restore.
    /// </summary>
    public bool IsCritical;


    [Header("Level Requiment To Unlock")]
    public IELevelRequiment LevelRquiment = IELevelRequiment.Level1;

    public void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (GetComponent<Character>().Data.EnemyLevel <(int) LevelRquiment)
        {
            return;
        }

        // The status check runs only when the roll passes, and it reads the AiEnemyController's
        // _target.
        if (UltiGenerics.RandomMinTwice(RateActive) && Singleton<Gamemanager>.Instance.CheckStatus(EnemyStates.CharacterStatus.POISON, GetComponent<AiEnemyController>()._target.GetComponent<Character>()))
        {
            IsCritical = true;

            if (audioClip != null)
            {
                Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);
            }
            if (Effect != null)
            {
                if (kindOfEnemy.Equals(CharacterData.KindOfEnemy.Player))
                {
                    try
                    {
                        Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {
                            GameObject effect =
                                Instantiate(Effect, transform.position + OffSetVector,
                                    Quaternion.identity);
                            // Parented to this unit with its world position kept, so it follows
                            // the unit.
                            effect.transform.SetParent(transform, true);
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
                else
                {
                    try
                    {
                        Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {
                            GameObject effect =
                                Instantiate(Effect, transform.position + OffSetVector,
                                    Quaternion.Euler(0f, 0f, 0f));
                            effect.transform.SetParent(transform, true);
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
            _temp = GetComponent<Character>().Data.AttackDamge;
            // Truncated to int: 45 with 125 gives 56.
            GetComponent<Character>().Data.AttackDamge = (int)(_temp * (DamageIncrease / 100f));
            try
            {
                float restoreDelay = 0f;
                // Finds the entry in AnimationName equal to AttackName and uses the duration at
                // the same index.
                for (int i = 0; i < GetComponent<AnimationController>().AnimationDuration.Length; i++)
                {
                    if (GetComponent<AnimationController>().AttackName.Equals(GetComponent<AnimationController>().AnimationName[i]))
                    {
                        restoreDelay = GetComponent<AnimationController>().AnimationDuration[i];
                        break;
                    }
                }

                // If no name matches, the delay stays 0 and the restore is scheduled with no wait.
                Timing.CallDelayed(restoreDelay, () =>
                {
                    GetComponent<Character>().Data.AttackDamge = _temp;
                    IsCritical = false;
                });
            }
            catch (Exception e)
            {

            }
        }

    }
}
