/*
 * Runs the attack timer for the jumping unit, with two kinds of attack: the normal clip, or a
 * Skill clip that also activates the unit's skill and moves the unit forward by AttackRange when
 * it ends. Attack sets up the aim point, the flags and the timer length. MyAttackControllerUpdate
 * then advances _time each frame, turns on the attack effect at half time, fires at most one
 * bullet after AttackTime, and ends the attack when _time reaches _countdownTime. _isJump carries
 * the choice of attack from Attack to the end of that timer.
 */
using UnityEngine;
using MEC;
public class AttackControllerCharacterExtenJump : AttackControllerCharacter
{
    /// <summary>
    /// Written by the AI right before each Attack call. The attack that starts keeps it in _isJump
    /// until it ends, whatever the AI writes meanwhile.
    /// </summary>
    [HideInInspector]
    public bool IsAvaiableJumpAttack;
    /// <summary>
    /// Copy of IsAvaiableJumpAttack taken in Attack; at the end of the timer it decides whether the
    /// unit is shifted.
    /// </summary>
    private bool _isJump;
    public AudioClip audioJumpAttack;
    [Range(0,5)]
    public float delayPlayAudioJumpAttack;
    protected override void Start()
    {
        base.Start();
    }
    protected override void MyAttackControllerUpdate()
    {
        if (StaticDatagame.IsPause)
        {
            return;
        }

        if (Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Frozen || Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Dead)
        {
            return;
        }

        // The clamps rewrite the fields themselves, so DelayTimeStartEffect and AttackTime stay at
        // most the smallest _countdownTime seen during any run.
        if (_isRun)
        {
            if (DelayTimeStartEffect > _countdownTime)
            {
                DelayTimeStartEffect = _countdownTime;
            }

            if (AttackTime > _countdownTime)
            {
                AttackTime = _countdownTime;
            }

            if (_time < _countdownTime)
            {
                _time += Time.deltaTime;

            }
            else
            {
                // Ending the attack re-arms IsActiveWhenAttack for the next effect and puts _time
                // back to 0 for the next attack.
                IsActiveWhenAttack = true;
                _isRun = false;
                _time = 0;
                Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);
                if (!Character.Data.IsAttackInRange)
                {
                    Reset();
                }
                _animation.Idle();

                // The shift waits 0.05 s after Idle is set; a Player unit moves AttackRange toward
                // larger x, and any other unit toward smaller x. For example, a Player at x 3 with
                // AttackRange 2 ends at x 5.
                if (_isJump)
                    Timing.CallDelayed(0.05f, delegate {
                        if (GetComponent<Character>().Data.KindofEnemy == CharacterData.KindOfEnemy.Player)
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x+ GetComponent<Character>().Data.AttackRange, transform.localPosition.y, transform.localPosition.z);
                        }
                        else
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x-GetComponent<Character>().Data.AttackRange, transform.localPosition.y, transform.localPosition.z);
                        }
                    });
            }

            // Fires once per attack at half the timer; IsActiveWhenAttack stays false until the
            // timer ends.
            if (_time >= _countdownTime / 2 && IsActiveWhenAttack && AttackEffect != null)
            {
                IsActiveWhenAttack = false;
                AttackEffect.SetActive(true);
                Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);
            }

            if (BulletPosition != null)
            {
                if (_time > AttackTime)
                {
                    // _isFire is cleared in finally, so at most one bullet is spawned per attack
                    // even when setup throws, and the exception is dropped.
                    if (_isFire)
                    {
                        try
                        {
                            GameObject bullet;
                            // A unit facing Left spawns the bullet unrotated; any other direction
                            // spawns it turned 180 degrees about Y.
                            if (Character.Data.Direction == CharacterData.MovingDirection.Left)
                            {
                                bullet = Instantiate(Bullet, BulletPosition.position, Quaternion.identity);
                            }
                            else
                            {
                                bullet = Instantiate(Bullet, BulletPosition.position, Quaternion.Euler(0f, 180f, 0f));
                            }
                            // Arrow-tagged bullets carry damage on MutaneOnTouch and others on
                            // DamageOnTouch; both pass this unit's AI target to Fire.
                            if (bullet.tag == "Arrow")
                            {
                                bullet.GetComponent<MutaneOnTouch>().Character = GetComponent<Character>();
                                // Example: AttackDamge 40 with IncreaseAttackDamgePercent 0.25
                                // gives (int)(40 * 1.25) = 50.
                                bullet.GetComponent<MutaneOnTouch>().DamageCaused = (int)((Character.Data.AttackDamge) * (1 + Character.IncreaseAttackDamgePercent));
                                bullet.GetComponent<BulletController>().Fire(Character.Data.Direction, Character.Data.KindofEnemy, transform, _aimPosition, true, GetComponent<AiEnemyController>()._target);
                            }
                            else
                            {
                                bullet.GetComponent<DamageOnTouch>().Character = GetComponent<Character>();
                                bullet.GetComponent<DamageOnTouch>().DamageCaused = (int)((Character.Data.AttackDamge) * (1 + Character.IncreaseAttackDamgePercent));
                                bullet.GetComponent<BulletController>().Fire(Character.Data.Direction, Character.Data.KindofEnemy, transform, _aimPosition, false, GetComponent<AiEnemyController>()._target);
                            }

                            // The bonus is spent by this one bullet and reset to 0.
                            Character.IncreaseAttackDamgePercent = 0;
                            
                        } catch (System.Exception ex)
                        {
                            
                        }finally
                        {
                            _isFire = false;
                        }
                    }
                }

            }

        }

    }

    
    /// <summary>
    /// Ignored while an attack runs, also after its effect has set Idle. The aim point leads the
    /// target by (1 + AttackTime) * speed. For example, x 10, AttackTime 0.5 and speed 2 aim at 7.
    /// </summary>
    public override void Attack(float x = 0, float y = 0, float speed = 0)
    {
        if (Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Attack || _isRun)
        {
            return;
        }
        // Both branches share the aim and flag setup; they differ only in the clip, the sound and
        // the skill activation.
        _isJump = IsAvaiableJumpAttack;

        if (!IsAvaiableJumpAttack)
        {
            _aimPosition = new Vector3(x - (1 + AttackTime) * speed, y, 0);
            _isFire = true;
            _isCreatAttackEffect = true;
            _isRun = true;
            int animationCount = _animation.AnimationName.Length;

            Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Attack);
            _animation.Attack();
            PlayAbilityStartSfx();
            for (int i = 0; i < animationCount; i++)
            {

                if (_animation.AttackName.Equals(_animation.AnimationName[i]))
                {

                    // If no clip name matches, _countdownTime keeps the value from the previous
                    // attack.
                    _countdownTime = _animation.AnimationDuration[i];
                    break;
                }
            }
        }
        else
        {
            _aimPosition = new Vector3(x - (1 + AttackTime) * speed, y, 0);
            _isFire = true;
            _isCreatAttackEffect = true;
            _isRun = true;
            int animationCount = _animation.AnimationName.Length;

            Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Attack);
            _animation.PlayAnimationWithName("Skill");
            PlayAbilityStartSfx(audioJumpAttack);

            // The timer length is the Skill clip's.
            for (int i = 0; i < animationCount; i++)
            {

                if ("Skill".Equals(_animation.AnimationName[i]))
                {

                    _countdownTime = _animation.AnimationDuration[i];
                    break;
                }
            }

            // Skill activation happens right away, at the start of the timer, not when it ends.
            Character.EnemySkillController.ActiveSkill(Character.Data.KindofEnemy);
        }
    }

    /// <summary>
    /// Plays the given clip after delayPlayAudioJumpAttack seconds, at the unit's position when the
    /// delay ends; a null clip plays nothing, and errors during playback are dropped.
    /// </summary>
    protected void PlayAbilityStartSfx(AudioClip audio)
    {
        if (audio != null)
        {
            Timing.CallDelayed(delayPlayAudioJumpAttack,  () => {

                try
                {
                    if (this.gameObject != null)
                    {
                        Singleton<SoundManager>.Instance.PlaySound(audio, transform.position);
                    }
                }
                catch (System.Exception ex)
                {

                    
                }
            });
        }
    }
}
