/*
 * Runs the reward-chest opening after a level. Each click reveals one reward, first the card
 * slots, then the coin slots, then the experience slots; after that a summary screen replays every
 * revealed item and finishes the level. OnEnable sizes the three slot ranges from DataChest,
 * LoadDataRewards wires the clicks, and NextPlay picks what to reveal from the static index, which
 * every Create method advances. Once every slot is shown, CheckDoneOpenChest resets index to 0,
 * opens Content and starts LastShow, so the summary methods reuse index to walk the recorded lists
 * in the same order. Coins are credited as they are revealed, experience only during the summary.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using MEC;
using DG.Tweening;
using Firebase.Analytics;

public class RewardChest : MonoBehaviour
{
    public enum KindOfChest
    {
        Wood ,
        Silver,
        Gold,
        Magic ,
        SuperMagic,
    }
    public GameObject chest;
    public GameObject CardPrefab;
    public GameObject CardPrefabShow;
    public GameObject CoinCardPrefab;
    public GameObject CoinCardPrefabShow;
    public GameObject ExPCardPreFab;
    public GameObject ExPCardPrefabShow;
    public GameObject CoinNumber1;
    public GameObject ExpNumber1;
    public Dictionary<string, List<Sprite>> ChestStateSprite = new Dictionary<string, List<Sprite>>();
    public GameObject Content;
    public Transform contentTransform;
    public Button ChestAnimation;
    public GameObject ChestWoodMap;
    public GameObject ChestGoldMap;
    /// <summary>
    /// These are only defaults. Whenever DataChest is set, OnEnable replaces all three slot counts
    /// with the lengths of DataChest's lists.
    /// </summary>
    public int MaxTurnGetcard = 2;
    public int MaxTurnGetCoin = 1;
    public int MaxTurnGetExp = 1;
    
    public KindOfChest KindOfChest5Level = KindOfChest.Silver;
    public KindOfChest KindOfChest10Level = KindOfChest.Gold;
    /// <summary>
    /// This field is static, so one counter is shared by every RewardChest and subclass instance.
    /// It is the current slot during the reveal and, after being reset to 0, the current summary
    /// entry.
    /// </summary>
    protected static int index = 0;
    public GameObject PreviousCardShow;
    /// <summary>
    /// LastShow reads this flag: when it is true, the last revealed card is destroyed before the
    /// summary begins, and the flag is cleared.
    /// </summary>
    [HideInInspector] public bool IsDoneShow = false;
    [HideInInspector] public bool IsShowing = false;
    

    public KindOfChest KindOfChests;

    /// <summary>
    /// Record of one revealed card, kept so CreateCard2 can rebuild it in the summary with the same
    /// id, count, type and new flag.
    /// </summary>
    protected class Data
    {
        public int EnemyId;
        public int Count;
        public string Type;
        public bool isNewCard;
        public Data(int enemyId, int count, string type, bool isNew)
        {
            EnemyId = enemyId;
            Count = count;
            Type = type;
            isNewCard = isNew;
        }
    }

    public Button BtnX2Coins;
    public Button BtnNextMenu;
    /// <summary>
    /// When true, the finished chest shows BtnX2Coins, which offers the summed coins again in
    /// exchange for watching a rewarded video.
    /// </summary>
    public bool HasUsingButtonX2Coin = false;
    protected List<Data> _cardCollectionData;
    protected List<int> _coinCardCollectionData;
    protected List<int> _expCardCollectionData;
    protected bool _checkDataChest = false;
    [Range(0f, 1f)]public float VolumeClipDoubleCoin = 0.6f;
    public AudioClip ClipGetDoubleCoin;
    private bool previousDOT = false;
    [HideInInspector] public InitialDataCreate.DataChestReward DataChest;
    /// <summary>
    /// Picks the chest art from the current level: level 7 gives chest 0, level 15 gives 1 and
    /// level 20 gives 2. Card slots are skipped (MaxTurnGetcard 0) when StateMaps for this level is
    /// already 1, which CheckDoneOpenChest sets after a normal finish, so a replayed level gives
    /// only coins and experience. The level must be at least 1, since StateMaps is indexed at level
    /// minus 1.
    /// </summary>
    protected virtual void OnEnable()
    {
        
        if(DataChest != null)
        {
            
            int level = Gamemanager.Instance.UserData.CurrentLevel;
            if (level % 5 != 0)
            {
                ChestImage.ActiveChest(0);
            }
            else if (level % 5 == 0 && level % 10 != 0)
            {
                ChestImage.ActiveChest(1);
            }
            else
            {
                ChestImage.ActiveChest(2);
            }
            if(Gamemanager.Instance.StateMaps[level-1]!= 1)
            {
                MaxTurnGetcard = DataChest.EnemyIds.Count;
            }
            else
            {
                MaxTurnGetcard = 0;
            }
            
            MaxTurnGetCoin = DataChest.Coins.Count;
            MaxTurnGetExp = DataChest.Exps.Count;
            _checkDataChest = true; 
        }
        else
        {
            
        }
    }

    protected virtual void Start()
    {
        _cardCollectionData = new List<Data>();
        _coinCardCollectionData = new List<int>();
        _expCardCollectionData = new List<int>();
        
    }
    
    public ChestImageAnimationController ChestImage;

    /// <summary>
    /// Reveals the first reward right away, then lets ChestAnimation and btn reveal the next ones.
    /// A btn click also calls TaskOnClick on ChestAnimation's SfxButtonController.
    /// </summary>
    public virtual void LoadDataRewards()
    {
        GetRewardInChest();
      
        ChestAnimation.onClick.AddListener(() =>
        {
            GetRewardInChest();
           
           
            
        });
        btn.onClick.AddListener(()=>{
            GetRewardInChest();
        });
        btn.onClick.AddListener(()=>{
            ChestAnimation.GetComponent<SfxButtonController>().TaskOnClick();
        });
        
    }
    public Button btn;
    /// <summary>
    /// With no card on screen, reveals the next slot directly; otherwise it hands the shown card to
    /// the DotweenController on this object for removal. Both buttons are disabled afterwards, so
    /// one click triggers one step.
    /// </summary>
    protected virtual void GetRewardInChest()
    {
        if(!previousDOT)
        {
           
        }
        if (PreviousCardShow != null)
        {
            GetComponent<DotweenController>().DestroyObject(PreviousCardShow.gameObject);
          
        }
        else
        {
            NextPlay();
            
        }
        previousDOT = true;
        ChestAnimation.interactable = false;
            btn.interactable = false;
        
    }

    /// <summary>
    /// Opens the chest art and spawns a card. The card is filled with the enemy's level, its owned
    /// cards and the level table's cardUpgrade for that level; this value is 0 once the enemy level
    /// reaches the table's length. The card is then recorded in _cardCollectionData and index is
    /// advanced. In the GameplayTutorial scene, the card at index 0 is always marked new.
    /// </summary>
    protected virtual void CreateCard(int enemyId, int countCard = 2, bool isNew = false)
    {
        ChestImage.OpenChest();
        
        GameObject newCard = Instantiate(CardPrefab, chest.GetComponent<RectTransform>().anchoredPosition, Quaternion.identity);
        
        EnemyUserData enemyUserData = Gamemanager.Instance.UserData.EnemyUserData[enemyId];
        int cardUpgrade = 0;
        if (enemyUserData.EnemyLevel < Gamemanager.Instance.DatalevelEnemy[enemyUserData.EnemyId].Count)
        {
            cardUpgrade = (int)Gamemanager.Instance.DatalevelEnemy[enemyUserData.EnemyId][enemyUserData.EnemyLevel].cardUpgrade;
        }
        if(index == 0){
            if(SceneManager.GetActiveScene().name == "GameplayTutorial"){
                isNew = true;
            }
        }
        newCard.GetComponent<ChestCardata>().SetUp(enemyId, Gamemanager.Instance.Enemydata[enemyId].Type, enemyUserData.EnemyLevel, countCard, enemyUserData.EnemyCard, cardUpgrade, isNew);
        // Passing false keeps the spawn coordinates as local values under this transform.
        newCard.transform.SetParent(this.transform, false);

        PreviousCardShow = newCard;

        _cardCollectionData.Add(new Data(enemyId, countCard, Gamemanager.Instance.Enemydata[enemyId].Type, isNew));
        index++;

    }

    /// <summary>
    /// Reuses the CoinNumber1 object instead of spawning a new one, and credits the coins to the
    /// stored funds at once, so the later summary only displays them.
    /// </summary>
    protected virtual void CreatCoinCard(int value)
    {
        ChestImage.OpenChest();

        CoinNumber1.GetComponent<CoinCardData>().SetData(value);
        CoinNumber1.SetActive(true);

        _coinCardCollectionData.Add(value);
        SIS.DBManager.IncreaseFunds(StaticDatagame.Coin, value);
        
        index++;
        PreviousCardShow = CoinNumber1;
    }

    /// <summary>
    /// Only shows and records the amount; the experience itself is applied by CreateExpCard2 during
    /// the summary.
    /// </summary>
    protected virtual void CreatExpCard(int value)
    {
        ChestImage.OpenChest();

        ExpNumber1.GetComponent<ExpCardData>().SetData(value);
        ExpNumber1.SetActive(true);

        _expCardCollectionData.Add(value);
        index++;
        PreviousCardShow = ExpNumber1;
    }
    
    /// <summary>
    /// Chooses the slot by index: a card below MaxTurnGetcard, then a coin, then experience. With 2
    /// cards, 1 coin and 1 exp, indexes 0 and 1 give cards, 2 gives Coins[0] and 3 gives Exps[0];
    /// from 4 on, nothing is revealed. A card is added to the user's collection through AddNewCard
    /// when the enemy is new, otherwise through UpdateData.
    /// </summary>
    public virtual void NextPlay()
    {
        if(_checkDataChest){
            
            if (index < MaxTurnGetcard)
            {
                int enemyId = ReturnEnemyId(index);
                int countCard;
                // During the beginning of an unskipped tutorial, every card slot gives exactly one
                // card, whatever the chest data says.
                if (TutorialController.Instance.StateTutorial == TutorialController.TutorialState.Begining && Gamemanager.Instance.InitialData.IsSkipTutorial == false)
                {
                    countCard = 1;
                }else{
                    countCard = ReturnNumberEnemy(index);
                }
                if (Gamemanager.Instance.UserData.IsNewcard(enemyId))//nếu mới
                {
                    Gamemanager.Instance.UserData.AddNewCard(enemyId, countCard);
                    CreateCard(enemyId, countCard, true);
                }
                else
                {
                    Gamemanager.Instance.UserData.UpdateData(enemyId, countCard);
                    CreateCard(enemyId, countCard);
                }
               
            }
            else if(index< MaxTurnGetcard + MaxTurnGetCoin)//coin
            {
                CreatCoinCard(ReturnCoinReward());
            }
            else if( index< MaxTurnGetcard + MaxTurnGetCoin + MaxTurnGetExp)//exp
            {
                CreatExpCard(ReturnExP());
            }
              
        }else{
            // Without loaded chest data the same slot order applies, but with no tutorial override
            // on the card count.
            if (index < MaxTurnGetcard)
            {
                int enemyId = ReturnEnemyId(index);
                int countCard = ReturnNumberEnemy(index);
                if (Gamemanager.Instance.UserData.IsNewcard(enemyId))//nếu mới
                {
                    Gamemanager.Instance.UserData.AddNewCard(enemyId, countCard);
                    CreateCard(enemyId, countCard, true);
                }
                else
                {
                    Gamemanager.Instance.UserData.UpdateData(enemyId, countCard);
                    CreateCard(enemyId, countCard);
                }
                
            }
            else if(index< MaxTurnGetcard + MaxTurnGetCoin)//coin
            {
                CreatCoinCard(ReturnCoinReward());
            }
            else if( index< MaxTurnGetcard + MaxTurnGetCoin + MaxTurnGetExp)//exp
            {
                CreatExpCard(ReturnExP());
            }
        }
    }
    protected virtual int ReturnEnemyId(int _index)
    {
        return DataChest.GetIdEnemy(_index);
       
    }

    protected virtual int ReturnNumberEnemy(int _index)
    {
        return DataChest.GetNumberEnemy(_index);
    }
    protected virtual void GetCard(int enemyId)
    {
        
    }
    
    /// <summary>
    /// Returns true once index equals the total slot count. It then resets index to 0 and, if
    /// Content is still hidden, removes the reveal listeners, opens the summary and advances level
    /// progress. Returns false while slots remain.
    /// </summary>
    public virtual bool CheckDoneOpenChest()//được gọi khi done show 1 card
    {
        if (index == (MaxTurnGetcard + MaxTurnGetCoin+ MaxTurnGetExp))
        {
            index = 0;
            if (Content.activeInHierarchy == false)
            {
                ChestAnimation.onClick.RemoveAllListeners();
                btn.onClick.RemoveAllListeners();
                Content.SetActive(true);
                LastShow();
                if (BtnX2Coins != null)
                {
                    if (HasUsingButtonX2Coin)
                    {
                        BtnX2Coins.gameObject.SetActive(true);
                        int amount = 0;
                        foreach (var coinCard in _coinCardCollectionData)
                        {
                            amount += coinCard;
                        }
                        // Shows the sum of all coin cards; for example, coins of 50 and 30 give "+
                        // 80". A click hides the button and asks for a rewarded video.
                        BtnX2Coins.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+ " + amount;
                        BtnX2Coins.onClick.AddListener(() =>
                        {
                            FirebaseAnalytics.LogEvent("click_x2coin_gameplay");
                            BtnX2Coins.gameObject.SetActive(false);
                            ShowRewardedVideo();
                        });
                    }
                    else
                    {
                        BtnX2Coins.gameObject.SetActive(false);
                        BtnX2Coins.onClick.RemoveAllListeners();
                    }
                }
                
                // Finishing the chest during the opening tutorial step sets both the current and
                // the maximum level to 1 instead of advancing.
                if ((TutorialController.Instance.Step == TutorialController.StepProgress.OpenChest)
                    && !Gamemanager.Instance.InitialData.IsSkipTutorial 
                    && (TutorialController.Instance.StateTutorial == TutorialController.TutorialState.Begining))
                {
                    Gamemanager.Instance.UserData.CurrentLevel = 1;
                    PlayerPrefs.SetInt(StaticDatagame.CurrentLevel, Gamemanager.Instance.UserData.CurrentLevel);
                    PlayerPrefs.SetInt(StaticDatagame.MaxLevelMap, Gamemanager.Instance.UserData.CurrentLevel);
                }
                else
                {
                    // On a normal finish, marks the level done both in PlayerPrefs (key
                    // CurrentLevel plus the zero-based level) and in StateMaps, moves to the next
                    // level, and raises the stored maximum when the new level reaches it.
                    // Finishing level 4 marks entry 3 and sets the level to 5.
                    PlayerPrefs.SetInt(StaticDatagame.CurrentLevel + (Gamemanager.Instance.UserData.CurrentLevel-1), 1);
                    Gamemanager.Instance.StateMaps[Gamemanager.Instance.UserData.CurrentLevel-1] = 1;
                    Gamemanager.Instance.UserData.CurrentLevel += 1;
                    PlayerPrefs.SetInt(StaticDatagame.CurrentLevel, Gamemanager.Instance.UserData.CurrentLevel);
                    if (PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap) <= Gamemanager.Instance.UserData.CurrentLevel)
                    {
                        PlayerPrefs.SetInt(StaticDatagame.MaxLevelMap, Gamemanager.Instance.UserData.CurrentLevel);
                        Gamemanager.Instance.UserData.MaxLevelMap = Gamemanager.Instance.UserData.CurrentLevel;
                    }
                }
                
            }

            return true;
        }
            
        return false;
    }

    /// <summary>
    /// Starts the summary with index already at 0: it shows the first card if there were card
    /// slots, otherwise NextPlay2 handles the coins and experience. Later entries come from
    /// NextPlay2 calls.
    /// </summary>
    public void LastShow()
    {
        if (PreviousCardShow != null)
        {
            if (IsDoneShow)
            {
                PreviousCardShow.GetComponent<DotweenController>().DestroyObject(PreviousCardShow.gameObject);
                PreviousCardShow = null;

                IsDoneShow = false;
            }    
        }

        if (MaxTurnGetcard != 0)
        {
            CreateCard2();
        }
        else
        {
            NextPlay2();
        }
    }

    /// <summary>
    /// Reads _cardCollectionData at index, so each entry must sit at the position CreateCard
    /// recorded it during the reveal.
    /// </summary>
    protected virtual void CreateCard2()
    {
        GameObject newCard = Instantiate(CardPrefabShow, chest.transform.position, Quaternion.identity);
        newCard.transform.SetParent(contentTransform, false);

        newCard.GetComponent<LastCardata>().SetUp(_cardCollectionData[index].EnemyId, _cardCollectionData[index].Type, _cardCollectionData[index].Count,_cardCollectionData[index].isNewCard);
        index++;
    }


    /// <summary>
    /// Coin entries start after the card slots: with 2 cards, index 2 reads the first coin value.
    /// </summary>
    protected virtual void CreateCoinCard2()
    {
        GameObject goldCard = Instantiate(CoinCardPrefabShow, chest.transform.position, Quaternion.identity);
        goldCard.transform.SetParent(contentTransform, false);

        goldCard.GetComponent<CoinCardData>().SetData(_coinCardCollectionData[index - MaxTurnGetcard]);
        index++;
    }

    /// <summary>
    /// Applies the experience here and compares the user level before and after. A rise logs the
    /// analytics level-up event and shows the upgrade screen after half a second.
    /// </summary>
    protected virtual void CreateExpCard2()
    {
        GameObject ExpCard = Instantiate(ExPCardPrefabShow, chest.transform.position, Quaternion.identity);
        ExpCard.GetComponent<ExpCardData>().SetData(_expCardCollectionData[index- MaxTurnGetcard - MaxTurnGetCoin]);
        ExpCard.transform.SetParent(contentTransform, false);
        int levelbefore = Gamemanager.Instance.UserData.LevelUserInfomation;
        Gamemanager.Instance.UserData.UpdateExp(_expCardCollectionData[index- MaxTurnGetcard - MaxTurnGetCoin]);

        int levelnew = Gamemanager.Instance.UserData.LevelUserInfomation;
        if (levelnew > levelbefore)
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, FirebaseAnalytics.ParameterLevel, Gamemanager.Instance.UserData.LevelUserInfomation);
            DelayShowUpgradeUser(0.5f);
        }
        index++;
    }

    /// <summary>
    /// Walks the summary one entry per call, in the same card, coin, experience order. At the
    /// total, it resets index and tells the WinController on this object that the chest is done.
    /// </summary>
    public virtual void NextPlay2()
    {
            if (index == (MaxTurnGetcard + MaxTurnGetCoin + MaxTurnGetExp))
            {
                index = 0;
                transform.GetComponent<WinController>().CompleteOpenChest();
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

            if (index < (MaxTurnGetcard + MaxTurnGetCoin + MaxTurnGetExp))
            {
                CreateExpCard2();
                return;
            }
    }

    /// <summary>
    /// Advances the slot counter without creating a card.
    /// </summary>
    public void GetCoinCard(int coin)
    {
        index++;
    }

    /// <summary>
    /// Each coin slot pays its own entry: with Coins [50, 30], the slots give 50, then 30.
    /// </summary>
    protected virtual int ReturnCoinReward()
    {
        return DataChest.Coins[index - MaxTurnGetcard];
    }

    protected virtual void GetExpCard(int exp)
    {
        index++;
    }

    /// <summary>
    /// Experience entries start after the cards and coins: with 2 cards and 1 coin, index 3 reads
    /// Exps[0].
    /// </summary>
    protected virtual int ReturnExP()
    {
         return DataChest.Exps[index - MaxTurnGetcard - MaxTurnGetCoin];
    }


    /// <summary>
    /// Blocks btn until the delayed callback hides the chest and runs the level-up requirement
    /// screen.
    /// </summary>
    public void DelayShowUpgradeUser(float _delay)
    {
        btn.interactable = false;
                MEC.Timing.CallDelayed(_delay,()=>{
                    ChestImage.DeActiveChest();
                    GuiLevelController.Instance.UpgradeRequitment();
                    btn.interactable = true;
                });
    }

    /// <summary>
    /// Only a finished video grants the reward; skipped and failed results do nothing.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {

        switch (result)
        {
            case ShowResult.Finished:
                OnFinished();
                break;
            case ShowResult.Skipped:
                OnSkipped();
                break;
            case ShowResult.Failed:
                OnFailed();
                break;
        }
    }

    /// <summary>
    /// Records the action time under UnityAdsController's action name, then pays the doubled coins.
    /// </summary>
    void OnFinished()
    {
        CUtils.SetActionTime(UnityAdsController.instance.ACTION_NAME);
        HandleRewardBasedVideoRewarded2();
    }

    void OnSkipped()
    {
    }

    void OnFailed()
    {
    }

    /// <summary>
    /// Credits each coin card a second time and slides the number on the second-to-last summary
    /// entry up from its current value by that amount. The label's text must be a plain integer,
    /// because int.Parse throws otherwise.
    /// </summary>
    public void HandleRewardBasedVideoRewarded2()
    {
        foreach (var coinCard in _coinCardCollectionData)
        {
            SIS.DBManager.IncreaseFunds(StaticDatagame.Coin, coinCard);
            TextMeshProUGUI coinText = contentTransform.GetChild(contentTransform.childCount-2).transform.GetChild(2).GetComponent<TextMeshProUGUI>();
            int coin = int.Parse(coinText.text);

            coinText.GetComponent<SlidingNumber>().SetNum(coin + coinCard, coin);
        }
        
        if (BtnX2Coins != null)
        {
            BtnX2Coins.gameObject.SetActive(false);
        }


    }

    /// <summary>
    /// Restores the x2 button when the video closes and unsubscribes itself, so it runs once per
    /// subscription.
    /// </summary>
    public void HandleRewardBasedVideoClosed2(object sender, System.EventArgs args)
    {
        if (BtnX2Coins != null)
        {
            BtnX2Coins.gameObject.SetActive(true);
        }
        AdmobController.instance.rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed2;
    }

    //-- Ham goi video vao 
    public void ShowRewardedVideo()
    {
        // Asks AdmobController whether an ad is ready; if so, it plays through UnityAdsController
        // with HandleShowResult as the callback, otherwise it shows the not-available message.
        if (AdmobController.instance.IsAdAvailable())
        {
            UnityAdsController.instance.ShowUnityRewardVideoWithCallback(HandleShowResult);
        }
        else
        {
            ShowMessage("TxtFeatureNotificationTitle", "TxtVideoNotAvaiable");
        }
    }

    /// <summary>
    /// Passes the title and message keys on to GuiLevelController.
    /// </summary>
    public void ShowMessage(string title, string message)
    {
        GuiLevelController.Instance.ShowMessage(title, message);
    }
}
