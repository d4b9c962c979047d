/*
 * Runs a miner unit that starts hidden underground and surfaces once a target comes near. Start
 * hides its renderer, collider, shadow and health bar, and removes it from its side's position
 * list, so the GetTarget scans over those lists do not find it. Each frame MyUdate picks a target
 * like the other AI controllers. Inside AttackRange times coefficet the unit surfaces once, which
 * restores visibility and list membership; it then attacks within AttackRange or walks toward the
 * target. IsInGround is shared with MovingControllerCharacterExtendMiner, whose Move uses it to
 * pick the underground speed, and with GetTarget, which picks a different candidate while
 * underground.
 */
using MEC;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AiEnemyControllerExtenMiner : AiEnemyController
{
    [HideInInspector]
    public bool IsInGround;
    public GameObject Shadow;
    public GameObject EffectMiner;
    public GameObject EffectMineGround;
    /// <summary>
    /// Multiplies AttackRange to set the distance at which the unit surfaces.
    /// </summary>
    public float coefficet;
    protected override void Start()
    {
        if (Shadow != null)
        {
            Shadow.SetActive(false);
        }
        if (EffectMiner != null)
        {
            EffectMiner.SetActive(true);
        }

        if (EffectMineGround != null)
        {
            EffectMineGround.SetActive(false);
        }
        // While underground the unit is not drawn and has no active BoxCollider2D; the surfacing
        // branch in MyUdate turns both back on.
        GetComponent<HealthBar>().HideHeathBar();
        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
        // Removal keys on StaticDatagame.GroundName, and the surfacing branch adds the transform
        // back under the same key, so the two must stay in step.
        if (transform.GetComponent<Character>().Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName].Remove(transform);
        }
        else
        {
            Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName].Remove(transform);
        }
        
        IsInGround = true;
        base.Start();
        
    }
    protected override void MyUdate()
    {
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


        // Example: AttackRange 1.5 and coefficet 4 make the unit surface when the target comes
        // within 6, and attack only within 1.5.
        if (Distance(_target.localPosition, _tranform.localPosition) < _attackControllerCharacter.Character.Data.AttackRange * coefficet)
        {
            // Surfacing happens once: IsInGround goes false here and nothing in this class sets it
            // true again.
            if (IsInGround)
            {
                IsInGround = false;
                if (EffectMiner != null)
                {
                    EffectMiner.SetActive(false);
                }
                if (EffectMineGround != null)
                {
                    EffectMineGround.SetActive(true);
                }
                GetComponent<MeshRenderer>().enabled = true;
                GetComponent<BoxCollider2D>().enabled = true;
                // Forces Moving and plays the second move clip on the movement controller, so the
                // branches below see a Moving unit.
                GetComponent<Character>().Data.State.ChangeState(EnemyStates.CharacterConditions.Moving);
                GetComponent<MovingControllerCharacter>().PlayMove2();
                if (transform.GetComponent<Character>().Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
                {
                    Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName].Add(transform);
                }
                else
                {
                    Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName].Add(transform);
                }
                // The shadow appears after the last entry of AnimationDuration minus half a
                // second; for a last duration of 1.2 that is 0.7 s after surfacing.
                Timing.CallDelayed(GetComponent<AnimationController>().AnimationDuration[GetComponent<AnimationController>().AnimationDuration.Length-1]-0.5f,delegate
                {
                    if (Shadow != null)
                    {
                        Shadow.SetActive(true);
                    }
                });
            }
            // Within AttackRange the unit attacks when ready, leading a moving target as the other
            // controllers do, and otherwise idles unless it is already Idle or in Attack.
            if (Distance(_target.localPosition, _tranform.localPosition) < _attackControllerCharacter.Character.Data.AttackRange)
            {
                if (IsAvaiableAttack())
                {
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
                    if (_attackControllerCharacter.Character.Data.State.CurrentState != EnemyStates.CharacterConditions.Idle && _attackControllerCharacter.Character.Data.State.CurrentState != EnemyStates.CharacterConditions.Attack)
                    {
                        Idle();
                        _attackControllerCharacter.Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);
                    }
                }

            }
            
            else
            {
                // Between AttackRange and the surfacing distance the unit walks, restarting the
                // move animation if it was Idle.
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
        else
        {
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
    /// <summary>
    /// Collects opponents from every land named in target whose world x lies ahead of this unit,
    /// meaning greater x for a Player unit and smaller x for an Enemy unit. It then sorts them by
    /// Value in descending order and picks one by its place in that order.
    /// </summary>
    protected override Transform GetTarget(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> candidates = new List<Transform>();
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (var item in target)
            {
                foreach (var trans in Gamemanager.Instance.EnemyDataPosition[item])
                {
                    if (_tranform.position.x < trans.position.x)
                    {
                        candidates.Add(trans);
                    }
                }
            }
        }
        else
        {
            if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
            {
                foreach (var item in target)
                {
                    foreach (var trans in Gamemanager.Instance.PlayerDataPosition[item])
                    {
                        if (_tranform.position.x > trans.position.x)
                        {
                            candidates.Add(trans);
                        }
                    }
                }
            }
        }


        // No candidate returns null, and MyUdate then falls back to the tower.
        if (candidates.Count == 0)
        {
            return null;
        }

        candidates = candidates.OrderByDescending(foe => Value(foe.localPosition, _tranform.localPosition)).ToList();

        // With Values 9, 5 and 2, an underground miner takes the 5 and a surfaced one takes the 2;
        // a single candidate is returned in either state.
        if (candidates.Count > 1)
        {
            if (IsInGround)
            {
                return candidates[1];
            }
            else
            {
                return candidates.LastOrDefault();
            }

        }

        return candidates.FirstOrDefault();
    }


}
