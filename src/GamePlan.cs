/// <summary>
/// One card of a level's enemy plan. The enemy plays the plan's cards in order, each TimeDelay
/// seconds after the one before once it has the energy. TimeScale is the level's game speed.
/// </summary>
public class GamePlan
{
    public int IdEnemy;
    public int LevelEnemy;
    public float TimeDelay;
    public float TimeScale;

    public GamePlan(string[] row)
    {
        IdEnemy = CSVReaderGameData.GetInt(row[1]);
        LevelEnemy = CSVReaderGameData.GetInt(row[2]);
        TimeDelay = CSVReaderGameData.GetFloat(row[3]);
        TimeScale = CSVReaderGameData.GetFloat(row[4]);
    }
}
