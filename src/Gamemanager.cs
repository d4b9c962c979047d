using System;
using System.Collections.Generic;
using System.Linq;
using MEC;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Kept across scenes from the loading scene ("EventHorizon"), which creates it: the game's data
/// tables, the player's progress (built from PlayerPrefs) and its saves, the shop and chest
/// rewards, and the running battle (energy, units on the field, towers, statuses, the enemy's
/// plan). Each time EventHorizon opens, the data is loaded again and the game goes on to the
/// menu, or to the tutorial scene its step needs.
/// </summary>
public class Gamemanager : Singleton<Gamemanager>
{
    /// <summary>
    /// Card rarities. CardInShopController saves them with BinaryFormatter, so the order must stay.
    /// </summary>
    public enum KindCard
    {
        Common,
        Rare,
        Epic,
        Legendary
    }

    #region PROPERTIES
    [Header("Data")]
    public Dictionary<int, EnemyData> Enemydata;
    /// <summary>
    /// Per card id, its levels: index 0 is level 1.
    /// </summary>
    public Dictionary<int, List<EnemyLevelData>> DatalevelEnemy;
    public Dictionary<int, NameEnemyData> NameEnemydata;
    /// <summary>
    /// Per spell card id, its levels: index 0 is level 1.
    /// </summary>
    public Dictionary<int, List<SpellData>> DataSpellCard;
    public Dictionary<int, TowerData> DataTowers;
    public Dictionary<int, TowerData> DataTowersTutorial;
    public Dictionary<int, CSVReaderTowerEnemyData.LevelTowerEnemy> LevelTowerEnemyGameplan;
    /// <summary>
    /// The enemy plan of the level LoadDataLevel loaded.
    /// </summary>
    public List<GamePlan> Gameplan;
    /// <summary>
    /// The shop tables are keyed by level band: levels 1-10 are band 1.
    /// </summary>
    public Dictionary<int, ChestInShopData> DataChestInShop;
    public Dictionary<int, CoinGemInChestShopData> DataCoinGemInChestShop;
    public Dictionary<int, SkillInfoData> DataSkillInfos;
    public InitialDataCreate InitialData = new InitialDataCreate();

    /// <summary>
    /// On this object or its children, so they last as long as it does.
    /// </summary>
    public ChestRewardController ChestReward;
    public ChestShopController ChestShop;
    public CardInShopController CardShopData;

    /// <summary>
    /// One per card id, at id - 1.
    /// </summary>
    [Header("Sprites")]
    public List<Sprite> IconEnemy;
    public List<Sprite> IconEnemyLock;
    /// <summary>
    /// One per rarity, in KindCard order.
    /// </summary>
    public List<Sprite> TypeBoderCardTall;
    public List<Sprite> TypeBoderCardShort;
    public List<Sprite> BackOfCard;
    public Sprite SpriteBlack;

    /// <summary>
    /// One unit prefab per card id, at id - 1.
    /// </summary>
    public GameObject[] CharacterPrefabs;

    [Header("Player")]
    public UserData UserData;
    /// <summary>
    /// Each card's level at id - 1; 0 for a card not owned.
    /// </summary>
    public int[] Level;
    /// <summary>
    /// Each map level's state at level - 1: 1 once the level's chest has been opened.
    /// </summary>
    public int[] StateMaps;
    public CloudSaveSystem cloudSaveSystem = new CloudSaveSystem();

    /// <summary>
    /// The cards of the shop chest being opened and how many copies of each.
    /// </summary>
    [Header("Shop")]
    public Dictionary<int, int> IdNumberCardEnemyChestInShop;
    public List<int> CoinForChestShop;
    public int MinValueRandomForAlgorithmChest = 20;
    /// <summary>
    /// True when the card offer was made new while loading, so a pending shop reset is not needed.
    /// </summary>
    [HideInInspector] public bool CheckInitAgain;
    /// <summary>
    /// Set when a new card offer was dealt while loading, so the menu starts the offer's refresh
    /// cooldown when the player comes back to it.
    /// </summary>
    [HideInInspector] public bool checkCooldownRefreshCardInShop;
    public AudioClip ClipBuyInShop;
    [Range(0f, 1f)] public float VolumeBuyInShop = 0.6f;

    [Header("Ads")]
    public bool IsShowAdsWhenClearBattle = true;
    public int RangeShowIntitialAds = 3;

    [Header("Battle")]
    public Energy EnergyPlayer = new Energy(10, 8, 1, 1f);
    public Energy EnergyEnemy = new Energy(10, 8, 1, 1f);
    /// <summary>
    /// Where each side's units come onto the field.
    /// </summary>
    public Vector3 StartPointPlayer;
    public Vector3 StartPointEnemy;
    /// <summary>
    /// The towers' positions, taken when the battle starts.
    /// </summary>
    [HideInInspector] public Vector3 TowerPlayerStart;
    [HideInInspector] public Vector3 TowerEnemyStart;
    /// <summary>
    /// Each side's units and tower on the field, by land (StaticDatagame.Target).
    /// </summary>
    public Dictionary<string, List<Transform>> PlayerDataPosition;
    public Dictionary<string, List<Transform>> EnemyDataPosition;
    /// <summary>
    /// The card id of each unit on the field, per side.
    /// </summary>
    public List<int> IdBattlePlayer;
    public List<int> IdBattleEnemy;
    [HideInInspector] public bool IsDefeat;

