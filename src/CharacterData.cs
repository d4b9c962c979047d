using System;
using System.Collections.Generic;

/// <summary>
/// A unit's data in battle: which card and level it is, its side and facing, its stats and its
/// state. Gamemanager fills it when the unit is spawned.
/// </summary>
[Serializable]
public class CharacterData
{
    public enum KindOfEnemy
    {
        Player,
        Enemy
    }

    /// <summary>
    /// Left moves toward +x (the Player side's way), Right toward -x.
    /// </summary>
    public enum MovingDirection
    {
        Left,
        Right
    }

    public int IdEnemy;
    public int EnemyLevel;
    public KindOfEnemy KindofEnemy;
    public MovingDirection Direction;
    public float AttackDamge;
    public int Health;
    public float CurrentHealth;
    public float Speed;
    public float AttackRange;
    public float CountDowntime; // seconds between two attacks
    public List<string> TargetLand; // lanes it attacks: StaticDatagame.GroundName, FlyName
    public string CharacterLand; // lane it stands in
    public string CharacterType;
    public bool IsAttackInRange; // an area attacker hits every foe its attack touches
    public StateMachine State = new StateMachine();

    /// <summary>
    /// Keeps the current state and the one before it, so a pause such as Frozen can hand back the
    /// state it interrupted.
    /// </summary>
    public class StateMachine
    {
        private EnemyStates.CharacterConditions _previousState;

        public EnemyStates.CharacterConditions CurrentState { get; private set; }

        public void ChangeState(EnemyStates.CharacterConditions newState)
        {
            _previousState = CurrentState;
            CurrentState = newState;
        }

        public void RestorePreviousState()
        {
            CurrentState = _previousState;
        }
    }
}
