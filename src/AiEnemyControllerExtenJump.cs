/*
 * Drives one jumping unit each frame: it picks a target, measures the distance to it, and then
 * attacks normally, fires a single long-range jump attack, idles or walks. Targets come from
 * GetTarget, with the side's tower from Gamemanager as the fallback when that returns null or
 * throws. Inside AttackRange the unit attacks normally. Between AttackRange and AttackRange times
 * CoefficientDistanceAttack it fires the jump once, and beyond that it walks. Before each Attack
 * call it writes IsAvaiableJumpAttack on AttackControllerCharacterExtenJump, which copies the flag
 * when the attack starts, so that write must come first.
 */
using MEC;
using Spine.Unity.Modules;
using System;
using UnityEngine;

public class AiEnemyControllerExtenJump : AiEnemyController
{
    [Header("Setting")]
    public float CoefficientDistanceAttack;
    /// <summary>
    /// One-shot latch for the jump: it is cleared when the jump is launched and never set back in
    /// this class, so each instance jumps at most once.
    /// </summary>
    private bool IsCanActiveKill = true;
    protected override void Start()
    {
        base.Start();
    }
    protected override void MyUdate()
    {
        // Paused, dead or frozen units skip the whole frame, so no targeting, attack or movement
        // happens.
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
        // Any exception from GetTarget is swallowed, and the finally block then makes the tower
        // the target, so a failed lookup still leaves the unit heading for the tower.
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
        // Null here means even the tower lookup gave nothing, and the frame is skipped.
        if (_target == null)
        {
            return;
        }

        // Example: AttackRange 2 and CoefficientDistanceAttack 3 give a normal attack under 2, the
        // jump band from 2 to under 6, and walking from 6 on.
        if (Distance(_target.localPosition, _tranform.localPosition) < _attackControllerCharacter.Character.Data.AttackRange * CoefficientDistanceAttack)
        {
            if (Distance(_target.localPosition, _tranform.localPosition) < _attackControllerCharacter.Character.Data.AttackRange)
            {
                if (IsAvaiableAttack())
                {
                    // Clears the jump flag so the attack controller plays the plain attack clip
                    // for this swing.
                    GetComponent<AttackControllerCharacterExtenJump>().IsAvaiableJumpAttack=false;
                    // Enemy-side units pass the target's speed negated and Player-side units pass
                    // it as is; a target that is not Moving gives 0, so the aim point is not led.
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
                    // While the attack is not ready the unit goes Idle, but a unit already Idle or
                    // in Attack is left alone.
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
                        GetComponent<SkeletonGhost>().ghostingEnabled = true;
                        // Set before Attack so the attack controller copies it into its jump state
                        // and plays the Skill clip instead of the normal one.
                        GetComponent<AttackControllerCharacterExtenJump>().IsAvaiableJumpAttack = true;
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
                    // Not ready to attack in this band, the unit keeps walking; from Idle it first
                    // restarts the move animation and switches to Moving, and any other state
                    // leaves it where it is.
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
            // Ghosting switched on for the jump is turned off only here, once the target is past
            // the outer band.
            if (GetComponent<SkeletonGhost>().ghostingEnabled)
            {
                GetComponent<SkeletonGhost>().ghostingEnabled = false;
            }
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
