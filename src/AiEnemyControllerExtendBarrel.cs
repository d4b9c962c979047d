/*
 * Runs a barrel enemy's per-frame AI on top of AiEnemyController. Each frame it skips paused, dead
 * or frozen units, picks a target or falls back to its side's tower, then attacks, idles or walks
 * depending on distance. The band of AttackRange times RangeCanMove allows one early attack, which
 * sets IsAvaiableJumpAttack true on the sibling AttackControllerCharacterExtenJump. Attacks inside
 * plain AttackRange set that flag false. IsCanActiveKill is the one-shot flag shared by the band
 * check and that early attack, so the component needs AttackControllerCharacterExtenJump on the
 * same object.
 */
using System.Collections.Generic;
using UnityEngine;

public class AiEnemyControllerExtendBarrel : AiEnemyController
{
    [HeaderAttribute("Setting")]
    public float RangeCanMove;
    public List<int> ListEnemyInBarrel;
    /// <summary>
    /// Starts true and is cleared by the early attack; nothing in this class sets it back, so the
    /// widened band exists once per instance.
    /// </summary>
    private bool IsCanActiveKill=true;
    protected override void Start()
    {
        base.Start();
    }
    protected override void MyUdate()
    {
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
            // GetTarget may return null or throw; in both cases the tower returned by
            // GetTowerTranform for this unit's KindofEnemy becomes the target.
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
            // Repeats the tower fallback because an exception in the try block skips the first
            // fallback.
            if (_target == null)
            {
                _target = Singleton<Gamemanager>.Instance.GetTowerTranform(_attackControllerCharacter.Character.Data.KindofEnemy);
            }
        }
        // If even the tower lookup yields null, the unit does nothing this frame.
        if (_target == null)
        {
            return;
        }
        // The roll band reaches RangeCanMove ranges out while the one-time roll is unused; after
        // it, the barrel walks up as from out of range.
        if (Distance(_target.localPosition, _tranform.localPosition) < _attackControllerCharacter.Character.Data.AttackRange * (IsCanActiveKill ? RangeCanMove : 1)) 
        {
            if (Distance(_target.localPosition, _tranform.localPosition) < _attackControllerCharacter.Character.Data.AttackRange)
            {
                if (IsAvaiableAttack())
                {
                    // An attack inside normal range is a plain one, so the jump flag is cleared
                    // before Attack reads it.
                    GetComponent<AttackControllerCharacterExtenJump>().IsAvaiableJumpAttack = false;
                    // The target's speed goes to Attack as the lead value only while the target is
                    // Moving: negated for Enemy units, unchanged for the other side, and 0 for a
                    // standing target.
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
                    // While the attack is not ready, a unit that is neither Idle nor mid-Attack is
                    // switched to Idle so it stops walking and waits in place.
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
                // Between AttackRange and the band, only an available attack with IsCanActiveKill
                // still true fires, as the jump attack.
                if (IsAvaiableAttack())
                {
                    if (IsCanActiveKill)
                    {
                        // Cleared before Attack, so on the next frame the band shrinks to
                        // AttackRange and a unit still out of range falls through to the walking
                        // branch.
                        IsCanActiveKill = false;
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
                    if (_attackControllerCharacter.Character.Data.State.CurrentState != EnemyStates.CharacterConditions.Idle
                        && _attackControllerCharacter.Character.Data.State.CurrentState != EnemyStates.CharacterConditions.Attack)
                    {
                        Idle();
                        _attackControllerCharacter.Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);
                    }
                }
            }
        }
        else
        {
            // Out of range, a Moving unit keeps moving, and an Idle unit starts the walk
            // animation, moves and switches to Moving. Units in any other state, such as Attack,
            // are left as they are until that state ends.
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
