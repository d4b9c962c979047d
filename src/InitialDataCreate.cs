using System;
using System.Collections.Generic;

/// <summary>
/// What a new game starts with: the tutorial switch, the new player's coins, gems and cards, and
/// the reward chest of each map level (read from InitialData).
/// </summary>
[Serializable]
public class InitialDataCreate
{
    public bool IsSkipTutorial;
    public int Coin = 500;
    public int Gem = 50;
    /// <summary>
    /// The new player's cards, which also fill every battle deck, so there are
    /// StaticDatagame.MaxSlotBattleDeck of them.
    /// </summary>
    public List<int> Cards = new List<int> { 1, 2, 3, 4, 5, 6 };

    public Dictionary<int, DataChestReward> DataChestRewards;

    public DataChestReward GetDataChestReward(int level)
    {
        return DataChestRewards[level];
    }

    /// <summary>
    /// A level's chest. Coin and Exp and, per rarity (Common, Rare, Epic, Legendary), the number
    /// of cards and the copies shared among them come from the data; the lists are what the chest
    /// gives, filled by Gamemanager before it opens.
    /// </summary>
    [Serializable]
    public class DataChestReward
    {
        public int Coin;
        public int Exp;
        public List<int> NumberCard = new List<int>();
        public List<int> MaxNumberCard = new List<int>();
        public List<int> EnemyIds = new List<int>();
        public List<int> NumberEnemies = new List<int>();
        public List<int> Coins = new List<int>();
        public List<int> Exps = new List<int>();

        public DataChestReward()
        {
        }

        public DataChestReward(string[] row)
        {
            Coin = CSVReaderGameData.GetInt(row[1]);
            Exp = CSVReaderGameData.GetInt(row[2]);
            NumberCard = CSVReaderGameData.GetInts(row[3]);
            MaxNumberCard = CSVReaderGameData.GetInts(row[4]);
        }

        public int GetIdEnemy(int index)
        {
            return EnemyIds[index];
        }

        public int GetNumberEnemy(int index)
        {
            return NumberEnemies[index];
        }
    }
}
