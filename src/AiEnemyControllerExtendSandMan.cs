/*
 * Runs a unit that ignores other units and walks toward the opposing tower, then plays its death
 * animation and destroys itself once it gets close. Start takes the unit out of its side's battle
 * id list and position list. MyUdate measures from a point offset by DistanceWillDeadAfterTower
 * and does nothing more once isWaitDead is set.
 */
using MEC;
using System;
using UnityEngine;

public class AiEnemyControllerExtendSandMan : AiEnemyController
{
    /// <summary>
    /// Offset from the unit's position used for the tower check: subtracted for Player units and
    /// added for Enemy units.
    /// </summary>
    public Vector3 DistanceWillDeadAfterTower = new Vector3(5, 0, 0);
    /// <summary>
    /// Set when the death sequence starts and never cleared, so MyUdate stops while the delayed
    /// Destroy is pending.
    /// </summary>
    private bool isWaitDead;
    private Vector3 rangeCheckPosition;
    protected override void Start()
    {
        base.Start();
        switch (GetComponent<Character>().Data.KindofEnemy)
        {
            case CharacterData.KindOfEnemy.Player:
                Gamemanager.Instance.IdBattlePlayer.Remove(GetComponent<Character>().Data.IdEnemy);
                Gamemanager.Instance.PlayerDataPosition[StaticDatagame.GroundName].Remove(transform);
                break;
            case CharacterData.KindOfEnemy.Enemy:
                Gamemanager.Instance.IdBattleEnemy.Remove(GetComponent<Character>().Data.IdEnemy);
                Gamemanager.Instance.EnemyDataPosition[StaticDatagame.GroundName].Remove(transform);
                break;

        }
        
    }
    protected override void MyUdate()
    {
        if (StaticDatagame.IsPause || isWaitDead)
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
            _target = Gamemanager.Instance.GetTowerTranform(_attackControllerCharacter.Character.Data.KindofEnemy);

        }
        catch (Exception ex)
        {

        }
        if (_target == null)
        {
            return;
        }


        // Only Player and Enemy set rangeCheckPosition; any other kind keeps the previous value,
        // which is zero at first.
        switch (_attackControllerCharacter.Character.Data.KindofEnemy)
        {
            case CharacterData.KindOfEnemy.Player:
                rangeCheckPosition = _tranform.localPosition - DistanceWillDeadAfterTower;
                break;
            case CharacterData.KindOfEnemy.Enemy:
                rangeCheckPosition = _tranform.localPosition + DistanceWillDeadAfterTower;
                break;

        }


        // Example: an Enemy unit at x 10 with offset (5, 0, 0) is measured from x 15 against
        // AttackRange.
        if (Distance(_target.localPosition, rangeCheckPosition) < _attackControllerCharacter.Character.Data.AttackRange)
        {
            isWaitDead = true;
            GetComponent<AnimationController>().PlayAnimationWithName("Dead");
            // The object is destroyed 0.15 s before the Dead clip's duration ends.
            Timing.CallDelayed(Gamemanager.Instance.GetDurationAnimation("Dead", GetComponent<AnimationController>())-0.15f,delegate
            {
                Destroy(gameObject);
            });
                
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
    /// Asks MEC to stop coroutines tied to this GameObject when it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        Timing.KillCoroutines(gameObject);
    }
}
