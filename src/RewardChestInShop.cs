/*
 * Handles a chest bought in the shop, reusing the reveal and summary flow of RewardChest with only
 * card and coin slots. OnEnable fills DataChest from Gamemanager's shop chest data, with no
 * experience, and sets the background for KindOfChests. Card counts come from
 * IdNumberCardEnemyChestInShop per enemy, and coin cards are spawned fresh and refresh the shop's
 * coin displays. Finishing does not advance levels: CompleteOpenChest clears the recorded lists
 * and turns btn into a close button that tears down the summary, restores the shop and saves to
 * the cloud.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class RewardChestInShop : RewardChest
{
    [Header("Setting")]
    int MaxCardInchest;
    public ConfirmController ConfirmController1;
    public ConfirmController ConfirmController2;
    public PopupImagniationController ConfirmController3;
    public  List<Sprite> ListSpriteMapOpenChests;
    public Image BackgroundMapOpenChest;

    [HideInInspector] public DataChestShop dataChestShop;
    
    /// <summary>
    /// Describes a shop chest as per-key lists of card ids, rates and counts, plus coin and gem
    /// amounts. The full constructor stores the given dictionaries themselves, not copies.
    /// </summary>
    public class DataChestShop
    {
        public int indexLines;

        public Dictionary<string, List<int>> IdCards = new Dictionary<string, List<int>>();
        public Dictionary<string, List<int>> RateCards = new Dictionary<string, List<int>>();
        public Dictionary<string, List<int>> CountCards = new Dictionary<string, List<int>>();

        public int coins;
        public int gems;

        public DataChestShop()
        {

        }

        public DataChestShop(int index, Dictionary<string, List<int>> IdCards, Dictionary<string, List<int>> RateCards, Dictionary<string, List<int>> CountCards, int coin, int gem)
        {
            indexLines = index;
            this.IdCards = IdCards;
            this.RateCards = RateCards;
            this.CountCards = CountCards;
            this.coins = coin;
            this.gems = gem;
        }
    }
    protected override void Start()
    {
        base.Start();
        
    }
    /// <summary>
    /// Uses the same slot order as the base but has no experience slots, and looks up each card's
    /// count by enemy id in IdNumberCardEnemyChestInShop instead of DataChest. Both branches behave
    /// the same.
    /// </summary>
    public override void NextPlay()
    {
        if(_checkDataChest)//có data sẵn
        {
            if (index < MaxTurnGetcard)
            {
                int enemyId = ReturnEnemyId(index);
                int countCard = Gamemanager.Instance.IdNumberCardEnemyChestInShop[enemyId];
                if (Gamemanager.Instance.UserData.IsNewcard(enemyId))//nếu mới
                {
                    Gamemanager.Instance.UserData.AddNewCard(enemyId, countCard);
                    CreateCard(enemyId, countCard, true);
                
                }
                else
                {
                    Gamemanager.Instance.UserData.UpdateData(enemyId, countCard);
                    CreateCard(enemyId, countCard, false);
                }
            
            }
            else if(index< MaxTurnGetcard + MaxTurnGetCoin)//coin
            {
                CreatCoinCard(ReturnCoinReward());
            }
            
        }else{
            if (index < MaxTurnGetcard)
            {
                int enemyId = ReturnEnemyId(index);
                int countCard = Gamemanager.Instance.IdNumberCardEnemyChestInShop[enemyId];
                if (Gamemanager.Instance.UserData.IsNewcard(enemyId))//nếu mới
                {
                    Gamemanager.Instance.UserData.AddNewCard(enemyId, countCard);
                    CreateCard(enemyId, countCard, true);
                
                }
                else
                {
                    Gamemanager.Instance.UserData.UpdateData(enemyId, countCard);
                    CreateCard(enemyId, countCard, false);
                }
            
            }
            else if(index< MaxTurnGetcard + MaxTurnGetCoin)//coin
            {
                CreatCoinCard(ReturnCoinReward());
            }
        
        }
        
            
        
            
    }
    /// <summary>
    /// Differs from the base only in never forcing the new flag in the tutorial scene; it still
    /// records the card and advances index.
    /// </summary>
    protected override void CreateCard(int enemyId, int countCard = 2,bool isNew = false)
    {
        ChestImage.OpenChest();

        GameObject newCard = Instantiate(CardPrefab, chest.GetComponent<RectTransform>().anchoredPosition, Quaternion.identity);
        newCard.transform.SetParent(this.transform, false);
        
        EnemyUserData enemyUserData = Gamemanager.Instance.UserData.EnemyUserData[enemyId];
        int cardUpgrade = 0;
        if (enemyUserData.EnemyLevel < Gamemanager.Instance.DatalevelEnemy[enemyUserData.EnemyId].Count)
        {
            cardUpgrade = (int)Gamemanager.Instance.DatalevelEnemy[enemyUserData.EnemyId][enemyUserData.EnemyLevel].cardUpgrade;
        }

        newCard.GetComponent<ChestCardata>().SetUp(enemyId, Gamemanager.Instance.Enemydata[enemyId].Type, enemyUserData.EnemyLevel, countCard, enemyUserData.EnemyCard, cardUpgrade,isNew);
        
        PreviousCardShow = newCard;

        _cardCollectionData.Add(new Data(enemyId, countCard, Gamemanager.Instance.Enemydata[enemyId].Type,isNew));
        index++;
        
    }

    /// <summary>
    /// Overwrites DataChest's lists on every enable: enemy ids come from the shop dictionary's
    /// keys, coins from CoinForChestShop, and the experience list is empty, so MaxTurnGetExp is 0.
    /// </summary>
    protected override void OnEnable()
    {
        DataChest.EnemyIds = UltiGenerics.GetKeysDictionary(Gamemanager.Instance.IdNumberCardEnemyChestInShop);
        DataChest.Coins = Gamemanager.Instance.CoinForChestShop;
        DataChest.Exps = new List<int>();
        if(DataChest != null)
        {
            if (Gamemanager.Instance.StateMaps[Gamemanager.Instance.UserData.CurrentLevel - 1] != 1)
            {
                MaxTurnGetcard = DataChest.EnemyIds.Count;
            }
            else
            {
                MaxTurnGetcard = 0;
            }
            
            MaxTurnGetCoin = DataChest.Coins.Count;
            MaxTurnGetExp = 0;
            _checkDataChest = true; 
        }
        else
        {
            
        }
        // Replays the "Scale001" DOTween animation on the first grandchild each time the panel
        // opens.
        transform.GetChild(0).GetChild(0).GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("Scale001");
        // The five kinds map in order to ListSpriteMapOpenChests indexes 0 to 4, so the list needs
        // five sprites.
        switch(KindOfChests)
        {
            case KindOfChest.Wood:
                BackgroundMapOpenChest.sprite = ListSpriteMapOpenChests[0];
                break;
            case KindOfChest.Silver:
                BackgroundMapOpenChest.sprite = ListSpriteMapOpenChests[1];
                break;
            case KindOfChest.Gold:
                BackgroundMapOpenChest.sprite = ListSpriteMapOpenChests[2];
                break;
            case KindOfChest.Magic:
                BackgroundMapOpenChest.sprite = ListSpriteMapOpenChests[3];
                break;
            case KindOfChest.SuperMagic:
                BackgroundMapOpenChest.sprite = ListSpriteMapOpenChests[4];
                break;
            default: break;
        }
    }
    /// <summary>
    /// Spawns a new coin card, credits the coins at once, and refreshes the user info and the
    /// shop's coin label from the stored funds.
    /// </summary>
    protected override void CreatCoinCard(int value)
    {
        ChestImage.OpenChest();
        
        GameObject newCard = Instantiate(CoinCardPrefab, chest.GetComponent<RectTransform>().anchoredPosition, Quaternion.identity);
        newCard.GetComponent<CoinCardData>().SetData(value);
        newCard.transform.SetParent(this.transform, false);
        
        _coinCardCollectionData.Add(value);
        SIS.DBManager.IncreaseFunds(StaticDatagame.Coin, value);
        GuiMenuController.Instance.InfomationUserController.SetData();
        GuiMenuController.Instance.Shop.CoinAmount.text = SIS.DBManager.GetFunds(StaticDatagame.Coin) + string.Empty;
        index++;
        PreviousCardShow = newCard;
    }

    /// <summary>
    /// Spawns and records an experience card; no experience is granted here.
    /// </summary>
    protected override void CreatExpCard(int value)
    {
        ChestImage.OpenChest();

        GameObject ExpCard = Instantiate(ExPCardPreFab, chest.GetComponent<RectTransform>().anchoredPosition, Quaternion.identity);
        ExpCard.GetComponent<ExpCardData>().SetData(value);

        ExpCard.transform.SetParent(this.transform, false);
        _expCardCollectionData.Add(value);
        index++;
        PreviousCardShow = ExpCard;
    }
    /// <summary>
    /// The total excludes experience slots, and finishing only opens the summary: there is no x2
    /// button and no level progress.
    /// </summary>
    public override  bool CheckDoneOpenChest()//được gọi khi done show 1 card
    {
        if (index == (MaxTurnGetcard + MaxTurnGetCoin))
        {
            index = 0;
            if (Content.activeInHierarchy == false)
            {
                ChestAnimation.onClick.RemoveAllListeners();
                btn.onClick.RemoveAllListeners();
                Content.SetActive(true);
                LastShow();
            }

            return true;
        }
            
        return false;
    }
//rương trong shop
    public override void NextPlay2()
    {
        // Ends with this class's CompleteOpenChest instead of the WinController.
        if (index == (MaxTurnGetcard + MaxTurnGetCoin))
        {
            index = 0;
            CompleteOpenChest();
            return;
        }

        if (index < MaxTurnGetcard)
        {
            CreateCard2();
            return;
        }

        if (index < (MaxTurnGetcard + MaxTurnGetCoin))
        {
            CreateCoinCard2();
            return;
        }
    }
    /// <summary>
    /// Resets for the next purchase: fresh lists, so the next summary reads from index 0 again, and
    /// btn wired only to TaskOnClick.
    /// </summary>
    public void CompleteOpenChest()
    {
        btn.onClick.RemoveAllListeners();
        ChestAnimation.onClick.RemoveAllListeners();
        btn.interactable = true;
        btn.onClick.AddListener(TaskOnClick);
        _cardCollectionData = new List<Data>();
        _coinCardCollectionData = new List<int>();
        _expCardCollectionData = new List<int>();
    }
    /// <summary>
    /// Removes every summary entry, resets the chest button to local y 681, shows the shop and both
    /// bars again, and hides the confirm popups and the buy-chest object. It then builds the save
    /// bundle before sending it to the cloud. Clearing btn's listeners last makes the close run
    /// once.
    /// </summary>
    private void TaskOnClick()
    {
        int childcount = contentTransform.childCount;
        for (var i = (childcount - 1); i >= 0; i--)
        {
            Destroy(contentTransform.GetChild(i).gameObject);
        }
        Content.SetActive(false);
        ChestAnimation.transform.localPosition = new Vector3(ChestAnimation.transform.localPosition.x, 681f, 0f);
        GuiMenuController.Instance.Shop.gameObject.SetActive(true);
        GuiMenuController.Instance.PayBackInfomationTopBar(0f);
        GuiMenuController.Instance.PayBackButtonControllerBottomBar(0f);
        ChestAnimation.gameObject.SetActive(false);
        ConfirmController3.gameObject.SetActive(false);
        ConfirmController1.gameObject.SetActive(false);
        ConfirmController2.gameObject.SetActive(false);
        GuiMenuController.Instance.ShopBuyChestObject.gameObject.SetActive(false);
        Gamemanager.Instance.InitDataBundleToSave();
        Gamemanager.Instance.cloudSaveSystem.SaveToCloud();
        
        btn.onClick.RemoveAllListeners();
    }
}
