/*
 * Runs the per-frame AI for a unit that can dash while invisible, paired with
 * AttackControllerCharacterExtendInvisiable on the same object. It takes a target or falls back to
 * the tower, then uses an outer band of AttackRange times CoefficientDistanceAttack. In that band,
 * the first available attack sets IsAvaiableInvisible true, so that Attack starts the invisible
 * dash instead of a normal shot. Inside plain AttackRange the flag is cleared and normal attacks
 * fire. The attack controller sets isStopAi for the length of the dash and clears it in
 * StopInvisible, which pauses this update in between.
 */
using UnityEngine;

public class AiEnemyControllerExtendInvisiable : AiEnemyController
{
    [HeaderAttribute("Setting")]
    public float CoefficientDistanceAttack;

	/// <summary>
	/// Checked before the pause test, so a dashing unit skips the whole update.
	/// </summary>
	public bool isStopAi = false;

    /// <summary>
    /// Starts true and is cleared by the first dash; nothing in this class sets it back.
    /// </summary>
    private bool IsCanActiveKill=true;
    protected override void Start()
    {
        base.Start();
    }
    protected override void MyUdate()
    {
        if (isStopAi)
        {
            return;
        }
        if (StaticDatagame.IsPause)
        {
            return;
        }
        if(_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Dead)
        {
            return;
        }
        if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Frozen)
        {
            return;
        }
        try
        {

            // A null result or an exception from GetTarget both end in the tower target, through
            // the fallback here or in finally.
            _target = GetTarget(_attackControllerCharacter.Character.Data.TargetLand, _attackControllerCharacter.Character.Data.KindofEnemy);

            if (_target == null)
            {
                _target = Singleton<Gamemanager>.Instance.GetTowerTranform(_attackControllerCharacter.Character.Data.KindofEnemy);
            }
        }
        catch (System.Exception)
        {
        }
        finally
        {
            if (_target == null)
            {
                _target = Singleton<Gamemanager>.Instance.GetTowerTranform(_attackControllerCharacter.Character.Data.KindofEnemy);
            }
        }
        if (_target == null)
        {
            return;
        }
        // Unlike the barrel AI, the band does not shrink after the one-shot, since the coefficient
        // is applied regardless of IsCanActiveKill.
        if (Distance(_target.localPosition, _tranform.localPosition) < _attackControllerCharacter.Character.Data.AttackRange * CoefficientDistanceAttack)
        {
            if (Distance(_target.localPosition, _tranform.localPosition) < _attackControllerCharacter.Character.Data.AttackRange)
            {
                if (IsAvaiableAttack())
                {
                    // Inside range the dash flag is cleared, so Attack takes its normal-shot
                    // branch.
                    GetComponent<AttackControllerCharacterExtendInvisiable>().IsAvaiableInvisible = false;
                    if (_attackControllerCharacter.Character.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
                    {
                        if (_target.GetComponent<Character>().Data.State.CurrentState == EnemyStates.CharacterConditions.Moving)
                        {
                            Attack(_target.localPosition.x, _target.localPosition.y, -_target.GetComponent<Character>().Data.Speed);
                        }
                        else
                        {
                            Attack(_target.localPosition.x, _target.localPosition.y, 0);
                        }
                    }
                    else
                    {
                        if (_target.GetComponent<Character>().Data.State.CurrentState == EnemyStates.CharacterConditions.Moving)
                        {
                            Attack(_target.localPosition.x, _target.localPosition.y, _target.GetComponent<Character>().Data.Speed);
                        }
                        else
                        {
                            Attack(_target.localPosition.x, _target.localPosition.y, 0);
                        }
                    }
                }
                else
                {
                    // A unit waiting for its attack inside range is switched to Idle unless it is
                    // already Idle or attacking.
                    if (_attackControllerCharacter.Character.Data.State.CurrentState != EnemyStates.CharacterConditions.Idle
                        && _attackControllerCharacter.Character.Data.State.CurrentState != EnemyStates.CharacterConditions.Attack)
                    {
                        Idle();
                        _attackControllerCharacter.Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);
                    }

                }
            }
            else
            {
                if (IsAvaiableAttack())
                {
                    if (IsCanActiveKill)
                    {
                        // Cleared before Attack so the dash can be triggered only once.
                        IsCanActiveKill = false;
                        // Set just before Attack so that this call takes the Invisiable branch in
                        // the attack controller.
                        GetComponent<AttackControllerCharacterExtendInvisiable>().IsAvaiableInvisible = true;
                        if (_attackControllerCharacter.Character.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
                        {
                            if (_target.GetComponent<Character>().Data.State.CurrentState == EnemyStates.CharacterConditions.Moving)
                            {
                                Attack(_target.localPosition.x, _target.localPosition.y, -_target.GetComponent<Character>().Data.Speed);
                            }
                            else
                            {
                                Attack(_target.localPosition.x, _target.localPosition.y, 0);
                            }
                        }
                        else
                        {
                            if (_target.GetComponent<Character>().Data.State.CurrentState == EnemyStates.CharacterConditions.Moving)
                            {
                                Attack(_target.localPosition.x, _target.localPosition.y, _target.GetComponent<Character>().Data.Speed);
                            }
                            else
                            {
                                Attack(_target.localPosition.x, _target.localPosition.y, 0);
                            }
                        }
                    }
                }
                else
                {
                    // In the band, an unready attack keeps the unit walking toward the target,
                    // whereas inside AttackRange it idles.
                    if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Moving)
                    {
                        Move();
                    }
                    else
                    if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Idle)
                    {
                        PlayMove();
                        Move();
                        _attackControllerCharacter.Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Moving);
                    }
                }
            }
        }
        else
        {
            // Outside the band, a Moving unit keeps moving and an Idle one starts walking; other
            // states are left alone.
            if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Moving)
            {
                Move();
            }
            else
            if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Idle)
            {
                PlayMove();
                Move();
                _attackControllerCharacter.Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Moving);
            }
        }
    }
}
