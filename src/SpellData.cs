/// <summary>
/// One level of a spell card. What each property means depends on the spell: area, duration,
/// then heal or boost amount.
/// </summary>
public class SpellData
{
    public float Property1;
    public float Property2;
    public float Property3;

    public SpellData(string[] row)
    {
        Property1 = CSVReaderGameData.GetFloat(row[2]);
        Property2 = CSVReaderGameData.GetFloat(row[3]);
        Property3 = CSVReaderGameData.GetFloat(row[4]);
    }
}
