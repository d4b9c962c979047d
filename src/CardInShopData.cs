using System.Collections.Generic;

/// <summary>
/// One level band of the cards sold in the shop: the chance in percent that each rarity is
/// offered, the cards of each rarity, and each rarity's price steps in gems.
/// </summary>
public class CardInShopData
{
    public int CommonRate;
    public int RareRate;
    public int EpicRate;
    public int LegendRate;
    public List<int> CommonCards;
    public List<int> RareCards;
    public List<int> EpicCards;
    public List<int> LegendCards;
    public List<int> CostCommons;
    public List<int> CostRares;
    public List<int> CostEpics;
    public List<int> CostLegendaris;

    public CardInShopData(string[] row)
    {
        CommonRate = CSVReaderGameData.GetInt(row[1]);
        RareRate = CSVReaderGameData.GetInt(row[2]);
        EpicRate = CSVReaderGameData.GetInt(row[3]);
        LegendRate = CSVReaderGameData.GetInt(row[4]);
        CommonCards = CSVReaderGameData.GetInts(row[5]);
        RareCards = CSVReaderGameData.GetInts(row[6]);
        EpicCards = CSVReaderGameData.GetInts(row[7]);
        LegendCards = CSVReaderGameData.GetInts(row[8]);
        CostCommons = CSVReaderGameData.GetInts(row[9]);
        CostRares = CSVReaderGameData.GetInts(row[10]);
        CostEpics = CSVReaderGameData.GetInts(row[11]);
        CostLegendaris = CSVReaderGameData.GetInts(row[12]);
    }
}
