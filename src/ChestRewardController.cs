/*
 * Builds a chest's card reward as a map from card id to amount, for wood, silver or gold chests. A
 * public chest method reads four tier rates from the ChestData entry for the player's level band
 * and passes them, with the caller's counts and caps, to GenerateContaierData. That method rolls
 * each tier, and for each tier that passes it calls CaculateListIdEnemy. CaculateListIdEnemy draws
 * distinct ids through the matching Return...EnemyId helper, orders them by the values
 * GetNumberCardInCardCollection reports, attaches the amounts UltiGenerics computes, then shuffles
 * and appends them. ChestData must be filled before any chest method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChestRewardController : MonoBehaviour
{
    /// <summary>
    /// Chest settings keyed by level band: 1 for levels 1 to 10, 2 for 11 to 20, and so on. A band
    /// with no entry makes every lookup below throw KeyNotFoundException.
    /// </summary>
    public Dictionary<int, ChestData> ChestData;


    /// <summary>
    /// TạO RA DANH SÁCH QUÁI RƯƠNG GỖ TUÂN THỦ THEO PERCENT.
    /// </summary>
    /// <param name="countCommon"> số lượng thẻ Common</param>
    /// <param name="countRare">số lượng thẻ rare</param>
    /// <param name="countEpic">số lượng thẻ epic</param>
    /// <param name="countLegendary">số lượng thẻ legend</param>
    /// <param name="maxNumberCardCommon">max số thẻ mỗi card common đc roi</param>
    /// <param name="maxNumberCardRare">max số thẻ mỗi card rare đc roi</param>
    /// <param name="maxNumberCardEpic">max số thẻ mỗi card epic đc roi</param>
    /// <param name="maxNumberCardLegend">max số thẻ mỗi card legend đc roi</param>
    /// <returns></returns>
    public Dictionary<int, int> WoodChest(int countCommon, int countRare, int countEpic, int countLegendary, int maxNumberCardCommon, int maxNumberCardRare, int maxNumberCardEpic, int maxNumberCardLegend)
    {
        // Integer division groups levels in tens: level 25 gives 24 / 10 + 1 = 3, level 10 gives 1
        // and level 11 gives 2.
        int key = (Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1;

        // If a ratio holds a fraction, the cast to int drops it, so a ratio of 37.5 is used as 37.
        int commontRate = (int)ChestData[key].CommonWoodChestRatio;
        int rareRate = (int)ChestData[key].RareWoodChestRatio;
        int epicRate = (int)ChestData[key].EpicWoodChestRatio;
        int legendaryRate = (int)ChestData[key].LegendaryWoodChestRatio;

        return GenerateContaierData(countCommon, countRare, countEpic, countLegendary, maxNumberCardCommon, maxNumberCardRare, maxNumberCardEpic, maxNumberCardLegend, commontRate, rareRate, epicRate, legendaryRate);
    }


    /// <summary>
    /// Same flow as WoodChest, but it reads the silver ratios from the same band entry.
    /// </summary>
    public Dictionary<int, int> SilverChest(int countCommon, int countRare, int countEpic, int countLegendary, int maxNumberCardCommon, int maxNumberCardRare, int maxNumberCardEpic, int maxNumberCardLegend)
    {
        int key = (Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1;

        int commontRate = (int)ChestData[key].CommonSilverChestRatio;
        int rareRate = (int)ChestData[key].RareSilverChestRatio;
        int epicRate = (int)ChestData[key].EpicSilverChestRatio;
        int legendaryRate = (int)ChestData[key].LegendarySilverChestRatio;

        return GenerateContaierData(countCommon, countRare, countEpic, countLegendary, maxNumberCardCommon, maxNumberCardRare, maxNumberCardEpic, maxNumberCardLegend, commontRate, rareRate, epicRate, legendaryRate);
    }


    /// <summary>
    /// Same flow as WoodChest, but it reads the gold ratios.
    /// </summary>
    public Dictionary<int, int> GoldChest(int countCommon, int countRare, int countEpic, int countLegendary, int maxNumberCardCommon, int maxNumberCardRare, int maxNumberCardEpic, int maxNumberCardLegend)
    {

        int key = (Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1;

        int commontRate = (int)ChestData[key].CommonGoldChestRatio;
        int rareRate = (int)ChestData[key].RareGoldChestRatio;
        int epicRate = (int)ChestData[key].EpicGoldChestRatio;
        int legendaryRate = (int)ChestData[key].LegendaryGoldChestRatio;

        return GenerateContaierData(countCommon, countRare, countEpic, countLegendary, maxNumberCardCommon, maxNumberCardRare, maxNumberCardEpic, maxNumberCardLegend, commontRate, rareRate, epicRate, legendaryRate);
    }

    /// <summary>
    /// Returns up to _count distinct ids from the band's common pool, in random order.
    /// </summary>
    private List<int> ReturnCommonEnemyId(int _count)
    {
        List<int> cards = ChestData[(Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1].CommonCards;
        List<int> picked = new List<int>();
        // When more ids are asked for than the pool holds, the whole pool comes back shuffled, so
        // the result is shorter than _count. An empty pool therefore returns an empty list for any
        // positive count. Asking for exactly the pool size takes the loop below and still returns
        // every id.
        if (_count > cards.Count)
        {
            return UltiGenerics.Shuffle<int>(cards);
        }
        for (int i = 0; i < _count; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Count - 1 can come up.
            int id = cards[UnityEngine.Random.Range(0, cards.Count)];
            // A repeated id is replaced by a draw from the pool ids not yet picked, so each id
            // appears at most once.
            while (UltiGenerics.ExistIdInList(id, picked))
            {
                List<int> remaining = UltiGenerics.Except<int>(cards, picked);
                id = remaining[UnityEngine.Random.Range(0, remaining.Count)];
            }
            picked.Add(id);
        }
        return picked;
    }

    /// <summary>
    /// Same selection as ReturnCommonEnemyId, over the band's rare pool.
    /// </summary>
    private List<int> ReturnRareEnemyId(int _count)
    {
        List<int> cards = ChestData[(Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1].RareCards;
        List<int> picked = new List<int>();
        if (_count > cards.Count)
        {
            return UltiGenerics.Shuffle<int>(cards);
        }
        for (int i = 0; i < _count; i++)
        {
            int id = cards[UnityEngine.Random.Range(0, cards.Count)];
            while (UltiGenerics.ExistIdInList(id, picked))
            {
                List<int> remaining = UltiGenerics.Except<int>(cards, picked);
                id = remaining[UnityEngine.Random.Range(0, remaining.Count)];
            }
            picked.Add(id);
        }
        return picked;
    }

    /// <summary>
    /// Same selection as ReturnCommonEnemyId, over the band's epic pool.
    /// </summary>
    private List<int> ReturnEpicEnemyId(int _count)
    {
        List<int> cards = ChestData[(Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1].EpicCards;
        List<int> picked = new List<int>();
        if (_count > cards.Count)
        {
            return UltiGenerics.Shuffle<int>(cards);
        }
        for (int i = 0; i < _count; i++)
        {
            int id = cards[UnityEngine.Random.Range(0, cards.Count)];
            while (UltiGenerics.ExistIdInList(id, picked))
            {
                List<int> remaining = UltiGenerics.Except<int>(cards, picked);
                id = remaining[UnityEngine.Random.Range(0, remaining.Count)];
            }
            picked.Add(id);
        }
        return picked;
    }

    /// <summary>
    /// Same selection as ReturnCommonEnemyId, over the band's legendary pool.
    /// </summary>
    private List<int> ReturnLegendaryEnemyId(int _count)
    {
        List<int> cards = ChestData[(Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1].LegendaryCards;
        List<int> picked = new List<int>();
        if (_count > cards.Count)
        {
            return UltiGenerics.Shuffle<int>(cards);
        }
        for (int i = 0; i < _count; i++)
        {
            int id = cards[UnityEngine.Random.Range(0, cards.Count)];
            while (UltiGenerics.ExistIdInList(id, picked))
            {
                List<int> remaining = UltiGenerics.Except<int>(cards, picked);
                id = remaining[UnityEngine.Random.Range(0, remaining.Count)];
            }
            picked.Add(id);
        }
        return picked;
    }

    /// <summary>
    /// Rolls each tier on its own, in the order common, rare, epic, legendary, so a chest can hold
    /// any mix of tiers or none. The ids and numbers lists grow in step and are paired by position
    /// into the result.
    /// </summary>
    private Dictionary<int, int> GenerateContaierData(int countCommon, int countRare, int countEpic, int countLegendary, int maxNumberCardCommon, int maxNumberCardRare, int maxNumberCardEpic, int maxNumberCardLegend, int commontRate, int rareRate, int epicRate, int legendaryRate)
    {
        List<int> ids = new List<int>();
        List<int> numbers = new List<int>();

        // A tier is skipped when its count or rate is 0, and a rate of 100 passes without a roll.
        // Otherwise the tier passes when RandomlizeMax(0, 100) is at most the rate: with rate 30,
        // a roll of 30 passes and 31 does not.
        if (countCommon != 0 && commontRate != 0 && (commontRate == 100 || UltiGenerics.RandomlizeMax(0, 100) <= commontRate))
        {
            CaculateListIdEnemy(countCommon, maxNumberCardCommon, ids, numbers, Gamemanager.KindCard.Common);
        }
        if (countRare != 0 && rareRate != 0 && (rareRate == 100 || UltiGenerics.RandomlizeMax(0, 100) <= rareRate))
        {
            CaculateListIdEnemy(countRare, maxNumberCardRare, ids, numbers, Gamemanager.KindCard.Rare);
        }
        if (countEpic != 0 && epicRate != 0 && (epicRate == 100 || UltiGenerics.RandomlizeMax(0, 100) <= epicRate))
        {
            CaculateListIdEnemy(countEpic, maxNumberCardEpic, ids, numbers, Gamemanager.KindCard.Epic);
        }
        if (countLegendary != 0 && legendaryRate != 0 && (legendaryRate == 100 || UltiGenerics.RandomlizeMax(0, 100) <= legendaryRate))
        {
            CaculateListIdEnemy(countLegendary, maxNumberCardLegend, ids, numbers, Gamemanager.KindCard.Legendary);
        }

        return UltiGenerics.MakeDictionary<int, int>(ids, numbers);
    }

    /// <summary>
    /// Appends one tier's ids to container and their amounts to containerNumberCard, at matching
    /// positions.
    /// </summary>
    private void CaculateListIdEnemy(int countCard, int maxNumberCard, List<int> container, List<int> containerNumberCard, Gamemanager.KindCard kindOfCard)
    {
        List<int> ids;
        switch (kindOfCard)
        {
            case Gamemanager.KindCard.Common:
                ids = ReturnCommonEnemyId(countCard);
                break;
            case Gamemanager.KindCard.Rare:
                ids = ReturnRareEnemyId(countCard);
                break;
            case Gamemanager.KindCard.Epic:
                ids = ReturnEpicEnemyId(countCard);
                break;
            case Gamemanager.KindCard.Legendary:
                ids = ReturnLegendaryEnemyId(countCard);
                break;
            // Any other kind falls back to the common pool.
            default:
                ids = ReturnCommonEnemyId(countCard);
                break;
        }

        // Gets one value per picked id from the Gamemanager collection, matched to ids by
        // position.
        List<int> numbers = Singleton<Gamemanager>.Instance.GetNumberCardInCardCollection(ids);
        // Orders the ids by that value, lowest first, so the amounts attached below are handed out
        // in that order.
        Dictionary<int, int> sorted = UltiGenerics.MakeDictionary<int, int>(ids, numbers)
            .OrderBy(pair => pair.Value)
            .ToDictionary(pair => pair.Key, pair => pair.Value);

        ids = UltiGenerics.GetKeysDictionary<int, int>(sorted);
        // The amounts depend only on countCard, maxNumberCard and the rate list from RateWithCount
        // with Gamemanager's MinValueRandomForAlgorithmChest. They are paired with the sorted ids
        // by position, so the first amount goes to the id with the lowest collection value.
        numbers = UltiGenerics.CaculateNumberCardFollowRate(countCard, maxNumberCard, UltiGenerics.RateWithCount(countCard, 100, Singleton<Gamemanager>.Instance.MinValueRandomForAlgorithmChest));

        // Shuffling after pairing hides the sorted order in the output, while each id keeps the
        // amount it was given.
        Dictionary<int, int> shuffled = UltiGenerics.Shuffle<int, int>(UltiGenerics.MakeDictionary<int, int>(ids, numbers));
        container.AddRange(UltiGenerics.GetKeysDictionary<int, int>(shuffled));
        containerNumberCard.AddRange(UltiGenerics.GetValuesDictionary<int, int>(shuffled));
    }

}
