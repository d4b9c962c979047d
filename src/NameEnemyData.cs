/// <summary>
/// One row of NameEnemydata: the name shown for a card.
/// </summary>
public class NameEnemyData
{
    public string nameEnemy;

    public NameEnemyData(string[] row)
    {
        nameEnemy = row[1];
    }
}