    private Transform _towerPlayer;
    private Transform _towerEnemy;
    private Dictionary<Character, HashSet<EnemyStates.CharacterStatus>> _status;
    private CoroutineHandle _gamePlanHandle;
    private Dictionary<string, int> _savedBundle;
    #endregion

    #region METHODS
    /// <summary>
    /// A second manager, brought by EventHorizon opening again, has the first one load the data
    /// again and leaves it in charge.
    /// </summary>
    protected override void Awake()
    {
        if (!KeepAcrossScenes())
        {
            Instance.LoadData();
            return;
        }
        SceneManager.sceneLoaded += OnSceneLoaded;
        Clear();
        LoadData();
        // The shop's purchases are answered by the IAP listener; its events are static, so once.
        FindObjectOfType<SIS.IAPListener>().Init();
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "EventHorizon")
        {
            LoaderSceneByNameEvent(SceneAfterTutorialCheck("Gameplay", "Menu"), null, false);
        }
    }

    /// <summary>
    /// A save bundle waiting in cloudSaveSystem, loaded from the cloud or from the local save (not
    /// the one last saved from here), is written to PlayerPrefs first, so the progress is built
    /// from it.
    /// </summary>
    private void LoadData()
    {
        if (cloudSaveSystem.m_defaultSaveBundle != null && cloudSaveSystem.m_defaultSaveBundle != _savedBundle)
        {
            ApplyBundle(cloudSaveSystem.m_defaultSaveBundle);
            cloudSaveSystem.m_defaultSaveBundle = null;
        }
        Enemydata = CSVReaderGameData.ReadByKey("Enemydata", row => new EnemyData(row));
        DatalevelEnemy = CSVReaderGameData.ReadListByKey("DatalevelEnemy", row => new EnemyLevelData(row));
        NameEnemydata = CSVReaderGameData.ReadByKey("NameEnemydata", row => new NameEnemyData(row));
        DataSpellCard = CSVReaderGameData.ReadListByKey("DataSpellCard", row => new SpellData(row));
        DataTowers = CSVReaderTowerData.Read("DataTowers");
        DataTowersTutorial = CSVReaderTowerData.Read("DataTowersTutorial");
        LevelTowerEnemyGameplan = CSVReaderTowerEnemyData.Read("LevelTowerEnemyGameplan");
        DataChestInShop = CSVReaderGameData.ReadByKey("DataChestInShop", row => new ChestInShopData(row));
        DataCoinGemInChestShop = CSVReaderGameData.ReadByKey("DataCoinGemInChestShop", row => new CoinGemInChestShopData(row));
        DataSkillInfos = CSVReaderGameData.ReadByKey("DataSkillInfos", row => new SkillInfoData(row));
        InitialData.DataChestRewards = CSVReaderGameData.ReadByKey("InitialData", row => new InitialDataCreate.DataChestReward(row));
        ChestReward.ChestData = CSVReaderGameData.ReadByKey("DataChest", row => new ChestData(row));
        ChestShop.ChestData = DataChestInShop;
        CardShopData.CardData = CSVReaderGameData.ReadByKey("DataCardInShop", row => new CardInShopData(row));

        LoadUserData();

        // The card offer and its prices are kept in files; without them a new offer is made.
        CardShopData.DataSellCard = new CardInShopController.DataSellCardInShop();
        CardShopData.DataCostCard = new CardInShopController.DataCostOfCard();
        CheckInitAgain = !CardShopData.CheckExistFile("/aprius.lu");
        checkCooldownRefreshCardInShop = CheckInitAgain;
        CardShopData.InitDataCardInShop(!CheckInitAgain);

        // A player past the last level keeps the last level's plan.
        LoadDataLevel(Mathf.Min(UserData.CurrentLevel, StaticDatagame.MaxMapCountInGame));
    }

    /// <summary>
    /// Guest progress lives in PlayerPrefs under the StaticDatagame keys: cards under a prefix plus
    /// the card id, deck slots under BattleDeck plus the deck (0-2) and the slot (1-6), map level
    /// states under CurrentLevel plus level - 1; the region last opened under CurrentRegion.
    /// </summary>
    private void LoadUserData()
    {
        if (!PlayerPrefs.HasKey(StaticDatagame.UserLevel))
        {
            CreateNewUser();
        }

        Dictionary<int, EnemyUserData> enemyUserData = new Dictionary<int, EnemyUserData>();
        List<int> cardNotBeFound = new List<int>();
        Level = new int[StaticDatagame.MaxEnemyCount];
        for (int id = 1; id <= StaticDatagame.MaxEnemyCount; id++)
        {
            Level[id - 1] = PlayerPrefs.GetInt(StaticDatagame.EnemyLevel + id);
            if (Level[id - 1] > 0)
            {
                enemyUserData.Add(id, new EnemyUserData(id, Level[id - 1], PlayerPrefs.GetInt(StaticDatagame.Enemycard + id), Enemydata[id].Type, Enemydata[id].TypeHero));
            }
            else
            {
                cardNotBeFound.Add(id);
            }
        }

        Dictionary<int, List<int>> battleDeck = new Dictionary<int, List<int>>();
        for (int deck = 0; deck < 3; deck++)
        {
            battleDeck.Add(deck, new List<int>());
            for (int slot = 1; slot <= StaticDatagame.MaxSlotBattleDeck; slot++)
            {
                battleDeck[deck].Add(PlayerPrefs.GetInt(StaticDatagame.BattleDeck + deck + "" + slot));
            }
        }

        StateMaps = new int[StaticDatagame.MaxMapCountInGame];
        for (int i = 0; i < StateMaps.Length; i++)
        {
            StateMaps[i] = PlayerPrefs.GetInt(StaticDatagame.CurrentLevel + i);
        }

        UserData = new UserData(PlayerPrefs.GetInt(StaticDatagame.UserLevel), PlayerPrefs.GetInt(StaticDatagame.UserCurrentExp),
            PlayerPrefs.GetInt(StaticDatagame.UserExpNeedUpgrade), PlayerPrefs.GetInt(StaticDatagame.CurrentLevel),
            PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap), PlayerPrefs.GetInt(StaticDatagame.Stamina),
            PlayerPrefs.GetInt(StaticDatagame.Coin), PlayerPrefs.GetInt(StaticDatagame.Gem), enemyUserData,
            PlayerPrefs.GetInt(StaticDatagame.BattleDeck), PlayerPrefs.GetInt(StaticDatagame.LastMapIndex), battleDeck, cardNotBeFound);
        StaticDatagame.CurrentRegionIndex = PlayerPrefs.GetInt(StaticDatagame.CurrentRegion, StaticDatagame.CurrentRegionIndex);
    }

    /// <summary>
    /// A new player starts at user level 1 on map level 1 with InitialData's coins, gems and cards
    /// (at level 1), and every battle deck holds those cards.
    /// </summary>
    private void CreateNewUser()
    {
        PlayerPrefs.SetInt(StaticDatagame.UserLevel, 1);
        PlayerPrefs.SetInt(StaticDatagame.UserCurrentExp, 0);
        PlayerPrefs.SetInt(StaticDatagame.UserExpNeedUpgrade, DataTowers[1].ExpUpgrade);
        PlayerPrefs.SetInt(StaticDatagame.CurrentLevel, 1);
        PlayerPrefs.SetInt(StaticDatagame.MaxLevelMap, 1);
        PlayerPrefs.SetInt(StaticDatagame.Stamina, StaticDatagame.MaxStamina);
        PlayerPrefs.SetInt(StaticDatagame.Coin, InitialData.Coin);
        PlayerPrefs.SetInt(StaticDatagame.Gem, InitialData.Gem);
        for (int i = 0; i < InitialData.Cards.Count; i++)
        {
            PlayerPrefs.SetInt(StaticDatagame.EnemyLevel + InitialData.Cards[i], 1);
            PlayerPrefs.SetInt(StaticDatagame.Enemycard + InitialData.Cards[i], 0);
            for (int deck = 0; deck < 3; deck++)
            {
                PlayerPrefs.SetInt(StaticDatagame.BattleDeck + deck + "" + (i + 1), InitialData.Cards[i]);
            }
        }
    }

    /// <summary>
    /// The PlayerPrefs keys that hold the player's progress.
    /// </summary>
    private static IEnumerable<string> SaveKeys()
    {
        string[] keys = { StaticDatagame.UserLevel, StaticDatagame.UserCurrentExp, StaticDatagame.UserExpNeedUpgrade, StaticDatagame.CurrentLevel,
            StaticDatagame.MaxLevelMap, StaticDatagame.Coin, StaticDatagame.Gem, StaticDatagame.Stamina, StaticDatagame.BattleDeck, StaticDatagame.LastMapIndex };
        foreach (string key in keys)
        {
            yield return key;
        }
        for (int i = 0; i < StaticDatagame.MaxMapCountInGame; i++)
        {
            yield return StaticDatagame.CurrentLevel + i;
        }
        for (int id = 1; id <= StaticDatagame.MaxEnemyCount; id++)
        {
            yield return StaticDatagame.EnemyLevel + id;
            yield return StaticDatagame.Enemycard + id;
            yield return StaticDatagame.EnemyCardStatus + id;
        }
        for (int deck = 0; deck < 3; deck++)
        {
            for (int slot = 1; slot <= StaticDatagame.MaxSlotBattleDeck; slot++)
            {
                yield return StaticDatagame.BattleDeck + deck + "" + slot;
            }
        }
    }

    /// <summary>
    /// Bundles the progress saved in PlayerPrefs for SaveToCloud and writes it to the local save.
    /// </summary>
    public void InitDataBundleToSave()
    {
        Dictionary<string, int> bundle = new Dictionary<string, int>();
        foreach (string key in SaveKeys())
        {
            if (PlayerPrefs.HasKey(key))
            {
                bundle.Add(key, PlayerPrefs.GetInt(key));
            }
        }
        _savedBundle = bundle;
        cloudSaveSystem.m_defaultSaveBundle = bundle;
        SaveLoadBinaryController.Save(bundle);
    }

    /// <summary>
    /// The bundle replaces the saved progress: a key it does not hold is deleted.
    /// </summary>
    private void ApplyBundle(Dictionary<string, int> bundle)
    {
        foreach (string key in SaveKeys())
        {
            if (bundle.ContainsKey(key))
            {
                PlayerPrefs.SetInt(key, bundle[key]);
            }
            else
            {
                PlayerPrefs.DeleteKey(key);
            }
        }
    }

    /// <summary>
    /// Called once the user level went up: the exp needed is the new level's.
    /// </summary>
    public void UpdateInfomationUser()
    {
        UserData.ExpNeedUpgrade = DataTowers[UserData.LevelUserInfomation].ExpUpgrade;
        PlayerPrefs.SetInt(StaticDatagame.UserExpNeedUpgrade, UserData.ExpNeedUpgrade);
    }

    /// <summary>
    /// The coins that upgrading the card from level (1-based) to level + 1 costs.
    /// </summary>
    public int GetCoinTarget(int enemyId, int level)
    {
        return (int)DatalevelEnemy[enemyId][level].coinUpgrade;
    }

    /// <summary>
    /// The copies the player holds of each card, 0 for a card not owned.
    /// </summary>
    public List<int> GetNumberCardInCardCollection(List<int> ids)
    {
        return ids.ConvertAll(id => UserData.IsNewcard(id) ? 0 : UserData.EnemyUserData[id].EnemyCard);
    }

    /// <summary>
    /// True when the card is in any of the battle decks.
    /// </summary>
    public bool ExistInBattleCard(int enemyId)
    {
        return UserData.BattleDeck.Values.Any(deck => deck.Contains(enemyId));
    }

    /// <summary>
    /// The unit of a card at a level, capped by the highest level allowed for the card's rarity.
    /// </summary>
    public CharacterData GetCharacterData(int idEnemy, int level, int maxLevelCommon, int maxLevelRare, int maxLevelEpic, int maxLevelLegend, CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindOfEnemy)
    {
        int[] maxLevels = { maxLevelCommon, maxLevelRare, maxLevelEpic, maxLevelLegend };
        int maxLevel = maxLevels[(int)Enum.Parse(typeof(KindCard), Enemydata[idEnemy].Type)];
        return GetCharacterData(idEnemy, Mathf.Min(level, maxLevel), direction, kindOfEnemy);
    }

    private CharacterData GetCharacterData(int idEnemy, int level, CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindOfEnemy)
    {
        EnemyData enemy = Enemydata[idEnemy];
        EnemyLevelData stats = DatalevelEnemy[idEnemy][level - 1];
        return new CharacterData
        {
            IdEnemy = idEnemy,
            EnemyLevel = level,
            KindofEnemy = kindOfEnemy,
            Direction = direction,
            CharacterLand = enemy.KindOfEnemy,
            TargetLand = enemy.TargetLand,
            CharacterType = enemy.CharacterType,
            AttackDamge = stats.damage,
            Health = (int)stats.health,
            CurrentHealth = (int)stats.health,
            Speed = enemy.MoveSpeed,
            CountDowntime = enemy.TimeBetweenAttack,
            AttackRange = enemy.AttackRange,
            IsAttackInRange = enemy.IsAttackInRange,
        };
    }
    #endregion

    #region Rewards and shop
    /// <summary>
    /// Loads the enemy plan of a map level (1-based).
    /// </summary>
    public void LoadDataLevel(int levelId)
    {
        Gameplan = CSVReaderGameData.ReadListByKey("Gameplan", row => new GamePlan(row))[levelId];
    }

    /// <summary>
    /// Draws the cards of the chosen map level's chest, with the chests RewardChest opens by
    /// default.
    /// </summary>
    public void LoadCardRewardLevel()
    {
        LoadCardRewardData(StaticDatagame.LevelId, RewardChest.KindOfChest.Wood, RewardChest.KindOfChest.Silver, RewardChest.KindOfChest.Gold);
    }

    /// <summary>
    /// Draws the cards of a level's chest: every tenth level opens kindOfChest10Level, every fifth
    /// kindOfChest5Level, the others kindOfChest.
    /// </summary>
    public void LoadCardRewardData(int level, RewardChest.KindOfChest kindOfChest, RewardChest.KindOfChest kindOfChest5Level, RewardChest.KindOfChest kindOfChest10Level)
    {
        InitialDataCreate.DataChestReward reward = InitialData.GetDataChestReward(level);
        RewardChest.KindOfChest kind = level % 10 == 0 ? kindOfChest10Level : level % 5 == 0 ? kindOfChest5Level : kindOfChest;
        List<int> count = reward.NumberCard;
        List<int> max = reward.MaxNumberCard;
        Dictionary<int, int> cards;
        switch (kind)
        {
            case RewardChest.KindOfChest.Wood:
                cards = ChestReward.WoodChest(count[0], count[1], count[2], count[3], max[0], max[1], max[2], max[3]);
                break;
            case RewardChest.KindOfChest.Silver:
                cards = ChestReward.SilverChest(count[0], count[1], count[2], count[3], max[0], max[1], max[2], max[3]);
                break;
            default:
                cards = ChestReward.GoldChest(count[0], count[1], count[2], count[3], max[0], max[1], max[2], max[3]);
                break;
        }
        reward.EnemyIds = cards.Keys.ToList();
        reward.NumberEnemies = cards.Values.ToList();
    }

    public void LoadCoinAndExpRewardData(int level)
    {
        InitialDataCreate.DataChestReward reward = InitialData.GetDataChestReward(level);
        reward.Coins = new List<int> { reward.Coin };
        reward.Exps = new List<int> { reward.Exp };
    }

    /// <summary>
    /// The shop chests follow the band of the highest level reached, as the chest's information
    /// shows.
    /// </summary>
    private int ShopBand()
    {
        return (PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap) - 1) / 10 + 1;
    }

    public void LoadCoinWithChestInShop(RewardChest.KindOfChest kindChest)
    {
        CoinGemInChestShopData data = DataCoinGemInChestShop[ShopBand()];
        switch (kindChest)
        {
            case RewardChest.KindOfChest.Wood:
                CoinForChestShop = new List<int> { data.FreeChestCoin };
                break;
            case RewardChest.KindOfChest.Silver:
                CoinForChestShop = new List<int> { data.RareChestCoin };
                break;
            case RewardChest.KindOfChest.Gold:
                CoinForChestShop = new List<int> { data.EpicChestCoin };
                break;
            default:
                CoinForChestShop = new List<int> { data.LegendaryChestCoin };
                break;
        }
    }

    /// <summary>
    /// The chest shows no gem card, so its gems are paid here.
    /// </summary>
    public void LoadGemWithChestInShop(RewardChest.KindOfChest kindChest)
    {
        CoinGemInChestShopData data = DataCoinGemInChestShop[ShopBand()];
        int gem;
        switch (kindChest)
        {
            case RewardChest.KindOfChest.Wood:
                gem = data.FreeChestGem;
                break;
            case RewardChest.KindOfChest.Silver:
                gem = data.RareChestGem;
                break;
            case RewardChest.KindOfChest.Gold:
                gem = data.EpicChestGem;
                break;
            default:
                gem = data.LegendaryChestGem;
                break;
        }
        SIS.DBManager.IncreaseFunds(StaticDatagame.Gem, gem);
        UserData.Gem = SIS.DBManager.GetFunds(StaticDatagame.Gem);
    }

    /// <summary>
    /// Each NumberCard list of the shop table is [number of cards, copies shared among them].
    /// </summary>
    public void LoadCardRewardDataShop(RewardChest.KindOfChest kindChest)
    {
        ChestInShopData data = DataChestInShop[ShopBand()];
        switch (kindChest)
        {
            case RewardChest.KindOfChest.Wood:
                IdNumberCardEnemyChestInShop = ChestShop.WoodChest(data.NumberCardCommon[0], data.NumberCardRare[0], data.NumberCardEpic[0], data.NumberCardLegend[0],
                    data.NumberCardCommon[1], data.NumberCardRare[1], data.NumberCardEpic[1], data.NumberCardLegend[1]);
                break;
            case RewardChest.KindOfChest.Silver:
                IdNumberCardEnemyChestInShop = ChestShop.SilverChest(data.NumberCardCommonChestRare[0], data.NumberCardRareChestRare[0], data.NumberCardEpicChestRare[0], data.NumberCardLegendChestRare[0],
                    data.NumberCardCommonChestRare[1], data.NumberCardRareChestRare[1], data.NumberCardEpicChestRare[1], data.NumberCardLegendChestRare[1]);
                break;
            case RewardChest.KindOfChest.Gold:
                IdNumberCardEnemyChestInShop = ChestShop.GoldChest(data.NumberCardCommonChestEpic[0], data.NumberCardRareChestEpic[0], data.NumberCardEpicChestEpic[0], data.NumberCardLegendChestEpic[0],
                    data.NumberCardCommonChestEpic[1], data.NumberCardRareChestEpic[1], data.NumberCardEpicChestEpic[1], data.NumberCardLegendChestEpic[1]);
                break;
            default:
                IdNumberCardEnemyChestInShop = ChestShop.MagicChest(data.NumberCardCommonChestLegend[0], data.NumberCardRareChestLegend[0], data.NumberCardEpicChestLegend[0], data.NumberCardLegendChestLegend[0],
                    data.NumberCardCommonChestLegend[1], data.NumberCardRareChestLegend[1], data.NumberCardEpicChestLegend[1], data.NumberCardLegendChestLegend[1]);
                break;
        }
    }
    #endregion

    #region Scene flow
    /// <summary>
    /// Until the tutorial is done (or skipped) a tutorial battle step opens the tutorial version of
    /// gameplayScene and any other step the tutorial version of menuScene; then menuScene opens.
    /// </summary>
    public void CheckTutorial(string gameplayScene, string menuScene, bl_SceneLoader loader)
    {
        LoaderSceneByNameEvent(SceneAfterTutorialCheck(gameplayScene, menuScene), loader, true);
    }

    private string SceneAfterTutorialCheck(string gameplayScene, string menuScene)
    {
        if (TutorialController.Instance.StateTutorial == TutorialController.TutorialState.DONE || InitialData.IsSkipTutorial)
        {
            return menuScene;
        }
        switch (TutorialController.Instance.Step)
        {
            case TutorialController.StepProgress.Battle:
            case TutorialController.StepProgress.Battle2:
            case TutorialController.StepProgress.Battle3:
                return gameplayScene + "Tutorial";
            default:
                return menuScene + "Tutorial";
        }
    }

    /// <summary>
    /// Opens the scene through the loader's loading screen, or, with isUsingLoader false, straight
    /// away (loader is then not used).
    /// </summary>
    public void LoaderSceneByNameEvent(string sceneName, bl_SceneLoader loader, bool isUsingLoader)
    {
        if (isUsingLoader)
        {
            loader.LoadLevel(sceneName);
        }
        else
        {
            SceneManager.LoadScene(sceneName);
        }
    }
    #endregion

    #region Battle
    public void InitEnergy(int maxEnergyPlayer, int currentEnergyPlayer, float speedChargePlayer, float timeChargePlayer, int maxEnergyEnemy, int currentEnergyEnemy, float speedChargeEnemy, float timeChargeEnemy)
    {
        EnergyPlayer = new Energy(maxEnergyPlayer, currentEnergyPlayer, speedChargePlayer, timeChargePlayer);
        EnergyEnemy = new Energy(maxEnergyEnemy, currentEnergyEnemy, speedChargeEnemy, timeChargeEnemy);
    }

    /// <summary>
    /// Puts the scene's two towers (tagged Tower, their side in their Character data) on the
    /// field with the health the battle screen shows: the player's tower at the user level, the
    /// enemy's at the level the map level gives it (from the tutorial table in the first tutorial
    /// battle).
    /// </summary>
    public void StartGame()
    {
        Clear();
        bool isFirstTutorialBattle = SceneManager.GetActiveScene().name == "GameplayTutorial" && TutorialController.Instance.Step == TutorialController.StepProgress.Battle;
        foreach (GameObject tower in GameObject.FindGameObjectsWithTag(StaticDatagame.TowerTag))
        {
            CharacterData data = tower.GetComponent<Character>().Data;
            if (data.KindofEnemy == CharacterData.KindOfEnemy.Player)
            {
                _towerPlayer = tower.transform;
                TowerPlayerStart = tower.transform.position;
                data.Health = DataTowers[UserData.LevelUserInfomation].Health;
            }
            else
            {
                _towerEnemy = tower.transform;
                TowerEnemyStart = tower.transform.position;
                int levelTower = LevelTowerEnemyGameplan[UserData.CurrentLevel].GSLevelTower;
                data.Health = isFirstTutorialBattle ? DataTowersTutorial[levelTower].Health : DataTowers[levelTower].Health;
            }
            data.CurrentHealth = data.Health;
            DataPosition(data.KindofEnemy)[StaticDatagame.GroundName].Add(tower.transform);
        }
    }

    /// <summary>
    /// The enemy plays its plan's cards in order, again from the first after the last: each one
    /// TimeDelay seconds after the one before, once the enemy has the card's energy.
    /// </summary>
    public void StartGamePlan()
    {
        _gamePlanHandle = Timing.RunCoroutine(_PlayGamePlan());
    }

    private IEnumerator<float> _PlayGamePlan()
    {
        for (int i = 0; ; i++)
        {
            GamePlan plan = Gameplan[i % Gameplan.Count];
            yield return Timing.WaitForSeconds(plan.TimeDelay);
            while (StaticDatagame.IsPause || EnergyEnemy.CurrentEnergy < Enemydata[plan.IdEnemy].Mana)
            {
                yield return Timing.WaitForOneFrame;
            }
            EnergyEnemy.CurrentEnergy -= (int)Enemydata[plan.IdEnemy].Mana;
            CreateCharacter(StartPointEnemy, plan.IdEnemy, plan.LevelEnemy, CharacterData.MovingDirection.Right, CharacterData.KindOfEnemy.Enemy);
        }
    }

    /// <summary>
    /// Ends the battle's bookkeeping: the enemy plan stops and the field is empty.
    /// </summary>
    public void Clear()
    {
        Timing.KillCoroutines(_gamePlanHandle);
        PlayerDataPosition = NewDataPosition();
        EnemyDataPosition = NewDataPosition();
        IdBattlePlayer = new List<int>();
        IdBattleEnemy = new List<int>();
        _status = new Dictionary<Character, HashSet<EnemyStates.CharacterStatus>>();
    }

    private static Dictionary<string, List<Transform>> NewDataPosition()
    {
        Dictionary<string, List<Transform>> positions = new Dictionary<string, List<Transform>>();
        foreach (string land in StaticDatagame.Target)
        {
            positions.Add(land, new List<Transform>());
        }
        return positions;
    }

    private Dictionary<string, List<Transform>> DataPosition(CharacterData.KindOfEnemy kindOfEnemy)
    {
        return kindOfEnemy == CharacterData.KindOfEnemy.Player ? PlayerDataPosition : EnemyDataPosition;
    }

    private IEnumerable<Transform> AllUnits()
    {
        return PlayerDataPosition.Values.Concat(EnemyDataPosition.Values).SelectMany(units => units);
    }

    /// <summary>
    /// Brings a card's unit onto the field for its side. The prefabs face +x, so a unit going the
    /// other way is mirrored, as MutaneController does when a unit changes side.
    /// </summary>
    private Transform CreateCharacter(Vector3 position, int idEnemy, int level, CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindOfEnemy)
    {
        GameObject unit = Instantiate(CharacterPrefabs[idEnemy - 1], position, Quaternion.identity);
        if (direction == CharacterData.MovingDirection.Right)
        {
            Vector3 scale = unit.transform.localScale;
            unit.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
        }
        Character character = unit.GetComponent<Character>();
        character.Data = GetCharacterData(idEnemy, level, direction, kindOfEnemy);
        DataPosition(kindOfEnemy)[character.Data.CharacterLand].Add(unit.transform);
        (kindOfEnemy == CharacterData.KindOfEnemy.Player ? IdBattlePlayer : IdBattleEnemy).Add(idEnemy);
        return unit.transform;
    }

    /// <summary>
    /// A card the player plays at x on the field, at the card's level: its unit comes onto the
    /// ground there, or its spell is cast there.
    /// </summary>
    public void CreateCardPlayer(float x, int idEnemy)
    {
        // Once a tower has fallen the battle is over and a card plays nothing.
        if (_towerPlayer.GetComponent<Character>().Data.CurrentHealth <= 0 || _towerEnemy.GetComponent<Character>().Data.CurrentHealth <= 0)
        {
            return;
        }
        Vector3 position = new Vector3(x, StartPointPlayer.y, StartPointPlayer.z);
        int level = UserData.EnemyUserData[idEnemy].EnemyLevel;
        if (Enemydata[idEnemy].KindOfEnemy != "Spell")
        {
            CreateCharacter(position, idEnemy, level, CharacterData.MovingDirection.Left, CharacterData.KindOfEnemy.Player);
            return;
        }
        GameObject spell = Instantiate(CharacterPrefabs[idEnemy - 1], position, Quaternion.identity);
        spell.GetComponent<Character>().Data = GetCharacterData(idEnemy, level, CharacterData.MovingDirection.Left, CharacterData.KindOfEnemy.Player);
        foreach (BaseSpell baseSpell in spell.GetComponents<BaseSpell>())
        {
            baseSpell.Active(Vector2.zero, CharacterData.KindOfEnemy.Player);
        }
    }

    /// <summary>
    /// A shadow copy or summon: the card's unit with the given damage and health.
    /// </summary>
    public Transform CreatGameObjectKageBushin(Vector3 position, int idEnemy, int level, int damage, int health, CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindOfEnemy)
    {
        Transform unit = CreateCharacter(position, idEnemy, level, direction, kindOfEnemy);
        CharacterData data = unit.GetComponent<Character>().Data;
        data.AttackDamge = damage;
        data.Health = health;
        data.CurrentHealth = health;
        // A copy calls no copies of its own (the skill does nothing at 0 percent).
        KageBushinNoJutsuSkillInTarget kageBushin = unit.GetComponent<KageBushinNoJutsuSkillInTarget>();
        if (kageBushin != null)
        {
            kageBushin.ActiveSkillPercent = 0f;
        }
        return unit;
    }

    public Transform CreateGameObjectNecromancer(Vector3 position, int idEnemy, int level, CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindOfEnemy)
    {
        return CreateCharacter(position, idEnemy, level, direction, kindOfEnemy);
    }

    /// <summary>
    /// The tower the units of kindOfEnemy attack: the other side's.
    /// </summary>
    public Transform GetTowerTranform(CharacterData.KindOfEnemy kindOfEnemy)
    {
        return kindOfEnemy == CharacterData.KindOfEnemy.Player ? _towerEnemy : _towerPlayer;
    }

    public void AddStatus(EnemyStates.CharacterStatus status, Character character)
    {
        if (!_status.ContainsKey(character))
        {
            _status.Add(character, new HashSet<EnemyStates.CharacterStatus>());
        }
        _status[character].Add(status);
    }

    public bool CheckStatus(EnemyStates.CharacterStatus status, Character character)
    {
        return _status.ContainsKey(character) && _status[character].Contains(status);
    }

    public void RemoveStatus(EnemyStates.CharacterStatus status, Character character)
    {
        if (_status.ContainsKey(character))
        {
            _status[character].Remove(status);
        }
    }

    /// <summary>
    /// Takes the unit (of side kindOfEnemy) off the field while it is away: no one can target it
    /// and it is not drawn.
    /// </summary>
    public void HideCharacter(Transform character, CharacterData.KindOfEnemy kindOfEnemy)
    {
        DataPosition(kindOfEnemy)[character.GetComponent<Character>().Data.CharacterLand].Remove(character);
        character.GetComponent<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// Brings a hidden unit back, unless it died meanwhile.
    /// </summary>
    public void RealseAgainCharacter(Transform character, CharacterData.KindOfEnemy kindOfEnemy)
    {
        character.GetComponent<MeshRenderer>().enabled = true;
        CharacterData data = character.GetComponent<Character>().Data;
        if (data.State.CurrentState != EnemyStates.CharacterConditions.Dead)
        {
            DataPosition(kindOfEnemy)[data.CharacterLand].Add(character);
        }
    }

    /// <summary>
    /// While a unit wears another shape, its own body is not drawn.
    /// </summary>
    public void TrasformShapeCharacter(Transform character, CharacterData.KindOfEnemy kindOfEnemy)
    {
        character.GetComponent<MeshRenderer>().enabled = false;
    }

    public void ResetTrasformShapeCharacter(Transform character, CharacterData.KindOfEnemy kindOfEnemy)
    {
        character.GetComponent<MeshRenderer>().enabled = true;
    }

    /// <summary>
    /// At the end of a battle every unit and tower stops where it is.
    /// </summary>
    public void FrozenAllMap()
    {
        foreach (Transform unit in AllUnits())
        {
            unit.GetComponent<Character>().Data.State.ChangeState(EnemyStates.CharacterConditions.Frozen);
            unit.GetComponent<SkeletonAnimation>().timeScale = 0;
        }
    }

    /// <summary>
    /// Once the battle is decided no hit lands any more.
    /// </summary>
    public void TurnOffHitAttackAllMap()
    {
        foreach (DamageOnTouch damageOnTouch in FindObjectsOfType<DamageOnTouch>())
        {
            damageOnTouch.GetComponent<Collider2D>().enabled = false;
        }
    }

    /// <summary>
    /// The animation's length in seconds at the skeleton's speed; 0 when it has none of that name.
    /// </summary>
    public float GetDurationAnimation(string animationName, SkeletonAnimation skeletonAnimation)
    {
        var animation = skeletonAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(animationName);
        return animation == null ? 0 : animation.Duration / skeletonAnimation.timeScale;
    }

    public float GetDurationAnimation(string animationName, AnimationController animationController)
    {
        for (int i = 0; i < animationController.AnimationName.Length; i++)
        {
            if (animationController.AnimationName[i] == animationName)
            {
                return animationController.AnimationDuration[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// The point at t (0 to 1) on the quadratic Bezier curve from start to end bent toward control.
    /// </summary>
    public Vector2 MBezier2(Vector2 start, Vector2 control, Vector2 end, float t)
    {
        float u = 1 - t;
        return u * u * start + 2 * u * t * control + t * t * end;
    }
    #endregion

    #region Audio
    /// <summary>
    /// Plays a sound effect at position, at volume times the effects volume, unless effects are
    /// off.
    /// </summary>
    public void PlayAudio(AudioClip clip, float volume, Vector3 position, bool isLoop = false)
    {
        if (clip == null)
        {
            return;
        }
        float sfxVolume = SoundManager.Instance.SfxVolume;
        SoundManager.Instance.SfxVolume = sfxVolume * volume;
        SoundManager.Instance.PlaySound(clip, position, isLoop);
        SoundManager.Instance.SfxVolume = sfxVolume;
    }

    public void PlayAudioBuyInShop(Vector3 position)
    {
        PlayAudio(ClipBuyInShop, VolumeBuyInShop, position);
    }
    #endregion
}
