/*
 * Runs one daily-deal slot in the shop: PurchaseDaily opens the shop's confirm step for the
 * configured card, coin or gem reward and rebinds that step's Claim and Video buttons to grant it,
 * while the chest type opens the chest shop at once. Claim grants the base reward immediately.
 * Video plays a Unity rewarded ad, and its result callbacks grant double coins or gems, or two
 * cards, then show the video effect again. Each granting path disables the slot button, shows the
 * Collected marker, closes the confirm step and calls DailyReward.rewardClicked. Start must run
 * before PurchaseDaily because it caches the parent ShopController and both confirm buttons.
 */
using Firebase.Analytics;
using I2.Loc;
using SIS;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class DailyDealController : MonoBehaviour
{
    /// <summary>
    /// Read only in the CHEST case, where it is passed to GuiMenuController.InitChestInShop.
    /// </summary>
    public RewardChest.KindOfChest kinOfChest;
    public ShopController Shop_Controller;
    public ConfirmController.TypeCard typeCard;
    /// <summary>
    /// Base coin amount. The ad path doubles it inside IncreaseCoin and then halves it again, so
    /// between calls it holds the base value.
    /// </summary>
    public int coinReward = 100;
    public Sprite coinIconFree;
    public int gemReward = 10;
    public Sprite gemIconFree;

    /// <summary>
    /// One-based id. Icon lookups use cardId-1, so cardId 1 reads IconEnemy[0]. The same value is
    /// the card key in the user data.
    /// </summary>
    public int cardId = 1;
    public Sprite chestIconFree;
    public Image Collected;
    public float TimeCoolDown = 86400; //24h by second
    /// <summary>
    /// Claim and Video belong to the shared confirm panel, not to this slot, so each PurchaseDaily
    /// call rebinds their listeners.
    /// </summary>
    private Button Claim;
    private Button Video;
    /// <summary>
    /// Child index 1 must hold a TextMeshProUGUI label. The object is hidden when Video is pressed
    /// and shown again by the close handlers.
    /// </summary>
    public GameObject RootEffectVideo;

    // Start is called before the first frame update
    private void Start()
    {
        // The slot must sit under a ShopController in the hierarchy, or the next two lines have no
        // controller to read from.
        Shop_Controller = GetComponentInParent<ShopController>();
        Claim = Shop_Controller.ConfirmBuyStep2.Claim;
        Video = Shop_Controller.ConfirmBuyStep2.Video;
    }

    /// <summary>
    /// With isX2 this doubles the coinReward field itself, not a local copy, so any caller passing
    /// true must halve the field afterwards. The shop's coin label is then rebuilt from the stored
    /// total, not from the amount just added.
    /// </summary>
    public void IncreaseCoin(bool isX2 = false)
    {
        if(isX2)
        coinReward *= 2;
        
        DBManager.IncreaseFunds(StaticDatagame.Coin, coinReward);
        Singleton<GuiMenuController>.Instance.InfomationUserController.SetData();
        Shop_Controller.CoinAmount.text = DBManager.GetFunds(StaticDatagame.Coin) + string.Empty;
    }
    /// <summary>
    /// Same flow as IncreaseCoin for gems. With isX2 the gemReward field stays doubled until the
    /// caller halves it.
    /// </summary>
    public void IncreaseGem(bool isX2 = false)
    {
        if(isX2)
        gemReward *= 2;
        DBManager.IncreaseFunds(StaticDatagame.Gem, gemReward);
        Singleton<GuiMenuController>.Instance.InfomationUserController.SetData();
        Shop_Controller.GemAmount.text = DBManager.GetFunds(StaticDatagame.Gem) + string.Empty;
    }

    public void IncreaseCard()
    {
    }

    public void PurchaseDaily()
    {
        // Any TypeCard value other than these four cases does nothing.
        switch (typeCard)
        {
            case ConfirmController.TypeCard.CARD:
                // Other slots use the same buttons, so stale handlers must be cleared first.
                // Otherwise one click could also grant a previous slot's reward.
                Claim.onClick.RemoveAllListeners();
                Video.onClick.RemoveAllListeners();
                // The confirm step shows the card icon from IconEnemy[cardId-1], and cardId is
                // passed through as well.
                Shop_Controller.CallPurchase(2, "free card", "description card", typeCard, Singleton<Gamemanager>.Instance.IconEnemy[cardId-1], cardId);
                Claim.onClick.AddListener(delegate
                {
                    GetComponent<Button>().interactable = false;
                    Collected.gameObject.SetActive(true);
                    GetComponent<Image>().enabled = false;
                    // TextMeshPro margins are (left, top, right, bottom), so this gives the
                    // cooldown text a top margin of 10 once the slot's image is hidden.
                    GetComponent<DailyReward>().CooldownTime.margin = new Vector4(0, 10, 0, 0);
                    Shop_Controller.ConfirmBuyStep2.DonePurchase();
                    ShowMessage("TxtFeatureNotificationTitle",
                     "TxtShopCardDescriptionFree", false);
                    GetComponent<DailyReward>().rewardClicked();

                    // A card id already in EnemyUserData gets one more copy through UpdateData. An
                    // unseen id is added with a count of 1.
                    if (UltiGenerics.ExistIdInDictionary(cardId, Singleton<Gamemanager>.Instance.UserData.EnemyUserData))
                    {
                        Singleton<Gamemanager>.Instance.UserData.UpdateData(cardId, 1);
                    }
                    else
                    {
                        Singleton<Gamemanager>.Instance.UserData.AddNewCard(cardId, 1);
                    }
                    	FirebaseAnalytics.LogEvent("Purchase_freeCard", "purchare_freecard", (float)cardId);
                });
                RootEffectVideo.transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = "+ 1"
                 + " card";
                Video.onClick.AddListener(() =>
                {
                    RootEffectVideo.SetActive(false);
                    FirebaseAnalytics.LogEvent("Purchase_freeCard_video", "purchase_freecard_video", (float)cardId);
                    ShowRewardBasedVideoFreeCard();
                });
                break;

            // Unlike the other cases, there is no confirm step and no Claim or Video binding. The
            // chest shop opens and the slot is marked collected right away.
            case ConfirmController.TypeCard.CHEST:
                Singleton<GuiMenuController>.Instance.ShopBuyChestObject.GetComponentInChildren<RewardChestInShop>(true).ChestImage.ActiveChest(0);
                Singleton<GuiMenuController>.Instance.InitChestInShop(kinOfChest);
                Singleton<Gamemanager>.Instance.PlayAudio(ShopManager.instance.clip, ShopManager.instance.volume,
                    transform.position);
                Singleton<GuiMenuController>.Instance.ShopBuyChestObject.SetActive(true);
                GetComponent<Button>().interactable = false;

                Collected.gameObject.SetActive(true);
                GetComponent<Image>().enabled = false;
                GetComponent<DailyReward>().CooldownTime.margin = new Vector4(0, 10, 0, 0);
                Shop_Controller.ConfirmBuyStep2.DonePurchase();
                GetComponent<DailyReward>().rewardClicked();
                break;

            case ConfirmController.TypeCard.COIN:
                Claim.onClick.RemoveAllListeners();
                Video.onClick.RemoveAllListeners();
                Shop_Controller.CallPurchase(2, coinReward + " coins",
                    "description card coin",typeCard, coinIconFree);
                // The Claim path credits coinReward once, unchanged, for example 100 coins.
                Claim.onClick.AddListener(delegate
                {
                    IncreaseCoin();
                    GetComponent<Button>().interactable = false;
                    Collected.gameObject.SetActive(true);
                    GetComponent<Image>().enabled = false;
                    GetComponent<DailyReward>().CooldownTime.margin = new Vector4(0, 10, 0, 0);
                    Shop_Controller.ConfirmBuyStep2.DonePurchase();
                    ShowMessage("TxtFeatureNotificationTitle",
                       "TxtShopCoinPurchaseSuccessDescription1", true, coinReward + "");
                    GetComponent<DailyReward>().rewardClicked();
                });
                // The video effect label shows the base amount, for example "+ 100".
                RootEffectVideo.transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = "+ " + coinReward;
                Video.onClick.AddListener(() =>
                {
                    RootEffectVideo.SetActive(false);
                    ShowRewardBasedVideo1();
                });
                break;

            case ConfirmController.TypeCard.GEM:
                Claim.onClick.RemoveAllListeners();
                Video.onClick.RemoveAllListeners();
                Shop_Controller.CallPurchase(2, gemReward + " gems",
                    "description card gem", typeCard, gemIconFree);
                Claim.onClick.AddListener(delegate
                {
                    IncreaseGem();
                    GetComponent<Button>().interactable = false;
                    Shop_Controller.ConfirmBuyStep2.DonePurchase();
                    Collected.gameObject.SetActive(true);
                    GetComponent<Image>().enabled = false;
                    GetComponent<DailyReward>().CooldownTime.margin = new Vector4(0, 10, 0, 0);
                    ShowMessage("TxtFeatureNotificationTitle",
                        "TxtShopGemDescription1", true, gemReward + "");
                    GetComponent<DailyReward>().rewardClicked();
                });
                RootEffectVideo.transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = "+ " + gemReward;
                Video.onClick.AddListener(() =>
                {
                    RootEffectVideo.SetActive(false);
                    ShowRewardBasedVideo2();
                });

                break;
        }
    }

    /// <summary>
    /// Nothing is shown when ShopManager.GetInstance() yields no instance. With isParam, the VALUE
    /// parameter on the popup description is set before the message opens, so the localized text
    /// receives a value such as "100".
    /// </summary>
    private void ShowMessage(string title, string text, bool isParam = false, string value = "")
    {
        if (ShopManager.GetInstance())
        {
            if (isParam)
            {
                ShopManager.instance.errorWindow.TypePopup1.Description.GetComponent<I2.Loc.LocalizationParamsManager>()
                    .SetParameterValue("VALUE", value);
            }

            ShopManager.ShowMessage(title
                , text, PopupImagniationController.TypePopup.OneButtonOkWithDescription, false, true);
        }
        
    }

    /// <summary>
    /// Reached only from a finished ad. IncreaseCoin(true) runs first, so the popup shows the
    /// doubled amount; the field then goes back to the base for later claims.
    /// </summary>
    public void HandleRewardBasedVideoRewardedCoin2()
    {
        // The doubled value is always even, so the later halving restores the exact base. For
        // example, 75 becomes 150 for the credit and the popup, then goes back to 75.
        IncreaseCoin(true);
        GetComponent<Button>().interactable = false;
        Collected.gameObject.SetActive(true);
        GetComponent<Image>().enabled = false;
        GetComponent<DailyReward>().CooldownTime.margin = new Vector4(0, 10, 0, 0);
        Shop_Controller.ConfirmBuyStep2.DonePurchase();
        ShowMessage("TxtFeatureNotificationTitle",
            "TxtShopCoinPurchaseSuccessDescription1", true, coinReward + "");
        coinReward /= 2;
        GetComponent<DailyReward>().rewardClicked();
    }

    /// <summary>
    /// IncreaseGem(true) credits the doubled amount, and the popup reads the still-doubled field.
    /// For example, 10 becomes 20 for both, then the halving below returns it to 10.
    /// </summary>
    public void HandleRewardBasedVideoRewardedGem2()
    {
        IncreaseGem(true);
        GetComponent<Button>().interactable = false;
        Shop_Controller.ConfirmBuyStep2.DonePurchase();
        Collected.gameObject.SetActive(true);
        GetComponent<Image>().enabled = false;
        GetComponent<DailyReward>().CooldownTime.margin = new Vector4(0, 10, 0, 0);
        ShowMessage("TxtFeatureNotificationTitle",
            "TxtShopGemDescription1", true, gemReward + "");
        gemReward /= 2;
        GetComponent<DailyReward>().rewardClicked();
    }

    /// <summary>
    /// Watching the ad grants two copies of the card, against one from Claim. It logs the same
    /// analytics event as the Claim path.
    /// </summary>
    public void HandleRewardBasedVideoRewardedFreeCard()
    {
        GetComponent<Button>().interactable = false;
        Collected.gameObject.SetActive(true);
        Shop_Controller.ConfirmBuyStep2.DonePurchase();
        ShowMessage("TxtFeatureNotificationTitle",
            "TxtShopCardDescriptionFree", false);
        GetComponent<DailyReward>().rewardClicked();
     
        if (UltiGenerics.ExistIdInDictionary(cardId, Singleton<Gamemanager>.Instance.UserData.EnemyUserData))
        {
            Singleton<Gamemanager>.Instance.UserData.UpdateData(cardId, 2);
        }
        else
        {
            Singleton<Gamemanager>.Instance.UserData.AddNewCard(cardId, 2);
        }
        	FirebaseAnalytics.LogEvent("Purchase_freeCard", "purchare_freecard", (float)cardId);
    }

    /// <summary>
    /// Each close handler shows the effect object again that the Video click hid.
    /// </summary>
    public void HandleRewardBaseVideoCloseCoin()
    {
        RootEffectVideo.SetActive(true);
    }
    public void HandleRewardBaseVideoCloseGem()
    {
        RootEffectVideo.SetActive(true);
    }
    public void HandleRewardBaseVideoCloseFreeCard()
    {
        RootEffectVideo.SetActive(true);
    }
    /// <summary>
    /// Availability is checked through AdmobController, but the video is played through
    /// UnityAdsController, with HandleShowResultCoin as its callback. Without an ad, a
    /// not-available popup is shown and nothing is granted.
    /// </summary>
    public  void ShowRewardBasedVideo1()
    {
        
        // Show the ad
        if (AdmobController.instance.IsAdAvailable())
            UnityAdsController.instance.ShowUnityRewardVideoWithCallback(HandleShowResultCoin);
        else
        {
           ShowMessage("TxtFeatureNotificationTitle",
               "TxtVideoNotAvaiable", false);
        }
    }
    /// <summary>
    /// Same flow for gems, with HandleShowResultGem as the callback.
    /// </summary>
    public void ShowRewardBasedVideo2()
    {

        // Show the ad
        if (AdmobController.instance.IsAdAvailable())
            UnityAdsController.instance.ShowUnityRewardVideoWithCallback(HandleShowResultGem);
        else
        {
            ShowMessage("TxtFeatureNotificationTitle",
               "TxtVideoNotAvaiable", false);
        }
    }
    /// <summary>
    /// Same flow for the free card, with HandleShowResultCard as the callback.
    /// </summary>
    public  void ShowRewardBasedVideoFreeCard()
    {
        
        // Show the ad
        if (AdmobController.instance.IsAdAvailable())
            UnityAdsController.instance.ShowUnityRewardVideoWithCallback(HandleShowResultCard);
        else
        {
            ShowMessage("TxtFeatureNotificationTitle",
               "TxtVideoNotAvaiable", false);
        }
    }
    #region unity reward gem
    /// <summary>
    /// Finished grants the reward and then shows the effect again. Skipped only shows the effect
    /// again. Failed runs an empty handler, leaving RootEffectVideo as it is.
    /// </summary>
    private void HandleShowResultGem(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                OnFinishedGem();
                break;

            case ShowResult.Skipped:
                OnSkippedGem();
                break;

            case ShowResult.Failed:
                OnFailedGem();
                break;
        }
    }

    /// <summary>
    /// The grant runs before the close handler, so the reward popup is already up when the effect
    /// object reappears.
    /// </summary>
    void OnFinishedGem()
    {
        HandleRewardBasedVideoRewardedGem2();
        HandleRewardBaseVideoCloseGem();
    }

    void OnSkippedGem()
    {
        HandleRewardBaseVideoCloseGem();

    }

    void OnFailedGem()
    {
       
    }
    #endregion

    #region unity reward coin
    /// <summary>
    /// Same dispatch as the gem callback, routed to the coin handlers.
    /// </summary>
    private void HandleShowResultCoin(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                OnFinishedCoin();
                break;

            case ShowResult.Skipped:
                OnSkippedCoin();
                break;

            case ShowResult.Failed:
                OnFailedCoin();
                break;
        }
    }

    void OnFinishedCoin()
    {
        HandleRewardBasedVideoRewardedCoin2();
        HandleRewardBaseVideoCloseCoin();
    }

    void OnSkippedCoin()
    {
        HandleRewardBaseVideoCloseCoin();

    }

    void OnFailedCoin()
    {

    }
    #endregion

    #region unity reward card
    /// <summary>
    /// Same dispatch as the gem callback, routed to the free-card handlers.
    /// </summary>
    private void HandleShowResultCard(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                OnFinishedCard();
                break;

            case ShowResult.Skipped:
                OnSkippedCard();
                break;

            case ShowResult.Failed:
                OnFailedCard();
                break;
        }
    }

    void OnFinishedCard()
    {
        HandleRewardBasedVideoRewardedFreeCard();
        HandleRewardBaseVideoCloseFreeCard();
    }

    void OnSkippedCard()
    {
        HandleRewardBaseVideoCloseFreeCard();

    }

    void OnFailedCard()
    {

    }
    #endregion
}
