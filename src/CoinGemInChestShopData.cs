/// <summary>
/// One level band of the coins and gems that come with each shop chest.
/// </summary>
public class CoinGemInChestShopData
{
    /// <summary>
    /// LoadCoinWithChestInShop and LoadGemWithChestInShop map Free, Rare and Epic to the wood,
    /// silver and gold chests. Any other kind of chest takes the Legendary values.
    /// </summary>
    public int FreeChestCoin;
    public int FreeChestGem;
    public int RareChestCoin;
    public int RareChestGem;
    public int EpicChestCoin;
    public int EpicChestGem;
    public int LegendaryChestCoin;
    public int LegendaryChestGem;

    /// <summary>
    /// Reads columns 1-8 as coin-then-gem pairs, one pair per chest, and leaves column 0 unread.
    /// </summary>
    public CoinGemInChestShopData(string[] row)
    {
        FreeChestCoin = CSVReaderGameData.GetInt(row[1]);
        FreeChestGem = CSVReaderGameData.GetInt(row[2]);
        RareChestCoin = CSVReaderGameData.GetInt(row[3]);
        RareChestGem = CSVReaderGameData.GetInt(row[4]);
        EpicChestCoin = CSVReaderGameData.GetInt(row[5]);
        EpicChestGem = CSVReaderGameData.GetInt(row[6]);
        LegendaryChestCoin = CSVReaderGameData.GetInt(row[7]);
        LegendaryChestGem = CSVReaderGameData.GetInt(row[8]);
    }
}
