/*
 * Strikes back at an attacker. Given the received damage and its source, Active first checks the
 * owner's level against LevelRquiment and rolls RateActiveSkill. It then shows a delayed effect on
 * the owner. After DelayTimePaybackDamage, it deals a percentage of that damage to the source,
 * unless the source is a ranged or spell unit.
 */
using MEC;
using UnityEngine;

public class SuperPaybackSkillController : MonoBehaviour
{
    [Header("Setting")]
    public GameObject Effect;
    public Vector3 OffSetVector;
    public float MinLengthtoActive;
    public Vector3 OffsetNotActive;
    public AudioClip audioClip;


    [Range(0,100)]public float RateActiveSkill;  //Ti le active skill

    [Tooltip("Ratio Damage Payback")]
    [Range(0, 200)]
    public float RatioDamagePaybackEnemy;

    public float DelayTimePaybackDamage;

    public float DelayTimeActiveEffect;

    public float ActiveTimeForEffect;

    [HeaderAttribute("Level Requiment To Unlock")]
    public IELevelRequiment LevelRquiment = IELevelRequiment.Level1;

    [HideInInspector]
    public Character TargetPayback ;

    public void Active(CharacterData.KindOfEnemy kindOfEnemy, float damagePayback, Transform targetPayback)
    {

        // The enum is compared by its numeric value against EnemyLevel.
        if (GetComponent<Character>().Data.EnemyLevel < (int)LevelRquiment)
        {
            return;
        }

        if (UltiGenerics.RandomMinTwice(RateActiveSkill))
        {
            if (audioClip != null)
            {
                Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);
            }
            if (Effect != null)
            {
                if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
                {
                    try
                    {
                        Timing.CallDelayed(DelayTimeActiveEffect, () =>
                        {
                            var go = Instantiate(Effect, transform.position + OffSetVector,
                                Quaternion.identity);
                            // Parented to the owner, so the effect follows it while alive.
                            go.transform.SetParent(transform, true);

                            Timing.CallDelayed(ActiveTimeForEffect - 0.1f, () => { Destroy(go); });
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

                            var go = Instantiate(Effect, transform.position + OffSetVector,
                                Quaternion.Euler(0f, 0f, 0f));
                            go.transform.SetParent(transform, true);
                            Timing.CallDelayed(ActiveTimeForEffect - 0.1f, () => { Destroy(go); });
                        });
                    }
                    catch (System.Exception)
                    {

                    }

                }
            }

            Timing.CallDelayed(DelayTimePaybackDamage, () =>
            {
                // The source may have been destroyed during the delay; Unity's null comparison on
                // the Transform catches that.
                if (targetPayback != null)
                {
                    // Units whose CharacterType is exactly "Range" or "Spell" never receive
                    // payback.
                    if (targetPayback.GetComponent<Character>().Data.CharacterType !="Range" && targetPayback.GetComponent<Character>().Data.CharacterType != "Spell")
                    {
                        // Example: damagePayback 40 and RatioDamagePaybackEnemy 150 give 60. The
                        // side passed is the owner's own KindofEnemy, not the kindOfEnemy
                        // argument, which only picks the effect branch.
                        targetPayback.GetComponent<Character>().GetComponent<Health>()
                        .Damage((int) (damagePayback * (RatioDamagePaybackEnemy / 100f)),
                            GetComponent<Character>().Data.KindofEnemy,null,true);
                    }
                }
            });



        }


    }




}
