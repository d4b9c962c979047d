/*
 * Implements attacks for a unit that can turn invisible and dash forward. Attack either runs a
 * normal attack or, when IsAvaiableInvisible is set, calls Invisiable, plays the Teleport clip
 * with audioInvisible and fires the skill. Invisiable turns off the collider, hides the health
 * bar, takes the unit off its side's position list, fixes a capped stop point, stops the AI and
 * moves the unit every frame. StopInvisible reverses those steps and restores the speed.
 * MyAttackControllerUpdate times the attack clip, shows the effect at half the clip and spawns the
 * bullet once AttackTime has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MEC;

public class AttackControllerCharacterExtendInvisiable : AttackControllerCharacter
{
    [HideInInspector]
    public bool IsAvaiableInvisible;
    public AudioClip audioInvisible;
    [Range(0, 5)]
    public float delayPlayAudioInvisible;
    public float TimeInvisible;
    public float DistanceMoveWhileInvisible;
    /// <summary>
    /// Offset from the opposing start point that caps how far the dash can go.
    /// </summary>
    public float DistanceStopCompareTower;
    public bool IsIncreaseSpeedMoveWhenInvisible;
    /// <summary>
    /// A percentage: 50 makes the dash speed 1.5 times the default speed.
    /// </summary>
    [Range(0, 100)]
    public float RateInCreaseSpeedWhenInvisible;
    
    private Vector3 NextPositon;
    private CoroutineHandle handle;

    /// <summary>
    /// Read once after base.Start; both the boost and the restore are based on it, so the restore
    /// overwrites any speed set elsewhere in the meantime.
    /// </summary>
    private float defaultMoveSpeed;
    protected override void Start()
    {
        base.Start();
        defaultMoveSpeed = Character.Data.Speed;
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

        if (_isRun)
        {
            // Clamps so that the effect and the shot fall inside the clip: with a 1.2 s clip and
            // AttackTime 2, the shot fires at 1.2 s.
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
                // At the end of the clip, the half-time effect is re-armed, the unit goes Idle,
                // and Reset runs unless IsAttackInRange is set.
                IsActiveWhenAttack = true;
                _isRun = false;
                _time = 0f;
                Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);
                if (!Character.Data.IsAttackInRange)
                {
                    Reset();
                }
                _animation.Idle();
            }

            // Shows AttackEffect once per attack at half the clip. The state is already set to
            // Idle here, which is why Attack also checks _isRun.
            if (_time >= _countdownTime / 2 && IsActiveWhenAttack && AttackEffect != null)
            {
                IsActiveWhenAttack = false;
                AttackEffect.SetActive(true);
                Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);
            }

            if (BulletPosition != null)
            {
                // Fires at most once per attack, because _isFire is cleared in finally even when
                // spawning throws.
                if (_time > AttackTime && _isFire)
                {
                    try
                    {
                        GameObject bullet;
                        // A unit facing right spawns its bullet turned 180° about y.
                        if (Character.Data.Direction == CharacterData.MovingDirection.Left)
                        {
							bullet =Instantiate(Bullet, BulletPosition.position, Quaternion.identity);
                        }
                        else
                        {
							bullet =Instantiate(Bullet, BulletPosition.position, Quaternion.Euler(0, 180, 0));
                        }
						// "Arrow"-tagged bullets use MutaneOnTouch and pass true to Fire; others
						// use DamageOnTouch and pass false. Damage is AttackDamge × (1 +
						// IncreaseAttackDamgePercent), truncated to int: 40 with 0.25 gives 50.
						if (bullet.tag == "Arrow")
						{
							bullet.GetComponent<MutaneOnTouch>().Character = GetComponent<Character>();
							bullet.GetComponent<MutaneOnTouch>().DamageCaused = (int)(Character.Data.AttackDamge*(1+Character.IncreaseAttackDamgePercent));
							bullet.GetComponent<BulletController>().Fire(Character.Data.Direction, Character.Data.KindofEnemy, transform, _aimPosition, true, GetComponent<AiEnemyController>()._target);
						}
						else
						{
							bullet.GetComponent<DamageOnTouch>().Character = GetComponent<Character>();
							bullet.GetComponent<DamageOnTouch>().DamageCaused = (int)(Character.Data.AttackDamge*(1+Character.IncreaseAttackDamgePercent));
							bullet.GetComponent<BulletController>().Fire(Character.Data.Direction, Character.Data.KindofEnemy, transform, _aimPosition, false, GetComponent<AiEnemyController>()._target);
						}
						// The damage bonus applies to one shot only.
						Character.IncreaseAttackDamgePercent = 0;
                    }
                    catch (System.Exception)
                    {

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
        // Ignored while an attack runs, also once the effect at half the clip has set Idle.
        if (Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Attack || _isRun)
        {
            return;
        }
        if (!IsAvaiableInvisible)
        {
            // The aim leads the target: x 10, AttackTime 0.5 and speed 2 give 7.
            _aimPosition = new Vector3(x - (1 + AttackTime) * speed, y, 0);
            _isFire = true;
            _isCreatAttackEffect = true;
            _isRun = true;
            int n = _animation.AnimationName.Length;
            Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Attack);
            _animation.Attack();
            PlayAbilityStartSfx();

            for (int i = 0; i < n; i++)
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
            // Called first so the AI is stopped and the unit is off the position list before the
            // attack state is set.
            Invisiable();
            _aimPosition = new Vector3(x - (1 + AttackTime) * speed, y, 0);
            _isFire = true;
            _isCreatAttackEffect = true;
            _isRun = true;
            int n = _animation.AnimationName.Length;
            Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Attack);
            _animation.PlayAnimationWithName("Teleport", true);
            PlayAbilityStartSfx(audioInvisible);

            // The countdown uses the attack clip's duration even though the Teleport clip is what
            // plays.
            for (int i = 0; i < n; i++)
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

    protected void PlayAbilityStartSfx(AudioClip audio)
    {
        // Plays after delayPlayAudioInvisible seconds; the delayed call checks gameObject and
        // swallows any exception in case the unit has gone by then.
        if (audio != null)
            Timing.CallDelayed(delayPlayAudioInvisible, () =>
            {
				try
				{
					if(gameObject!=null)
					{
						Singleton<SoundManager>.Instance.PlaySound(audio, transform.position, false);
					}
				}
				catch(System.Exception)
				{
				}
            });
    }
    /// <summary>
    /// The collider is disabled and the unit is removed from its side's list while the dash lasts;
    /// StopInvisible puts both back.
    /// </summary>
    private void Invisiable()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<HealthBar>().HideHeathBar();
        if (Character.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            Singleton<Gamemanager>.Instance.EnemyDataPosition[StaticDatagame.GroundName].Remove(transform);
            // Enemies dash toward lower x, capped DistanceStopCompareTower past
            // StartPointPlayer.x: from x 30, a distance of 20 gives 10, and with start 5 and
            // offset 8 that becomes 13.
            NextPositon = new Vector3(transform.position.x - DistanceMoveWhileInvisible, transform.position.y, transform.position.z);
            float x = Singleton<Gamemanager>.Instance.StartPointPlayer.x + DistanceStopCompareTower;
            if (NextPositon.x < x)
            {
                NextPositon = new Vector3(x, NextPositon.y, NextPositon.z);
            }
        }
        else
        {
            Singleton<Gamemanager>.Instance.PlayerDataPosition[StaticDatagame.GroundName].Remove(transform);
            // This mirrors the enemy case: the other side dashes toward higher x, capped
            // DistanceStopCompareTower short of StartPointEnemy.x.
            NextPositon = new Vector3(transform.position.x + DistanceMoveWhileInvisible, transform.position.y, transform.position.z);
            float x = Singleton<Gamemanager>.Instance.StartPointEnemy.x - DistanceStopCompareTower;
            if (NextPositon.x > x)
            {
                NextPositon = new Vector3(x, NextPositon.y, NextPositon.z);
            }
        }
        // Aims the stopped AI at the tower, so once the AI resumes it starts from the tower
        // target.
        GetComponent<AiEnemyController>()._target = Singleton<Gamemanager>.Instance.GetTowerTranform(Character.Data.KindofEnemy);
        GetComponent<AiEnemyControllerExtendInvisiable>().isStopAi = true;
        if (IsIncreaseSpeedMoveWhenInvisible)
        {
            Character.Data.Speed = defaultMoveSpeed * (1 + (RateInCreaseSpeedWhenInvisible / 100));
        }

        // Runs each frame for up to TimeInvisible seconds, bound to this transform. Each frame it
        // moves the unit and ends the dash early once the stop point's x is reached; else the dash
        // ends when the time is up.
        handle = Timing.CallContinuously(transform, TimeInvisible, (Transform transform) => {
            this.GetComponent<MovingControllerCharacter>().Move();
            _animation.PlayAnimationWithName("Teleport", true);
            if (Character.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
            {
                if(transform.position.x <= NextPositon.x)
                {
                    StopInvisible();
                }
            }
            else
            {
                if (transform.position.x >= NextPositon.x)
                {
                    StopInvisible();
                }
            }
        });
        // Ends the dash after TimeInvisible seconds if it is still running; the isStopAi check
        // keeps StopInvisible from running twice after an early stop.
        Timing.CallDelayed(TimeInvisible, () => { if (GetComponent<AiEnemyControllerExtendInvisiable>().isStopAi) StopInvisible(); }, gameObject);
    }
    private void StopInvisible()
    {
        // Kills the per-frame mover so it cannot call StopInvisible again after this.
        Timing.KillCoroutines(handle);
        if (Character.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            // The unit is added back to the list it was removed from in Invisiable.
            Singleton<Gamemanager>.Instance.EnemyDataPosition[StaticDatagame.GroundName].Add(transform);
        }
        else
        {
            Singleton<Gamemanager>.Instance.PlayerDataPosition[StaticDatagame.GroundName].Add(transform);
        }
        if (IsIncreaseSpeedMoveWhenInvisible)
        {
            Character.Data.Speed = defaultMoveSpeed;
        }

        // Cleared so the next Attack takes the normal branch.
        IsAvaiableInvisible = false;
        GetComponent<AiEnemyControllerExtendInvisiable>().TimeAttack = 0;
        GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<HealthBar>().HideHeathBar();
        GetComponent<AiEnemyControllerExtendInvisiable>().isStopAi = false;
    }
}
