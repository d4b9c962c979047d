using System;

/// <summary>
/// A card the player owns: its level and the copies collected toward the next level.
/// </summary>
[Serializable]
public class EnemyUserData
{
    public int EnemyId;
    public int EnemyLevel;
    public int EnemyCard;
    public string Type;
    public string TypeHero;

    public EnemyUserData(int enemyId, int enemyLevel, int enemyCard, string type, string typeHero)
    {
        EnemyId = enemyId;
        EnemyLevel = enemyLevel;
        EnemyCard = enemyCard;
        Type = type;
        TypeHero = typeHero;
    }

    public void SetupData(int enemyLevel, int enemyCard)
    {
        EnemyLevel = enemyLevel;
        EnemyCard = enemyCard;
    }

    /// <summary>
    /// enemyCard is a change, not a total.
    /// </summary>
    public void SetupData(int enemyCard)
    {
        EnemyCard += enemyCard;
    }
}
