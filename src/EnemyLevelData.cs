/// <summary>
/// One row of DatalevelEnemy: a card at one level. Row index L of a card (level L + 1) holds its
/// stats, and its cardUpgrade and coinUpgrade are what the step from level L to L + 1 costs.
/// </summary>
public class EnemyLevelData
{
    public float cardUpgrade;
    public float coinUpgrade;
    public float damage;
    public float health;

    public EnemyLevelData(string[] row)
    {
        cardUpgrade = CSVReaderGameData.GetFloat(row[2]);
        coinUpgrade = CSVReaderGameData.GetFloat(row[3]);
        damage = CSVReaderGameData.GetFloat(row[4]);
        health = CSVReaderGameData.GetFloat(row[5]);
    }
}
