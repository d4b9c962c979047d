/*
 * Builds the shop's card offer, stores it in two binary files under
 * Application.persistentDataPath, and updates card prices after purchases. Building works in
 * stages: per-rarity rates and cost tables come from CardData for the player's level bracket; each
 * rarity is rolled against its rate; distinct enemy ids are drawn from that rarity's pool; each id
 * is wrapped in a DetailtDataCardInShop that starts at the first price step. InitDataCardInShop
 * either builds and saves fresh data or reloads the saved files through a binder that limits which
 * types may be deserialized. CardData, DataSellCard and DataCostCard must be assigned before any
 * of this runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using TMPro;

public class CardInShopController : MonoBehaviour
{
    /// <summary>
    /// Keyed by level bracket, computed as (level - 1) / 10 + 1: levels 1–10 map to 1, 11–20 to 2,
    /// and so on. A missing bracket key throws on lookup.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, CardInShopData> CardData;
    /// <summary>
    /// The current offer; it is written to the "/aprius.lu" file.
    /// </summary>
    [HideInInspector]
    public DataSellCardInShop DataSellCard;
    /// <summary>
    /// The per-rarity price steps; they are written to the "/andromeda.lu" file.
    /// </summary>
    [HideInInspector]
    public DataCostOfCard DataCostCard;

    /// <summary>
    /// The rates come from the MaxLevelMap bracket. Example: MaxLevelMap 25 gives (24 / 10) + 1 =
    /// 3. The id pools are read later using CurrentLevel's bracket instead, so rates and pools can
    /// come from different brackets.
    /// </summary>
    public Dictionary<int, DetailtDataCardInShop> CaculateDataCardSellInShop(int countCommon, int countRare ,int countEpic, int countLegendary)
    {
        int indexKeyMap = (Singleton<Gamemanager>.Instance.UserData.MaxLevelMap - 1) / 10 + 1;
        var commonRate = CardData[indexKeyMap].CommonRate;
        var rareRate = CardData[indexKeyMap].RareRate;
        var epicRate = CardData[indexKeyMap].EpicRate;
        var legendRate = CardData[indexKeyMap].LegendRate;

        return GenerateContaierData(countCommon,countRare, countEpic, countLegendary, commonRate,rareRate, epicRate, legendRate);
    }
    /// <summary>
    /// Rolls each rarity in the order common, rare, epic, legendary, appending to one list. A
    /// rarity is skipped when its count or rate is 0, is added outright at rate 100, and otherwise
    /// is added when a RandomlizeMax(0, 100) roll is at or below the rate. Example with counts
    /// 1,2,1,0: common and rare both pass, which gives 3 entries, so the epic block is skipped and
    /// the legendary count of 0 skips that block too.
    /// </summary>
    private Dictionary<int, DetailtDataCardInShop> GenerateContaierData(int countCommon, int countRare, int countEpic, int countLegendary, int commontRate, int rareRate, int epicRate, int legendaryRate)
    {
        var containerDetailtCard = new List<DetailtDataCardInShop>();

        if (countCommon == 0 || commontRate == 0)
        {
        }
        else
        {
            if (commontRate == 100)
            {
                CaculateNewListIdEnemy(countCommon, containerDetailtCard, Gamemanager.KindCard.Common, DataCostCard.CostOfKindCard);
            }
            else
            {
                var randomRate = UltiGenerics.RandomlizeMax(0, 100);
                if (randomRate <= commontRate)
                {
                    CaculateNewListIdEnemy(countCommon, containerDetailtCard, Gamemanager.KindCard.Common, DataCostCard.CostOfKindCard);
                }
            }
        }

        if (countRare == 0 || rareRate == 0)
        {
        }
        else
        {
            if (rareRate == 100)
            {
                // Any rare entry forces the epic count to 1, so an epic count of 0 passed in no
                // longer blocks the epic stage.
                countEpic = 1;
                CaculateNewListIdEnemy(countRare, containerDetailtCard, Gamemanager.KindCard.Rare, DataCostCard.CostOfKindCard);
            }
            else
            {
                var randomRate = UltiGenerics.RandomlizeMax(0, 100);
                if (randomRate <= rareRate)
                {                    
                    countEpic = 1;
                    CaculateNewListIdEnemy(countRare, containerDetailtCard, Gamemanager.KindCard.Rare, DataCostCard.CostOfKindCard);
                }
                else
                {
                    // When the rare roll fails but fewer than 3 cards exist, rares are still
                    // added, with a count drawn from RandomlizeMax(1, 3) in place of countRare.
                    if (containerDetailtCard.Count < 3)
                    {
                        countRare = (int)UltiGenerics.RandomlizeMax(1, 3);
                        CaculateNewListIdEnemy(countRare, containerDetailtCard, Gamemanager.KindCard.Rare, DataCostCard.CostOfKindCard);
                    }
                }
            }
        }

        if (countEpic == 0 || epicRate == 0)
        {
        }
        else
        {
            // Once 3 or more entries exist, no epic is added.
            if(containerDetailtCard.Count >= 3)
            {
            }
            else if (epicRate == 100)
            {
                countEpic = 1;
                CaculateNewListIdEnemy(countEpic, containerDetailtCard, Gamemanager.KindCard.Epic, DataCostCard.CostOfKindCard);
            }
            else
            {
                var randomRate = UltiGenerics.RandomlizeMax(0, 100);
                if (randomRate <= epicRate)
                {
                    countEpic = 1;
                    CaculateNewListIdEnemy(countEpic, containerDetailtCard, Gamemanager.KindCard.Epic, DataCostCard.CostOfKindCard);
                }
                else
                {
                    // The 3-or-more case was already excluded above, so a failed roll also adds
                    // one epic here.
                    if(containerDetailtCard.Count < 3)
                    {
                        countEpic = 1;
                        CaculateNewListIdEnemy(countEpic, containerDetailtCard, Gamemanager.KindCard.Epic, DataCostCard.CostOfKindCard);
                    }
                }
            }
        }

        // No size cap applies to legendaries, so with a nonzero legendary count the list can grow
        // past 3 entries.
        if (countLegendary == 0 || legendaryRate == 0)
        {
        }
        else
        {
            if (legendaryRate == 100)
            {
                CaculateNewListIdEnemy(countLegendary, containerDetailtCard, Gamemanager.KindCard.Legendary, DataCostCard.CostOfKindCard);
            }
            else
            {
                var randomRate = UltiGenerics.RandomlizeMax(0, 100);
                if (randomRate <= legendaryRate)
                {
                    CaculateNewListIdEnemy(countLegendary, containerDetailtCard, Gamemanager.KindCard.Legendary, DataCostCard.CostOfKindCard);
                }
            }
        }

        // The keys 0, 1 and 2 are passed together with the list, whose order is the append order
        // above: common, rare, epic, legendary.
        return UltiGenerics.MakeDictionary<int, DetailtDataCardInShop>(new List<int> { 0, 1, 2 }, containerDetailtCard);
    }
    /// <summary>
    /// Draws ids for the given rarity and wraps each one with price step 0 of its cost list.
    /// maxCountCanBuy is set to that list's length, the index to 0, and the sold-out flag to false.
    /// The results go at the end of the shared container. dictionaryCost must therefore hold a
    /// non-empty list for the rarity, and the default branch treats any other kind as Common.
    /// </summary>
    private void CaculateNewListIdEnemy(int countCard, List<DetailtDataCardInShop> containerDetailtCard, Gamemanager.KindCard kindOfCard, Dictionary<Gamemanager.KindCard, List<int>> dictionaryCost)
    {
        var enemyIds = new List<int>();        
        var containerDetailTem = new List<DetailtDataCardInShop>();
        switch (kindOfCard)
        {
            case Gamemanager.KindCard.Common:
                enemyIds = ReturnCommonEnemyId(countCard);
                containerDetailTem = new List<DetailtDataCardInShop>();
                foreach (var item in enemyIds)
                {
                    containerDetailTem.Add(new DetailtDataCardInShop(Gamemanager.KindCard.Common, item, dictionaryCost[Gamemanager.KindCard.Common][0], false, dictionaryCost[Gamemanager.KindCard.Common].Count, 0));
                }                                
                break;
            case Gamemanager.KindCard.Rare:
                enemyIds = ReturnRareEnemyId(countCard);
                containerDetailTem = new List<DetailtDataCardInShop>();
                foreach (var item in enemyIds)
                {
                    containerDetailTem.Add(new DetailtDataCardInShop(Gamemanager.KindCard.Rare, item, dictionaryCost[Gamemanager.KindCard.Rare][0], false, dictionaryCost[Gamemanager.KindCard.Rare].Count, 0));
                }                
                break;
            case Gamemanager.KindCard.Epic:
                enemyIds = ReturnEpicEnemyId(countCard);
                containerDetailTem = new List<DetailtDataCardInShop>();
                foreach (var item in enemyIds)
                {
                    containerDetailTem.Add(new DetailtDataCardInShop(Gamemanager.KindCard.Epic, item, dictionaryCost[Gamemanager.KindCard.Epic][0], false, dictionaryCost[Gamemanager.KindCard.Epic].Count, 0));
                }               
                break;
            case Gamemanager.KindCard.Legendary:
                enemyIds = ReturnLegendaryEnemyId(countCard);
                containerDetailTem = new List<DetailtDataCardInShop>();
                foreach (var item in enemyIds)
                {
                    containerDetailTem.Add(new DetailtDataCardInShop(Gamemanager.KindCard.Legendary, item, dictionaryCost[Gamemanager.KindCard.Legendary][0], false, dictionaryCost[Gamemanager.KindCard.Legendary].Count, 0));
                }               
                break;
            default:
                enemyIds = ReturnCommonEnemyId(countCard);
                containerDetailTem = new List<DetailtDataCardInShop>();
                foreach (var item in enemyIds)
                {
                    containerDetailTem.Add(new DetailtDataCardInShop(Gamemanager.KindCard.Common, item, dictionaryCost[Gamemanager.KindCard.Common][0], false, dictionaryCost[Gamemanager.KindCard.Common].Count, 0));
                }
                break;
        }
        containerDetailtCard.AddRange(containerDetailTem);
    }
    /// <summary>
    /// Returns up to _count distinct ids from the CurrentLevel bracket's common pool. If _count
    /// exceeds the pool size, the whole pool is returned shuffled, so the result is shorter than
    /// asked. A repeated draw is redrawn from the pool minus the picks so far. Example: pool
    /// {4,7,9} and count 2; the first draw is 7, the second is 7 again, so the redraw comes from
    /// {4,9}.
    /// </summary>
    private List<int> ReturnCommonEnemyId(int _count)
    {
        // The bracket is computed as for CardData, but from CurrentLevel rather than MaxLevelMap.
        int indexKeyMap = (Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1;
        var commonCards = CardData[indexKeyMap].CommonCards;
        var returnList = new List<int>();
        if (_count > commonCards.Count)
        {
            return  UltiGenerics.Shuffle(commonCards);
        }        
        for (int i = 0; i < _count; i++)
        {
            var newValue = commonCards[RandomNumber.GenerateRandom(0, commonCards.Count)];
            if (UltiGenerics.ExistIdInList(newValue, returnList))
            {
                List<int> listLeft;
                do
                {
                    // Excluding the ids already picked keeps the redraw loop from repeating the
                    // same duplicate.
                    listLeft = UltiGenerics.Except(commonCards, returnList);
                    newValue = listLeft[RandomNumber.GenerateRandom(0, listLeft.Count)];
                }
                while (UltiGenerics.ExistIdInList(newValue, returnList));

                returnList.Add(newValue);
            }
            else
            {
                returnList.Add(newValue);
            }
        }        
        return returnList;
    }
    /// <summary>
    /// Uses the same distinct-draw scheme as ReturnCommonEnemyId, over the bracket's rare pool.
    /// </summary>
    private List<int> ReturnRareEnemyId(int _count)
    {
        int indexKeyMap = (Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1;
        var rareCards = CardData[indexKeyMap].RareCards;
        var returnList = new List<int>();
        if (_count > rareCards.Count)
        {
            return UltiGenerics.Shuffle(rareCards);
        }
        for (int i = 0; i < _count; i++)
        {
            var newValue = rareCards[RandomNumber.GenerateRandom(0, rareCards.Count)];
            if (UltiGenerics.ExistIdInList(newValue, returnList))
            {
                List<int> listLeft;
                do
                {
                    listLeft = UltiGenerics.Except(rareCards, returnList);
                    newValue = listLeft[RandomNumber.GenerateRandom(0, listLeft.Count)];
                }
                while (UltiGenerics.ExistIdInList(newValue, returnList));

                returnList.Add(newValue);
            }
            else
            {
                returnList.Add(newValue);
            }
        }
        return returnList;
    }
    /// <summary>
    /// Uses the same distinct-draw scheme as ReturnCommonEnemyId, over the bracket's epic pool.
    /// </summary>
    private List<int> ReturnEpicEnemyId(int _count)
    {
        int indexKeyMap = (Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1;
        var epicCards = CardData[indexKeyMap].EpicCards;
        var returnList = new List<int>();
        if (_count > epicCards.Count)
        {
            return UltiGenerics.Shuffle(epicCards);
        }
        for (int i = 0; i < _count; i++)
        {
            var newValue = epicCards[RandomNumber.GenerateRandom(0, epicCards.Count)];
            if (UltiGenerics.ExistIdInList(newValue, returnList))
            {
                List<int> listLeft;
                do
                {
                    listLeft = UltiGenerics.Except(epicCards, returnList);
                    newValue = listLeft[RandomNumber.GenerateRandom(0, listLeft.Count)];
                }
                while (UltiGenerics.ExistIdInList(newValue, returnList));

                returnList.Add(newValue);
            }
            else
            {
                returnList.Add(newValue);
            }
        }
        return returnList;
    }
    /// <summary>
    /// Uses the same distinct-draw scheme as ReturnCommonEnemyId, over the bracket's legendary
    /// pool.
    /// </summary>
    private List<int> ReturnLegendaryEnemyId(int _count)
    {
        int indexKeyMap = (Singleton<Gamemanager>.Instance.UserData.CurrentLevel - 1) / 10 + 1;
        var legendCards = CardData[indexKeyMap].LegendCards;
        var returnList = new List<int>();
        if (_count > legendCards.Count)
        {
            return UltiGenerics.Shuffle(legendCards);
        }
        for (int i = 0; i < _count; i++)
        {
            var newValue = legendCards[RandomNumber.GenerateRandom(0, legendCards.Count)];
            if (UltiGenerics.ExistIdInList(newValue, returnList))
            {
                List<int> listLeft;
                do
                {
                    listLeft = UltiGenerics.Except(legendCards, returnList);
                    newValue = listLeft[RandomNumber.GenerateRandom(0, listLeft.Count)];
                }
                while (UltiGenerics.ExistIdInList(newValue, returnList));

                returnList.Add(newValue);
            }
            else
            {
                returnList.Add(newValue);
            }
        }
        return returnList;
    }

    /// <summary>
    /// With no argument, the offer and prices are rebuilt and both files overwritten. With true,
    /// the saved files are loaded instead, and each file that is absent leaves its current
    /// in-memory value unchanged.
    /// </summary>
    public void InitDataCardInShop(bool isReciveoldData = false)
    {
        if (!isReciveoldData)
        {
            // The cost table must be filled first, because building the offer reads
            // DataCostCard.CostOfKindCard for each card's starting price.
            DataCostCard.CostOfKindCard = GetCostData();
            // The counts 1, 2, 1, 0 mean a freshly built offer never rolls legendaries.
            DataSellCard.IdCostDictionary = CaculateDataCardSellInShop(1,2,1,0);
            SaveDataSellCard();
            SaveDataCostCard();
        }
        else
        {
            ReciveOldDataSellCard();
            ReciveOldDataCostCard();
        }
    }
    /// <summary>
    /// The name is joined to the path with no separator, so it must begin with "/" as the callers'
    /// names do.
    /// </summary>
    public bool CheckExistFile(string nameFile)
    {
        return File.Exists(Application.persistentDataPath + nameFile);
    }
    /// <summary>
    /// If deleting the first file raises an IOException, the method returns before the second file
    /// is checked.
    /// </summary>
    public void ClearData()
    {
        if (CheckExistFile("/aprius.lu"))
        {
            try
            {
                File.Delete(Application.persistentDataPath + "/aprius.lu"); //xoa file cache 
            }
            catch (IOException )
            {
                return;                
            }
        }

        if (CheckExistFile("/andromeda.lu"))
        {
            try
            {
                File.Delete(Application.persistentDataPath + "/andromeda.lu"); //xoa file cache 
            }
            catch (IOException )
            {
                return;
            }
        }
    }
    /// <summary>
    /// FileMode.Create truncates or creates the file, so each save fully replaces the previous
    /// offer.
    /// </summary>
    public void SaveDataSellCard()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = new FileStream(Application.persistentDataPath + "/aprius.lu", FileMode.Create);
        bf.Serialize(file, DataSellCard);
        file.Close();
    }
    public void SaveDataCostCard()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = new FileStream(Application.persistentDataPath + "/andromeda.lu", FileMode.Create);
        bf.Serialize(file, DataCostCard);
        file.Close();
    }
    /// <summary>
    /// Only IdCostDictionary is copied into the existing DataSellCard object; the loaded object
    /// itself is discarded. The binder limits which types the file may contain.
    /// </summary>
    public void ReciveOldDataSellCard()
    {
        if (File.Exists(Application.persistentDataPath + "/aprius.lu"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new CardDataBinder();
            FileStream file = new FileStream(Application.persistentDataPath + "/aprius.lu", FileMode.Open);
            var dataClone = bf.Deserialize(file) as DataSellCardInShop;
            file.Close();
            DataSellCard.IdCostDictionary = dataClone.IdCostDictionary;
        }
    }
    /// <summary>
    /// Loads the price steps the same way, copying only CostOfKindCard into the existing
    /// DataCostCard.
    /// </summary>
    public void ReciveOldDataCostCard()
    {
        if (File.Exists(Application.persistentDataPath + "/andromeda.lu"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new CardDataBinder();
            FileStream file = new FileStream(Application.persistentDataPath + "/andromeda.lu", FileMode.Open);
            var dataClone = bf.Deserialize(file) as DataCostOfCard;
            file.Close();
            DataCostCard.CostOfKindCard = dataClone.CostOfKindCard;
        }
    }
    /// <summary>
    /// Each rarity maps to its ordered price list for the MaxLevelMap bracket; position n is the
    /// price after n purchases.
    /// </summary>
    private Dictionary<Gamemanager.KindCard, List<int>> GetCostData()
    {
        int indexKeyMap;
        indexKeyMap = (Singleton<Gamemanager>.Instance.UserData.MaxLevelMap - 1) / 10 + 1;
        return new Dictionary<Gamemanager.KindCard, List<int>>()
        {
            { Gamemanager.KindCard.Common, CardData[indexKeyMap].CostCommons },
            { Gamemanager.KindCard.Rare, CardData[indexKeyMap].CostRares},
            { Gamemanager.KindCard.Epic, CardData[indexKeyMap].CostEpics},
            { Gamemanager.KindCard.Legendary, CardData[indexKeyMap].CostLegendaris}
        };
    }
    /// <summary>
    /// Matching ignores case. Any unrecognized name falls back to Common rather than failing.
    /// </summary>
    public Gamemanager.KindCard Convert(string typeCard)
    {
        switch (typeCard.ToLower())
        {
            case "common":
                return Gamemanager.KindCard.Common;
            case "rare":
                return Gamemanager.KindCard.Rare;
            case "epic":
                return Gamemanager.KindCard.Epic;
            case "legendary":
                return Gamemanager.KindCard.Legendary;
            default:
                break;
        }
        return Gamemanager.KindCard.Common;
    }
    /// <summary>
    /// Returns lowercase names: Legendary gives "legend", and an unlisted value gives an empty
    /// string.
    /// </summary>
    public string ReverseConvert(Gamemanager.KindCard typeCard)
    {
        switch (typeCard)
        {
            case Gamemanager.KindCard.Common:
                return "common";
            case Gamemanager.KindCard.Rare:
                return "rare";
            case Gamemanager.KindCard.Epic:
                return "epic";
            case Gamemanager.KindCard.Legendary:
                return "legend";
            default:
                break;
        }
        return string.Empty;
    }
    /// <summary>
    /// Advances every offer entry whose idCard matches by one price step, up to the last step.
    /// Example: costs {100,150,200} give maxCountCanBuy 3; successive calls move the index 0→1
    /// (price 150), then 1→2 (price 200), and at 2 nothing changes. The entry is a class instance,
    /// so changing it updates the dictionary without reassignment. Both UI price texts and both
    /// files are then rewritten.
    /// </summary>
    public void UpdateCostCardInShop(int _cardId, string type, SIS.IAPItem root)
    {
        var keyList = DataSellCard.IdCostDictionary.Keys;
        foreach (int key in keyList)
        {
            var value = DataSellCard.IdCostDictionary[key];
            if (value.idCard == _cardId)
            {
                if (value.currrentIndexOfCost < value.maxCountCanBuy - 1)
                {
                    value.currrentIndexOfCost++;
                    // The type string is first passed through UltiGenerics.TypeItem, then mapped
                    // by Convert to pick the rarity's price list.
                    value.currentCost = DataCostCard.CostOfKindCard[Convert(UltiGenerics.TypeItem(type))][value.currrentIndexOfCost];
                    root.price[0].text = value.currentCost + string.Empty;
                    Singleton<GuiMenuController>.Instance.Shop.ConfirmBuyStep1.CostClaim.text = root.price[0].text;
                    SaveDataCostCard();
                    SaveDataSellCard();
                }
            }
        }
    }

    /// <summary>
    /// Limits deserialization to three groups of types: types from this game's assembly, primitives
    /// and string, and System.Collections.Generic types from the core library. Arrays are reduced
    /// to their element type, and generic types to their definition, before the check. Example:
    /// List&lt;int&gt;[] becomes List&lt;int&gt;, then List&lt;&gt;, which is accepted. A type name
    /// that does not resolve returns null, and any other type throws SerializationException.
    /// </summary>
    private sealed class CardDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null)
            {
                return null;
            }
            Type baseType = type;
            while (baseType.IsArray)
            {
                baseType = baseType.GetElementType();
            }
            if (baseType.IsGenericType)
            {
                baseType = baseType.GetGenericTypeDefinition();
            }
            bool isOwnType = baseType.Assembly == typeof(CardInShopController).Assembly;
            bool isSimpleType = baseType.IsPrimitive || baseType == typeof(string);
            bool isCollectionType = baseType.Assembly == typeof(object).Assembly && baseType.Namespace == "System.Collections.Generic";
            if (isOwnType || isSimpleType || isCollectionType)
            {
                return type;
            }
            throw new SerializationException("Unexpected type in card data: " + typeName);
        }
    }

    [Serializable]
    public class DataSellCardInShop
    {
        public Dictionary<int, DetailtDataCardInShop> IdCostDictionary;
    }
    [Serializable]
    public class DataCostOfCard
    {
        public Dictionary<Gamemanager.KindCard, List<int>> CostOfKindCard;
    }
    [Serializable]
    public class DetailtDataCardInShop
    {
        public Gamemanager.KindCard kindCard;
        public int idCard;
        public int currentCost;
        public bool isSoldOut;
        public int maxCountCanBuy;
        public int currrentIndexOfCost;
        public DetailtDataCardInShop(Gamemanager.KindCard kindCard, int idCard, int currentCost,bool isSoldOut, int maxCountCanBuy, int currnetIndexOfCost)
        {
            this.kindCard = kindCard;
            this.idCard = idCard;
            this.currentCost = currentCost;
            this.isSoldOut = isSoldOut;
            this.maxCountCanBuy = maxCountCanBuy;
            this.currrentIndexOfCost = currnetIndexOfCost;
        }
    }
}
