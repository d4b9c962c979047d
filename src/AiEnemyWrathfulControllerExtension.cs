/*
 * Drives one spell-casting unit each frame, using the same distance bands as the jumping unit's
 * controller but a spell flag instead of a jump. The target comes from GetTarget, with the side's
 * tower as the fallback when that returns null or throws. Inside AttackRange the unit attacks
 * normally, between AttackRange and AttackRange times CoefficientDistanceAttack it casts once, and
 * farther out it walks. Each Attack call is preceded by a write of IsAvaiableSpellAttack on
 * AttackControllerCharacterExtendWarthful.
 */
using UnityEngine;
using System;

public class AiEnemyWrathfulControllerExtension : AiEnemyController
{
    [Header("Setting")]
    public float CoefficientDistanceAttack;
    /// <summary>
    /// Cleared the first time the spell band is used and never reset here, so the spell is cast at
    /// most once per instance.
    /// </summary>
    private bool IsCanActiveKill = true;
    protected override void Start()
    {
        base.Start();
    }

    protected override void MyUdate()
    {
        // Paused, dead or frozen units do nothing this frame.
        if (StaticDatagame.IsPause)
        {
            return;
        }

        if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Dead)
        {
            return;
        }

        if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Frozen)
        {
            return;
        }
        // Exceptions from target lookup are swallowed, and the finally block falls back to the
        // tower when no target was set.
        try
        {
            _target = GetTarget(_attackControllerCharacter.Character.Data.TargetLand, _attackControllerCharacter.Character.Data.KindofEnemy);
            if (_target == null)
            {
                _target = Gamemanager.Instance.GetTowerTranform(_attackControllerCharacter.Character.Data.KindofEnemy);
            }

        }
        catch (Exception ex)
        {

        }
        finally
        {
            if (_target == null)
            {
                _target = Gamemanager.Instance.GetTowerTranform(_attackControllerCharacter.Character.Data.KindofEnemy);
            }
        }
        if (_target == null)
        {
            return;
        }

        // Example: AttackRange 3 and CoefficientDistanceAttack 2 give a normal attack under 3, the
        // spell from 3 to under 6, and walking from 6 on.
        if (Distance(_target.localPosition, _tranform.localPosition) < _attackControllerCharacter.Character.Data.AttackRange* CoefficientDistanceAttack)
        {
            if (Distance(_target.localPosition, _tranform.localPosition) < _attackControllerCharacter.Character.Data.AttackRange)
            {
                if (IsAvaiableAttack())
                {
                    // Cleared before the normal attack and set before the spell one, so the flag
                    // marks which kind of Attack call follows.
                    GetComponent<AttackControllerCharacterExtendWarthful>().IsAvaiableSpellAttack = false;
                    // Enemy-side units pass the moving target's speed negated, Player-side units
                    // pass it unchanged, and a target that is not Moving gives 0.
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
                    // When the attack is not ready the unit goes Idle, unless it is already Idle
                    // or in Attack.
                    if (_attackControllerCharacter.Character.Data.State.CurrentState != EnemyStates.CharacterConditions.Idle && _attackControllerCharacter.Character.Data.State.CurrentState != EnemyStates.CharacterConditions.Attack)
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
                        IsCanActiveKill = false;
                        
                        // Set just before Attack so the flag is true for the spell call.
                        GetComponent<AttackControllerCharacterExtendWarthful>().IsAvaiableSpellAttack = true;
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
                    // Not ready in the spell band, the unit walks; from Idle it restarts the move
                    // animation and switches to Moving, and in any other state it is left as is.
                    if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Moving)
                    {
                        Move();
                    }
                    else
                    {
                        if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Idle)
                        {

                            PlayMove();
                            Move();
                            _attackControllerCharacter.Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Moving);
                        }
                    }
                }

            }
        }
        else
        {
            // Beyond the spell band the unit only walks, with the same restart from Idle to
            // Moving.
            if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Moving)
            {
                Move();
            }
            else
            {
                if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Idle)
                {

                    PlayMove();
                    Move();
                    _attackControllerCharacter.Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Moving);
                }
            }
        }
    }
}
