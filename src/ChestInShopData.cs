/*
 * Parses one row of the DataChestInShop table. Gamemanager.LoadData keys it by level band and
 * gives it to ChestShop. Gamemanager picks the band from the highest map level reached,
 * (MaxLevelMap - 1) / 10 + 1, so level 23 reads band 3. The constructor reads columns 1 to 36 by
 * position and leaves column 0 unread.
 */
using System.Collections.Generic;

/// <summary>
/// One level band of the shop chests: the chance in percent of each rarity in the free (wood),
/// blue (silver), violet (gold) and red (magic) chests, the cards of each rarity, and per chest
/// and rarity the pair [number of cards, copies shared among them].
/// </summary>
public class ChestInShopData
{
    /// <summary>
    /// Columns 1-16 hold the free, blue, violet and red chests in that order. Each chest has four
    /// int rates in the order Common, Rare, Epic, Legend.
    /// </summary>
    public int FreeCommonRate;
    public int FreeRareRate;
    public int FreeEpicRate;
    public int FreeLegendRate;
    public int BlueCommonRate;
    public int BlueRareRate;
    public int BlueEpicRate;
    public int BlueLegendRate;
    public int VioletCommonRate;
    public int VioletRareRate;
    public int VioletEpicRate;
    public int VioletLegendRate;
    public int RedCommonRate;
    public int RedRareRate;
    public int RedEpicRate;
    public int RedLegendRate;
    public List<int> CommonCards;
    public List<int> RareCards;
    public List<int> EpicCards;
    public List<int> LegendCards;
    /// <summary>
    /// Columns 21-24 hold the free (wood) chest's pairs. LoadCardRewardDataShop passes element 0 of
    /// each list as the count and element 1 as the copies to ChestShop.WoodChest, so every list
    /// needs at least two entries or the indexing throws.
    /// </summary>
    public List<int> NumberCardCommon;
    public List<int> NumberCardRare;
    public List<int> NumberCardEpic;
    public List<int> NumberCardLegend;
    /// <summary>
    /// Columns 25-28 feed the blue chest (SilverChest), 29-32 the violet chest (GoldChest) and
    /// 33-36 the red chest (MagicChest). The ChestRare, ChestEpic and ChestLegend suffixes name
    /// these chests, not the rarity of the cards.
    /// </summary>
    public List<int> NumberCardCommonChestRare;
    public List<int> NumberCardRareChestRare;
    public List<int> NumberCardEpicChestRare;
    public List<int> NumberCardLegendChestRare;
    public List<int> NumberCardCommonChestEpic;
    public List<int> NumberCardRareChestEpic;
    public List<int> NumberCardEpicChestEpic;
    public List<int> NumberCardLegendChestEpic;
    public List<int> NumberCardCommonChestLegend;
    public List<int> NumberCardRareChestLegend;
    public List<int> NumberCardEpicChestLegend;
    public List<int> NumberCardLegendChestLegend;

    /// <summary>
    /// A row with fewer than 37 fields throws at its first missing column.
    /// </summary>
    public ChestInShopData(string[] row)
    {
        FreeCommonRate = CSVReaderGameData.GetInt(row[1]);
        FreeRareRate = CSVReaderGameData.GetInt(row[2]);
        FreeEpicRate = CSVReaderGameData.GetInt(row[3]);
        FreeLegendRate = CSVReaderGameData.GetInt(row[4]);
        BlueCommonRate = CSVReaderGameData.GetInt(row[5]);
        BlueRareRate = CSVReaderGameData.GetInt(row[6]);
        BlueEpicRate = CSVReaderGameData.GetInt(row[7]);
        BlueLegendRate = CSVReaderGameData.GetInt(row[8]);
        VioletCommonRate = CSVReaderGameData.GetInt(row[9]);
        VioletRareRate = CSVReaderGameData.GetInt(row[10]);
        VioletEpicRate = CSVReaderGameData.GetInt(row[11]);
        VioletLegendRate = CSVReaderGameData.GetInt(row[12]);
        RedCommonRate = CSVReaderGameData.GetInt(row[13]);
        RedRareRate = CSVReaderGameData.GetInt(row[14]);
        RedEpicRate = CSVReaderGameData.GetInt(row[15]);
        RedLegendRate = CSVReaderGameData.GetInt(row[16]);
        CommonCards = CSVReaderGameData.GetInts(row[17]);
        RareCards = CSVReaderGameData.GetInts(row[18]);
        EpicCards = CSVReaderGameData.GetInts(row[19]);
        LegendCards = CSVReaderGameData.GetInts(row[20]);
        NumberCardCommon = CSVReaderGameData.GetInts(row[21]);
        NumberCardRare = CSVReaderGameData.GetInts(row[22]);
        NumberCardEpic = CSVReaderGameData.GetInts(row[23]);
        NumberCardLegend = CSVReaderGameData.GetInts(row[24]);
        NumberCardCommonChestRare = CSVReaderGameData.GetInts(row[25]);
        NumberCardRareChestRare = CSVReaderGameData.GetInts(row[26]);
        NumberCardEpicChestRare = CSVReaderGameData.GetInts(row[27]);
        NumberCardLegendChestRare = CSVReaderGameData.GetInts(row[28]);
        NumberCardCommonChestEpic = CSVReaderGameData.GetInts(row[29]);
        NumberCardRareChestEpic = CSVReaderGameData.GetInts(row[30]);
        NumberCardEpicChestEpic = CSVReaderGameData.GetInts(row[31]);
        NumberCardLegendChestEpic = CSVReaderGameData.GetInts(row[32]);
        NumberCardCommonChestLegend = CSVReaderGameData.GetInts(row[33]);
        NumberCardRareChestLegend = CSVReaderGameData.GetInts(row[34]);
        NumberCardEpicChestLegend = CSVReaderGameData.GetInts(row[35]);
        NumberCardLegendChestLegend = CSVReaderGameData.GetInts(row[36]);
    }
}
