/*
 * Temporarily enrages the unit. On a RateSkillPassive roll, Active scales speed and attack damage
 * from the defaults Start cached, switches the state to Wrathful, and plays the passive animation
 * and sounds. Update counts _t up to TimeWrathful and moves the unit each frame while the
 * conditions allow. At the end it restores the cached defaults, returns the state to Idle and
 * resets the child DamageOnTouch's attacked flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using MEC;
using DG.Tweening;

public class WrathfulSkillPassiveController : SkillPassiveBaseController
{
    private bool _isRunning;
    /// <summary>
    /// Seconds elapsed in the current wrath; reset to 0 when it ends.
    /// </summary>
    private float _t;
    public bool IsWrathful = false;

    [Range(100, 200)]
    public float DamageWrathful;
    [Range(100, 400)]
    public float SpeedWrathful;
    public float TimeWrathful;
    public AudioClip ClipWrathful;
    [Range(0, 5)]
    public float DelaySfxClipWrathful;
    public bool IsActived = true;

    private float DistanceToTarget;
    private float defaultSpeed;
    private float defaultDamage;


    private void Start()
    {
        // Cached once, so the restore at the end overwrites any other change made to these stats
        // during the wrath.
        defaultDamage = GetComponent<Character>().Data.AttackDamge;
        defaultSpeed = GetComponent<Character>().Data.Speed;


    }

    private void Update()
    {
        if (_isRunning)
        {
            if (_t < TimeWrathful)
            {
                _t += Time.deltaTime;

                // Movement is driven here only while the state is still Wrathful. If something
                // else changes the state, the timer keeps running but the unit is no longer moved.
                if ((!IsActived) && GetComponent<AttackControllerCharacter>().Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Wrathful)
                {
                    GetComponent<MovingControllerCharacter>().Move();
                }
            }
            else
            {
                try

                {

                    if (gameObject != null)
                    {
                        gameObject.GetComponent<Character>().Data.Speed = defaultSpeed;
                        gameObject.GetComponent<Character>().Data.AttackDamge = defaultDamage;

                        GetComponent<AttackControllerCharacter>().Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);

                        // Clears the attacked flag of the first DamageOnTouch found on this unit
                        // or its children.
                        GetComponentInChildren<DamageOnTouch>().ResetIsAttackedValue();
                    }


                }
                catch (Exception e)
                {
                }

                // Cleared after the restore so the next Active starts a fresh timer.
                _isRunning = false;
                IsWrathful = false;
                _t = 0f;
            }


        }

    }

    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (UltiGenerics.RandomMinTwice(RateSkillPassive))
        {
            KindOfEnemy = kindOfEnemy;
            IsWrathful = true;
            IsActived = false;
            _isRunning = true;
            // Scaled from the cached default, not the current value: default speed 2 with
            // SpeedWrathful 150 gives 3, and DamageWrathful 200 doubles the damage.
            GetComponent<Character>().Data.Speed = defaultSpeed * (SpeedWrathful / 100);
            GetComponent<Character>().Data.AttackDamge = defaultDamage * (DamageWrathful / 100);

            GetComponent<AttackControllerCharacter>().Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Wrathful);

            PlayAnimPassive();

            if (audioClip != null)
            {
                Singleton<SoundManager>.Instance.PlaySound(audioClip, transform.position);
            }

            if (ClipWrathful != null)
            {
                // The wrath clip plays DelaySfxClipWrathful seconds later, at the unit's position
                // shifted by Vector3.one.
                Timing.CallDelayed(DelaySfxClipWrathful, () =>
                {
                    try
                    {
                        Singleton<SoundManager>.Instance.PlaySound(ClipWrathful, transform.position + Vector3.one);
                    }
                    catch (Exception e)
                    {
                    }


                });
            }
        }
    }
}
