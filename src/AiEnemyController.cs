/*
 * Drives one AI unit on each tick. It skips units that are paused, dead or frozen, then picks a
 * target. If the target is within attack range on the x axis, the unit attacks; otherwise it walks
 * on. Targets come from the overridden GetTarget, and the side's tower from Gamemanager is the
 * fallback when no foe is found or the search throws. Attacks pass through the base Attack into
 * AttackControllerCharacter, gated by the base IsAvaiableAttack cooldown. Units with a
 * SuicideIdentifier also drive their SuicideAnimationController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MEC;
using UnityEngine;

public class AiEnemyController : EnemyBaseController
{

    protected override void Start()
    {
        base.Start();

        // MyUdate is passed to UltiGenerics._EmulateUpdate and run as a MEC coroutine tied to this
        // game object. base.Start must run first because it caches the controllers and the
        // _tranform that MyUdate reads.
        Timing.RunCoroutine(UltiGenerics._EmulateUpdate(MyUdate, this).CancelWith(gameObject));    
    }
    protected virtual void MyUdate()
    {
        if (StaticDatagame.IsPause) return;
        if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Dead) return;
        if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Frozen) return;
        try
        {
            // GetTarget throws when no foe qualifies (Last on an empty list) or when a lookup
            // fails, which is why the search sits in a try block.
            _target = GetTarget(_attackControllerCharacter.Character.Data.TargetLand, _attackControllerCharacter.Character.Data.KindofEnemy);
            #region Check null
            if (_target == null) _target = Gamemanager.Instance.GetTowerTranform(_attackControllerCharacter.Character.Data.KindofEnemy);
        }
        catch (Exception e) // Ko tim dc dich do ko co tower thi no finally
        {
            _target = Gamemanager.Instance.GetTowerTranform(_attackControllerCharacter.Character.Data.KindofEnemy);
        }
        finally
        {
            // finally runs after both the normal path and the exception path, so the tower
            // fallback is applied once more; if that is also null, the tick ends below.
            if (_target == null) _target = Gamemanager.Instance.GetTowerTranform(_attackControllerCharacter.Character.Data.KindofEnemy);
        }
        #endregion
        if (_target == null) return;
        // Range is tested on x alone through Distance, not the straight-line Value, so a foe far
        // off vertically still counts as in range.
        if (Distance(_target.localPosition, _tranform.localPosition) < _attackControllerCharacter.Character.Data.AttackRange)
        {
            // IsAvaiableAttack is only reached while a target is in range, so its cooldown timer
            // advances only on in-range ticks.
            if (IsAvaiableAttack()) //Check xem thời gian delayAttack có đủ chưa
            {
                #region Suicide
                // A suicide unit stops and plays its own attack, then still falls through to the
                // normal Attack call below.
                if (gameObject.GetComponent<SuicideIdentifier>())//Check xem có phải quái tự sát hay không
                {
                    GetComponent<SuicideAnimationController>().IsStopMoving = true;
                    GetComponent<SuicideAnimationController>().Attack();
                }
                #endregion
                #region Badboon
                // The third argument leads a moving target, since AttackControllerCharacter aims
                // at x - (1 + AttackTime) * speed. For an Enemy attacker with target speed 2 and
                // AttackTime 0.5, speed is -2 and the aim is x + 3; a Player attacker aims at x -
                // 3. A target that is not Moving gets 0.
                if (_attackControllerCharacter.Character.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
                {
                    if(_target.GetComponent<Character>().Data.State.CurrentState == EnemyStates.CharacterConditions.Moving) Attack(_target.localPosition.x, _target.localPosition.y, -_target.GetComponent<Character>().Data.Speed);
                    else Attack(_target.localPosition.x, _target.localPosition.y, 0);
                }
                else
                {
                    if (_target.GetComponent<Character>().Data.State.CurrentState == EnemyStates.CharacterConditions.Moving) Attack(_target.localPosition.x, _target.localPosition.y, _target.GetComponent<Character>().Data.Speed);
                    else Attack(_target.localPosition.x, _target.localPosition.y, 0);
                }
                #endregion
            }
            else
                {
                #region Suicide
                // While on cooldown, a suicide unit that has already stopped keeps replaying its
                // attack. Any other unit drops to Idle unless it is already Idle or in Attack.
                if (gameObject.GetComponent<SuicideIdentifier>() && GetComponent<SuicideAnimationController>().IsStopMoving) //tiếp tục đánh hiện tại quái đang không đánh mà kề mình
                {
                    GetComponent<SuicideAnimationController>().Attack();
                }
                else
                {
                    #region Idle
                    if (_attackControllerCharacter.Character.Data.State.CurrentState != EnemyStates.CharacterConditions.Idle && _attackControllerCharacter.Character.Data.State.CurrentState != EnemyStates.CharacterConditions.Attack)
                    {
                        Idle();
                        _attackControllerCharacter.Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);
                    }
                    #endregion
                }
                #endregion
            }
        }
        else //Chạy đi
        {
            #region Suicide
            if (gameObject.GetComponent<SuicideIdentifier>() && GetComponent<SuicideAnimationController>().IsStopMoving) //tiếp tục đánh hiện tại quái đang không đánh mà kề mình
            {
                GetComponent<SuicideAnimationController>().Attack();

            }else
            #endregion
            if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Moving)
            {
                // Only Moving and Idle units move; in any other state, such as Attack, the unit
                // holds still this tick.
                Move();
            }else if(_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Idle)//Fix bug stop saudu attack
            {
                // From Idle, the run animation starts once and the state becomes Moving, so later
                // ticks take the plain Move branch.
                PlayMove();
                Move();
                _attackControllerCharacter.Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Moving);

            }
        }
    }
    /// <summary>
    /// Collects foes ahead of this unit from the opposing side's position tables, one table per
    /// entry of target. A Player side unit takes foes with a larger world x; an Enemy side unit
    /// takes foes with a smaller x.
    /// </summary>
    protected override Transform GetTarget(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> Result = new List<Transform>();
        // With the OVERRANGE status, only foes carrying an OverRangerSkillController are eligible.
        if (Gamemanager.Instance.CheckStatus(EnemyStates.CharacterStatus.OVERRANGE, GetComponent<Character>())) // Kiểm tra xem quái có được phép đánh vượt chỉ tiêu hay không
        {
            if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
            {
                foreach (var targetPos in target) // lấy posittion trackPos
                {
                    foreach (Transform pos in Gamemanager.Instance.EnemyDataPosition[targetPos])
                    {
                        if (_tranform.position.x < pos.position.x && pos.GetComponent<OverRangerSkillController>())
                        {
                            Result.Add(pos);//Những kẻ địch nằm sau bản thân
                        }
                    }
                }
            }
            else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
            {
                foreach (var targetPos in target) // lấy posittion trackPos
                {
                    foreach (Transform pos in Gamemanager.Instance.PlayerDataPosition[targetPos])
                    {
                        if (_tranform.position.x > pos.position.x && pos.GetComponent<OverRangerSkillController>())
                        {
                            Result.Add(pos);//Những kẻ địch nằm sau bản thân
                        }
                    }
                }
            }
        }//Bình thường
        else
        {
            if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
            {
                foreach (var targetPos in target) // lấy posittion trackPos
                {
                    foreach (Transform pos in Gamemanager.Instance.EnemyDataPosition[targetPos])
                    {
                        if (_tranform.position.x < pos.position.x)
                        {
                            Result.Add(pos);//Những kẻ địch nằm sau bản thân
                        }
                    }
                }
            }
            else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
            {
                foreach (var targetPos in target) // lấy posittion trackPos
                {
                    foreach (Transform pos in Gamemanager.Instance.PlayerDataPosition[targetPos])
                    {
                        if (_tranform.position.x > pos.position.x)
                        {
                            Result.Add(pos);//Những kẻ địch nằm sau bản thân
                        }
                    }
                }
            }
        }
        // The side test uses world positions, but the ranking uses straight-line distance between
        // local positions. Sorting descending and taking Last gives the nearest foe: distances 5,
        // 2 and 8 sort to 8, 5, 2, and Last is 2.
        Result = Result.OrderByDescending(foe => Value(foe.localPosition, _tranform.localPosition)).ToList();
        // An empty list makes Last throw, which MyUdate catches to fall back to the tower.
        return Result.Last();

    }
}
