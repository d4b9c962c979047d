/*
 * Parses one row of the DataChest table. Gamemanager.LoadData reads that table with
 * CSVReaderGameData.ReadByKey and hands the result to ChestReward.ChestData. The constructor reads
 * columns 1 to 16 by fixed position and leaves column 0 unread, so the table's column order must
 * match the field order below.
 */
using System.Collections.Generic;

/// <summary>
/// One level band of the battle reward chests (levels 1-10 are band 1): the chance in percent
/// that each rarity drops from a wood, silver or gold chest, and the cards of each rarity.
/// </summary>
public class ChestData
{
    /// <summary>
    /// Columns 1-4, 5-8 and 9-12 hold the wood, silver and gold chests. Each group is in the order
    /// Common, Rare, Epic, Legendary, the same order as Gamemanager.KindCard.
    /// </summary>
    public float CommonWoodChestRatio;
    public float RareWoodChestRatio;
    public float EpicWoodChestRatio;
    public float LegendaryWoodChestRatio;
    public float CommonSilverChestRatio;
    public float RareSilverChestRatio;
    public float EpicSilverChestRatio;
    public float LegendarySilverChestRatio;
    public float CommonGoldChestRatio;
    public float RareGoldChestRatio;
    public float EpicGoldChestRatio;
    public float LegendaryGoldChestRatio;
    /// <summary>
    /// These lists come from columns 13-16, parsed with GetInts.
    /// </summary>
    public List<int> CommonCards;
    public List<int> RareCards;
    public List<int> EpicCards;
    public List<int> LegendaryCards;

    /// <summary>
    /// A row with fewer than 17 fields throws IndexOutOfRangeException at its first missing column.
    /// </summary>
    public ChestData(string[] row)
    {
        CommonWoodChestRatio = CSVReaderGameData.GetFloat(row[1]);
        RareWoodChestRatio = CSVReaderGameData.GetFloat(row[2]);
        EpicWoodChestRatio = CSVReaderGameData.GetFloat(row[3]);
        LegendaryWoodChestRatio = CSVReaderGameData.GetFloat(row[4]);
        CommonSilverChestRatio = CSVReaderGameData.GetFloat(row[5]);
        RareSilverChestRatio = CSVReaderGameData.GetFloat(row[6]);
        EpicSilverChestRatio = CSVReaderGameData.GetFloat(row[7]);
        LegendarySilverChestRatio = CSVReaderGameData.GetFloat(row[8]);
        CommonGoldChestRatio = CSVReaderGameData.GetFloat(row[9]);
        RareGoldChestRatio = CSVReaderGameData.GetFloat(row[10]);
        EpicGoldChestRatio = CSVReaderGameData.GetFloat(row[11]);
        LegendaryGoldChestRatio = CSVReaderGameData.GetFloat(row[12]);
        CommonCards = CSVReaderGameData.GetInts(row[13]);
        RareCards = CSVReaderGameData.GetInts(row[14]);
        EpicCards = CSVReaderGameData.GetInts(row[15]);
        LegendaryCards = CSVReaderGameData.GetInts(row[16]);
    }
}
