using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class ChestShopController : MonoBehaviour
{
    /// <summary>
    /// Shop chest table keyed by level band, separate from the reward chest table. A band missing
    /// here throws KeyNotFoundException on any chest call.
    /// </summary>
    public Dictionary<int, ChestInShopData> ChestData;
    /// <summary>
    /// TạO RA DANH SÁCH QUÁI RƯƠNG GỗTUÂN THỦ THEO PERCENT.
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
        // Levels 1-10 read key 1, 11-20 key 2; level 37 reads (36 / 10) + 1 = 4.
        int key = (Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1;

        // The wood chest reads the Free rates. They are whole numbers compared against 100, so no
        // cast is needed.
        int commontRate = ChestData[key].FreeCommonRate;
        int rareRate = ChestData[key].FreeRareRate;
        int epicRate = ChestData[key].FreeEpicRate;
        int legendaryRate = ChestData[key].FreeLegendRate;

        return GenerateContaierData(countCommon, countRare, countEpic, countLegendary, maxNumberCardCommon, maxNumberCardRare, maxNumberCardEpic, maxNumberCardLegend, commontRate, rareRate, epicRate, legendaryRate);
    }
    /// <summary>
    /// TạO RA DANH SÁCH QUÁI RƯƠNG BẠC TUÂN THỦ THEO PERCENT.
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
    public Dictionary<int, int> SilverChest(int countCommon, int countRare, int countEpic, int countLegendary, int maxNumberCardCommon, int maxNumberCardRare, int maxNumberCardEpic, int maxNumberCardLegend)
    {
        int key = (Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1;

        // The silver chest reads the Blue rates of the same band.
        int commontRate = ChestData[key].BlueCommonRate;
        int rareRate = ChestData[key].BlueRareRate;
        int epicRate = ChestData[key].BlueEpicRate;
        int legendaryRate = ChestData[key].BlueLegendRate;

        return GenerateContaierData(countCommon, countRare, countEpic, countLegendary, maxNumberCardCommon, maxNumberCardRare, maxNumberCardEpic, maxNumberCardLegend, commontRate, rareRate, epicRate, legendaryRate);
    }
    /// <summary>
    /// TẠO RA DANH SÁCH QUÁI RƯƠNG Vàng TUÂN THỦ THEO PERCENT.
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
    public Dictionary<int, int> GoldChest(int countCommon, int countRare, int countEpic, int countLegendary, int maxNumberCardCommon, int maxNumberCardRare, int maxNumberCardEpic, int maxNumberCardLegend)
    {

        int key = (Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1;

        // The gold chest reads the Violet rates of the same band.
        int commontRate = ChestData[key].VioletCommonRate;
        int rareRate = ChestData[key].VioletRareRate;
        int epicRate = ChestData[key].VioletEpicRate;
        int legendaryRate = ChestData[key].VioletLegendRate;

        return GenerateContaierData(countCommon, countRare, countEpic, countLegendary, maxNumberCardCommon, maxNumberCardRare, maxNumberCardEpic, maxNumberCardLegend, commontRate, rareRate, epicRate, legendaryRate);
    }
    /// <summary>
    /// TẠO RA DANH SÁCH QUÁI RƯƠNG ĐỎ TUÂN THỦ THEO PERCENT.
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
    public Dictionary<int, int> MagicChest(int countCommon, int countRare, int countEpic, int countLegendary, int maxNumberCardCommon, int maxNumberCardRare, int maxNumberCardEpic, int maxNumberCardLegend)
    {
        int key = (Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1;

        // The magic chest reads the Red rates of the same band.
        int commontRate = ChestData[key].RedCommonRate;
        int rareRate = ChestData[key].RedRareRate;
        int epicRate = ChestData[key].RedEpicRate;
        int legendaryRate = ChestData[key].RedLegendRate;

        return GenerateContaierData(countCommon, countRare, countEpic, countLegendary, maxNumberCardCommon, maxNumberCardRare, maxNumberCardEpic, maxNumberCardLegend, commontRate, rareRate, epicRate, legendaryRate);
    }

    private List<int> ReturnCommonEnemyId(int _count)
    {
        // Every pick method reads its pool from the current level band at call time, so a level
        // change between calls switches pools.
        List<int> cards = ChestData[(Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1].CommonCards;
        List<int> picked = new List<int>();
        // When _count exceeds the pool size the whole pool comes back shuffled, shorter than
        // requested.
        if (_count > cards.Count)
        {
            return UltiGenerics.Shuffle<int>(cards);
        }
        for (int i = 0; i < _count; i++)
        {
            int id = cards[UnityEngine.Random.Range(0, cards.Count)];
            // A clash is redrawn from UltiGenerics.Except(cards, picked), and the loop only exits
            // on an id not yet picked, so the result has no repeats.
            while (UltiGenerics.ExistIdInList(id, picked))
            {
                List<int> remaining = UltiGenerics.Except<int>(cards, picked);
                id = remaining[UnityEngine.Random.Range(0, remaining.Count)];
            }
            picked.Add(id);
        }
        return picked;
    }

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

    private List<int> ReturnLegendaryEnemyId(int _count)
    {
        // The shop table names this pool LegendCards, not LegendaryCards as in the reward table.
        List<int> cards = ChestData[(Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1].LegendCards;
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
    /// Each rarity is rolled independently in Common, Rare, Epic, Legendary order. ids and numbers
    /// are filled in step and paired by position in MakeDictionary.
    /// </summary>
    private Dictionary<int, int> GenerateContaierData(int countCommon, int countRare, int countEpic, int countLegendary, int maxNumberCardCommon, int maxNumberCardRare, int maxNumberCardEpic, int maxNumberCardLegend, int commontRate, int rareRate, int epicRate, int legendaryRate)
    {
        List<int> ids = new List<int>();
        List<int> numbers = new List<int>();

        // Zero count or zero rate skips the rarity without consuming a random draw; 100 passes
        // without a roll; any other rate passes when RandomlizeMax(0, 100) is at or below it.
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
    /// Appends the drawn ids to container and their copy counts to containerNumberCard at the same
    /// positions; both lists belong to GenerateContaierData.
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
            // Any kind not listed above falls back to the Common pool.
            default:
                ids = ReturnCommonEnemyId(countCard);
                break;
        }

        List<int> numbers = Singleton<Gamemanager>.Instance.GetNumberCardInCardCollection(ids);
        // Ordering by the collection count puts the least-owned cards first, so they take the
        // first entries of the copy counts computed below.
        Dictionary<int, int> sorted = UltiGenerics.MakeDictionary<int, int>(ids, numbers)
            .OrderBy(pair => pair.Value)
            .ToDictionary(pair => pair.Key, pair => pair.Value);

        ids = UltiGenerics.GetKeysDictionary<int, int>(sorted);
        // Copy counts come from countCard, maxNumberCard and MinValueRandomForAlgorithmChest
        // alone, and are matched to the sorted ids purely by position.
        numbers = UltiGenerics.CaculateNumberCardFollowRate(countCard, maxNumberCard, UltiGenerics.RateWithCount(countCard, 100, Singleton<Gamemanager>.Instance.MinValueRandomForAlgorithmChest));

        // Pairs are shuffled after matching so the order handed back does not follow the
        // collection counts; keys and values come from one dictionary to stay aligned.
        Dictionary<int, int> shuffled = UltiGenerics.Shuffle<int, int>(UltiGenerics.MakeDictionary<int, int>(ids, numbers));
        container.AddRange(UltiGenerics.GetKeysDictionary<int, int>(shuffled));
        containerNumberCard.AddRange(UltiGenerics.GetValuesDictionary<int, int>(shuffled));
    }
}
