/*
 * Runs an enemy's timed attack frame by frame and starts either a normal or a spell attack. Attack
 * sets the aim point, the fire flag and a countdown taken from the attack animation's duration.
 * MyAttackControllerUpdate then advances a shared timer, shows AttackEffect at half the countdown,
 * spawns one bullet once the timer passes AttackTime, and returns the character to Idle when the
 * countdown runs out. IsAvaiableSpellAttack chooses the branch: the spell branch also triggers
 * WrathfulSkillPassiveController and the enemy skill controller and plays a delayed spell sound.
 */
using System;
using MEC;
using UnityEngine;

public class AttackControllerCharacterExtendWarthful : AttackControllerCharacter
{
    [HideInInspector] 
    public bool IsAvaiableSpellAttack;
    public AudioClip audioSpellAttack;
    [Range(0,5)]
    public float delayPlayAudioSpellAttack;
    protected override void Start()
    {
        base.Start();
    }
        
    protected override void MyAttackControllerUpdate()
    {
        if(StaticDatagame.IsPause) return;
        // A Frozen or Dead character keeps its timer where it is, so the attack resumes from that
        // point once the state changes.
        if(Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Frozen 
           || Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Dead) return;
        if (_isRun)
        {
            // The clamps keep both moments inside the countdown, so the effect and the bullet can
            // still fire before the timer resets. For example, countdown 1.2 and AttackTime 1.5
            // give AttackTime 1.2. The field stays changed, so later aim points in Attack use the
            // clamped value.
            if (DelayTimeStartEffect > _countdownTime)
            {
                DelayTimeStartEffect = _countdownTime;
            }

            if (AttackTime > _countdownTime)
            {
                AttackTime = _countdownTime;
            }

            // The frame that first brings the timer to the countdown still runs the checks below.
            // The next frame takes the else branch and ends the attack.
            if (_time < _countdownTime)
            {
                _time += Time.deltaTime;
            }
            else
            {
                // This re-arms the half-way effect for the next attack.
                IsActiveWhenAttack = true;
                _isRun = false;
                _time = 0;
                Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);
                if (!Character.Data.IsAttackInRange)
                {
                    Reset();
                }

                _animation.Idle();
            }

            // With a countdown of 1.0 the effect appears at 0.5 s. Clearing IsActiveWhenAttack
            // makes it show once per attack.
            if (_time >= _countdownTime / 2 && IsActiveWhenAttack)
            {
                if (AttackEffect != null)
                {
                    IsActiveWhenAttack = false;
                    AttackEffect.SetActive(true);
                    Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);
                }
            }

            if (BulletPosition != null)
            {
                // _isFire is cleared in finally, so each attack spawns at most one bullet, even
                // when setup throws.
                if (_time > AttackTime && _isFire == true)
                {
                    try
                    {
                        GameObject bullet;
                        // A bullet fired to the left is turned 180 degrees about Y.
                        if (Character.Data.Direction == CharacterData.MovingDirection.Right)
                        {
                             bullet = Instantiate(Bullet, BulletPosition.position, Quaternion.identity);
                        }
                        else 
                        {
                            bullet = Instantiate(Bullet, BulletPosition.position, Quaternion.Euler(0, 180, 0));
                        }


                        // Bullets tagged "Arrow" get their damage on MutaneOnTouch and pass true
                        // to Fire. All others use DamageOnTouch and pass false.
                        if (bullet.tag == "Arrow")
                        {
                            bullet.GetComponent<MutaneOnTouch>().Character = gameObject.GetComponent<Character>();
                            // AttackDamge 100 with a bonus of 0.25 gives 125. The int cast
                            // truncates any fraction.
                            bullet.GetComponent<MutaneOnTouch>().DamageCaused =
                                (int) (Character.Data.AttackDamge *
                                       (1 + Character.IncreaseAttackDamgePercent));
                            bullet.GetComponent<BulletController>().Fire(Character.Data.Direction
                                , Character.Data.KindofEnemy,
                                this.transform, _aimPosition, true, GetComponent<AiEnemyController>()._target);
                        }
                        else
                        {
                            bullet.GetComponent<DamageOnTouch>().Character = gameObject.GetComponent<Character>();
                            bullet.GetComponent<DamageOnTouch>().DamageCaused =
                                (int) (Character.Data.AttackDamge *
                                       (1 + Character.IncreaseAttackDamgePercent));
                            bullet.GetComponent<BulletController>().Fire(Character.Data.Direction,
                                Character.Data.KindofEnemy,
                                this.transform, _aimPosition, false, GetComponent<AiEnemyController>()._target);
                        }
                        
                        
                        
                        // The damage bonus covers one shot: it is cleared after the bullet is set
                        // up.
                        Character.IncreaseAttackDamgePercent = 0;
                    }
                    catch (Exception e)
                    {
                        //ignored
                    }
                    finally
                    {
                        _isFire = false;
                    }
                }
            }
        }
    }

    public override void Attack(float x = 0, float y = 0, float speed = 0)
    {
        // A call during an attack, also after its effect has set Idle, is ignored and does not
        // restart the timer.
        if (Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Attack || _isRun) return;
        if (!IsAvaiableSpellAttack)
        {
            // The aim point leads a moving target by (1 + AttackTime) times its speed. For
            // example, x 10, AttackTime 0.5 and speed 2 give x 7.
            _aimPosition = new Vector3(x - ((1 + AttackTime) * speed), y, 0);
            _isFire = true;
            _isCreatAttackEffect = true;
            _isRun = true;
            var length = _animation.AnimationName.Length;
            Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Attack);
            _animation.Attack();
            PlayAbilityStartSfx();
            // The countdown is the duration of the animation whose name equals AttackName. If no
            // name matches, _countdownTime keeps its previous value.
            for (var i = 0; i < length; i++)
            {
                if (_animation.AttackName.Equals(_animation.AnimationName[i]))
                {
                    _countdownTime = _animation.AnimationDuration[i];
                    break;
                }
            }
        }
        else
        {
            // Unlike the normal branch, this one does not call _animation.Attack(). It activates
            // the passive skill and the enemy skill instead.
            _aimPosition = new Vector3(x - ((1 + AttackTime) * speed), y, 0);
            _isFire = true;
            _isRun = true;
            _isCreatAttackEffect = true;
            var length = _animation.AnimationName.Length;
            Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Attack);
            GetComponent<WrathfulSkillPassiveController>().Active(Character.Data.KindofEnemy);
            PlayAbilityStartSfx(audioSpellAttack);
            for (var i = 0; i < length; i++)
            {
                if (_animation.AttackName.Equals(_animation.AnimationName[i]))
                {
                    _countdownTime = _animation.AnimationDuration[i];
                    break;
                }
            }
            Character.EnemySkillController.ActiveSkill(Character.Data.KindofEnemy);
        }
    }
    /// <summary>
    /// A null clip plays nothing. Otherwise MEC's Timing.CallDelayed plays the sound after
    /// delayPlayAudioSpellAttack at the position the object has at that moment.
    /// </summary>
    protected void PlayAbilityStartSfx(AudioClip audio)
    {
        if (audio != null)
        {
            Timing.CallDelayed(delayPlayAudioSpellAttack, () =>
            {
                try
                {
                    // The object may be destroyed during the delay. Unity's null check covers
                    // that, and any exception is swallowed.
                    if (gameObject != null)
                    {
                        Singleton<SoundManager>.Instance.PlaySound(audio, transform.position);
                    }
                }
                catch (Exception e)
                {
                    //ignored
                }
            });
            
        }
    }
    
}
