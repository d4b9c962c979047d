/// <summary>
/// The states a unit's State machine moves through, and the status effects Gamemanager tracks on
/// a unit. A new unit stands Idle until its AI walks it on.
/// </summary>
public class EnemyStates
{
    public enum CharacterConditions
    {
        Idle,
        Moving,
        Attack,
        Frozen,
        Dead,
        Wrathful,
        Normal
    }

    public enum CharacterStatus
    {
        FROZEN,
        POISON,
        OVERRANGE,
        ANTIDAMAGE,
        POWERFUL,
        TIMEGATE,
        TRANSFORMSHAPE
    }
}
