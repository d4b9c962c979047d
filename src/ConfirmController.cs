/*
 * A single shop confirmation popup that reconfigures itself for card, chest, coin, gem or
 * monthly-pack offers. Setup is the entry point: it clears the Claim button, writes price and
 * title, then hands off by TypeCard to a per-type method that toggles which images and sub-panels
 * are visible and fills them from Gamemanager and GuiMenuController data. Card offers are paid in
 * gems entirely inside a Claim listener, which checks funds, grants the card, deducts gems and
 * refreshes both the shop tile and this popup's progress bar. Other offers route Claim to
 * Purchase, which passes ProductId to IAPManager. ProductId and IsFree are read during setup, so
 * they must be assigned before Setup is called.
 */
using UnityEngine;
using UnityEngine.UI;
using SIS;
using TMPro;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.Purchasing;
using NaughtyAttributes;
using Firebase.Analytics;
using I2.Loc;

/// <summary>
/// Fields are wired in the Inspector; the same instance is reused for every offer, so each Setup
/// call has to reset any visibility and listener state left by the previous one.
/// </summary>
public class ConfirmController : MonoBehaviour
{/// <summary>
/// All Image of random item to be selected
/// if type is monthly , must use image chest for image popup have egual size with parrent 
/// </summary>

    #region initialzation
    public enum TypeCard
    {
        /// <summary>
        /// Selects the branch taken in Setup; MONTHLY shows the chest image, which the class
        /// summary requires for correct popup sizing.
        /// </summary>
        CARD, CHEST, COIN, GEM, MONTHLY
    }

    /// <summary>
    /// Backdrop image behind the item; most setup paths switch it on and swap its sprite from
    /// GuiMenuController.ListSpins according to item kind.
    /// </summary>
    public UnityEngine.UI.Image Spin;
    public UnityEngine.UI.Image Gem;
    public UnityEngine.UI.Image Coin;
    public UnityEngine.UI.Image Card;

    /// <summary>
    /// Shown for chest and monthly offers; its sprite comes from
    /// GuiMenuController.ListChestSprites, chosen by the product's item type.
    /// </summary>
    public UnityEngine.UI.Image Chest;

    public TMPro.TextMeshProUGUI Title;
    [Header("Coin And Gem")]
    public GameObject CoinsAndGemObject;
    public TMPro.TextMeshProUGUI DescriptionCoinAndGem;
    [Header("Chest")]
    public InfoConfimBuyController ChestInfomation;
    [Header("Card")]
    public GameObject CardObject;
    public GameObject NormalArrow;
    public GameObject FulLArrow;
    /// <summary>
    /// Its rect width scales the horizontal position of NormalCardUpgrade in
    /// UpdateInfomationCardInShop.
    /// </summary>
    public RectTransform CardInfomationBg;
    public RectTransform NormalCardUpgrade;
    public RectTransform FullCardUpgrade;
    public TMPro.TextMeshProUGUI DetailNumberCard;
    public TMPro.TextMeshProUGUI DescriptionCard;

    [HideInInspector]
    public int IdCard;
    /// <summary>
    /// Listeners are cleared and rebuilt on each Setup, so handlers from an earlier offer never
    /// fire for the current one.
    /// </summary>
    public Button Claim;
    /// <summary>
    /// Shows the price, and the card Claim listener reads it back both as the gem cost and for the
    /// "free" check.
    /// </summary>
    public TMPro.TextMeshProUGUI CostClaim;
    public AudioClip AudioClaim;
    public float VolumeClaim;
    /// <summary>
    /// NaughtyAttributes ShowIf calls HasFree, so the Video button and its audio settings appear in
    /// the Inspector only while IsFree is ticked.
    /// </summary>
    [ShowIf("HasFree")]
    public Button Video;
    [ShowIf("HasFree")]
    public AudioClip AudioVideo;
    [ShowIf("HasFree")]
    public float VolumeVideo;

    [HideInInspector]
    public RewardChest.KindOfChest kindChest;

    [Header("Effect for buy card")]
    public GameObject EffectForBuyCard;

    public TypeCard typeCard;

	/// <summary>
	/// When true, the card, coin and gem paths use free-video localization terms instead of paid
	/// descriptions.
	/// </summary>
	public bool IsFree;

	[HideInInspector]
	public string ProductId;
    private bool HasFree()
    {
        return IsFree;
    }

    #endregion

    #region PublicFunction

    /// <summary>
    /// Setup by type
    /// </summary>
    /// <param name="type"></param>
    /// <param name="_typeCard"></param>
    /// <param name="title"></param>
    /// <param name="description"></param>
    /// <param name="sprite"></param>
    /// <param name="cardId"></param>
    /// <param name="root"></param>
    /// <param name="price"></param>
    public void Setup(int type, TypeCard _typeCard, string title, string description, Sprite sprite, int cardId, IAPItem root, string price = "Claim")
    {
        // Clearing first means only listeners added later in this call remain on the Claim button.
        Claim.onClick.RemoveAllListeners();
        typeCard = _typeCard;
        this.CostClaim.text = price;
        Title.text = title;
        switch (typeCard)
        {
            case TypeCard.CARD:
                // Type 1 parses the price with int.Parse, so for that type the price must be an
                // integer string; any other text, including the default "Claim", throws a
                // FormatException.
                if (type == 1)
                {
                    //If type buy with real money
                    SetupCard(title, sprite, ProductId, cardId, int.Parse(price), root);
                }
                else
                {
                    //If type buy with gem or coin
                    SetupCard(title, sprite, ProductId, cardId, 0, root);
                }
                break;
            case TypeCard.CHEST:
                // Chest, coin and gem offers first wire Claim to the in-app purchase.
                Claim.onClick.AddListener(() =>
                {
                    this.Purchase();
                });
                //type 2 <=> Type buy with gem or coin
                if (type == 2)
                {
                    // For type 2 the Purchase listener is removed again, so Claim on this panel
                    // does not reach IAPManager; SetupChest still adds its own listener
                    // afterwards.
                    Claim.onClick.RemoveAllListeners();
                }
                SetupChest(title, sprite, ProductId, root);
                break;
            case TypeCard.COIN:
                Claim.onClick.AddListener(() =>
                {
                    this.Purchase();
                });
                if (type == 2)
                {
                    Claim.onClick.RemoveAllListeners();
                }

                //coinOrGem , setup gem if true , otherwise setup coin
                SetupCard2(title, description, sprite, false);
                break;
            case TypeCard.GEM:
                Claim.onClick.AddListener(() =>
                {
                    this.Purchase();
                });
                if (type == 2)
                {
                    Claim.onClick.RemoveAllListeners();
                }

                //coinOrGem , setup gem if true , otherwise setup coin
                SetupCard2(title, description, sprite, true);
                break;
            case TypeCard.MONTHLY:
                // Monthly offers have no type-2 removal, so Claim always calls Purchase here.
                Claim.onClick.AddListener(() =>
                {
                    this.Purchase();
                });
                // SetupMonthly changes only the card and chest visibility, so the other images
                // keep whatever state the previous setup left.
                SetupMonthly(title, sprite , ProductId, root);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Setup for type card
    /// use cost in confirm buy
    /// </summary>
    /// <param name="title"></param>
    /// <param name="_sprite"></param>
    /// <param name="idProduct"></param>
    /// <param name="cardId"></param>
    /// <param name="cost"></param>
    /// <param name="_root"></param>
    public void SetupCard(string title, Sprite _sprite, string idProduct, int cardId, int cost, IAPItem _root)
    {
        // Card layout: backdrop and card image on, the other item images and panels off; the title
        // is hidden for cards.
        Spin.gameObject.SetActive(true);
        Gem.gameObject.SetActive(false);
        Coin.gameObject.SetActive(false);
        Card.gameObject.SetActive(true);
        Chest.gameObject.SetActive(false);
        CoinsAndGemObject.gameObject.SetActive(false);
        ChestInfomation.gameObject.SetActive(false);
        Title.gameObject.SetActive(false);
        // Without a CardObject no Claim listener is attached and the card sprite is not assigned.
        if (CardObject != null)
        {
            CardObject.gameObject.SetActive(true);
            Claim.onClick.RemoveAllListeners();
            //GetCountCard
            if (UltiGenerics.ExistIdInDictionary(cardId, Gamemanager.Instance.UserData.EnemyUserData))
            {
                // The progress bar shows owned copies against the upgrade requirement at the
                // card's level. The level index is clamped to the last entry: with 5 level entries
                // and Level 7, Min(7, 4) selects entry 4. Level is indexed by cardId - 1, while
                // EnemyUserData and DatalevelEnemy are indexed by cardId.
                UpdateInfomationCardInShop(Gamemanager.Instance.UserData.EnemyUserData[cardId].EnemyCard, (int)Gamemanager.Instance.DatalevelEnemy[cardId][Mathf.Min(Gamemanager.Instance.Level[cardId - 1], Gamemanager.Instance.DatalevelEnemy[cardId].Count - 1)].cardUpgrade);
            }
            else
            {
                //new Card
                UpdateInfomationCardInShop(0, (int)Gamemanager.Instance.DatalevelEnemy[cardId][1].cardUpgrade);
            }
            Claim.onClick.AddListener(() =>
            {

                // Case-insensitive; any price text containing "free" makes the click do nothing
                // here.
                if (CostClaim.text.ToLower().Contains("free"))
                {
                    return;
                }
                int gemCost;
                // TryParse leaves gemCost at 0 for non-numeric text, and a zero cost fails the
                // next check. For example, "120" with 150 gems passes, while "120" with 100 gems
                // shows the failure popup.
                int.TryParse(CostClaim.text, out gemCost);
                if (gemCost != 0 && DBManager.GetFunds(StaticDatagame.Gem) >= gemCost)
                {
                    Gamemanager.Instance.PlayAudio(this.AudioClaim, this.VolumeClaim, transform.position, false);
                    FirebaseAnalytics.LogEvent("PurchaseCard", "purcharsecard", (float)cardId);

                    //find in dictionary and get index
                    if (UltiGenerics.ExistIdInDictionary(cardId, Gamemanager.Instance.UserData.EnemyUserData))
                    {
                        // An owned card gains one copy; otherwise the card is created with one
                        // copy.
                        Gamemanager.Instance.UserData.UpdateData(cardId, 1);
                    }
                    else
                    {
                        Gamemanager.Instance.UserData.AddNewCard(cardId, 1);
                    }
                    // A negative amount deducts the cost; the user info panel and shop gem label
                    // are then refreshed from the new balance.
                    DBManager.IncreaseFunds(StaticDatagame.Gem, -gemCost, true);
                    GuiMenuController.Instance.InfomationUserController.SetData();
                    GuiMenuController.Instance.Shop.GemAmount.text = DBManager.GetFunds(StaticDatagame.Gem) + string.Empty;


                    //change Data with idcard in current
                    Gamemanager.Instance.CardShopData.UpdateCostCardInShop(cardId, idProduct, _root);


                    // Refreshes the shop tile that opened this popup, through the
                    // CardButtonController on _root.
                    if (cardId > 0)
                    {
                        bool isOwned = false;
                        // The loop does not break, so every key is checked. isOwned becomes true if
                        // any entry's EnemyId matches cardId.
                        foreach (int i in Gamemanager.Instance.UserData.EnemyUserData.Keys)
                        {
                            if (Gamemanager.Instance.UserData.EnemyUserData[i].EnemyId == cardId)
                            {
                                isOwned = true;
                            }
                        }
                        //find existing card
                        if (isOwned)
                        {
                            //find in dictionary and get index
                            EnemyUserData currentCardUserData = Gamemanager.Instance.UserData.EnemyUserData[cardId];
                            int maxCardUpgrade = 0;
                            // When EnemyLevel is still a valid index, that level's requirement is
                            // used; otherwise the last entry is used. With 5 entries, level 3
                            // reads entry 3 and level 5 reads entry 4.
                            if (currentCardUserData.EnemyLevel < Gamemanager.Instance.DatalevelEnemy[currentCardUserData.EnemyId].Count)
                            {
                                maxCardUpgrade = (int)Gamemanager.Instance.DatalevelEnemy[currentCardUserData.EnemyId][currentCardUserData.EnemyLevel].cardUpgrade;
                            }
                            else
                            {
                                maxCardUpgrade = (int)Gamemanager.Instance.DatalevelEnemy[currentCardUserData.EnemyId][currentCardUserData.EnemyLevel - 1].cardUpgrade;
                            }
                            _root.GetComponent<CardButtonController>().UpdateInfomationCardInShop(currentCardUserData.EnemyCard, maxCardUpgrade);
                        }
                        else
                        {
                            // Cards listed in CardNotBeFound show 0 against the requirement at
                            // entry 1; otherwise the stored count is shown against the requirement
                            // at Level[cardId - 1], without clamping.
                            if (UltiGenerics.ExistIdInList(cardId, Gamemanager.Instance.UserData.CardNotBeFound))
                            {
                                _root.GetComponent<CardButtonController>().UpdateInfomationCardInShop(0, (int)Gamemanager.Instance.DatalevelEnemy[cardId][1].cardUpgrade);
                            }
                            else
                            {
                                _root.GetComponent<CardButtonController>().UpdateInfomationCardInShop(Gamemanager.Instance.UserData.EnemyUserData[cardId].EnemyCard, (int)Gamemanager.Instance.DatalevelEnemy[cardId][Gamemanager.Instance.Level[cardId - 1]].cardUpgrade);
                            }
                        }
                    }
                    //change infomation once purchase
                    UpdateInfomationCardInShop(Gamemanager.Instance.UserData.EnemyUserData[cardId].EnemyCard, (int)Gamemanager.Instance.DatalevelEnemy[cardId][Mathf.Min(Gamemanager.Instance.Level[cardId - 1], Gamemanager.Instance.DatalevelEnemy[cardId].Count - 1)].cardUpgrade);
                }
                else
                {
                    // Reached on insufficient gems, or on a cost that is zero or not numeric; the
                    // argument is a localization term.
                    HandleFailedPurchase("TxtShopGemPurchaseFailDescription");
                }
            });
            // Set after the listener is attached; the sprite is assigned only when CardObject
            // exists.
            Card.sprite = _sprite;
        }

        if (IsFree)
        {
            // The free branch checks for a Localize component before setting the term; the paid
            // branch below does not check.
            if (DescriptionCard.GetComponent<Localize>())
            {
                DescriptionCard.GetComponent<Localize>().SetTerm("TxtShopCardDescriptionFreeVideo");
            }
        }
        else
        {
            //ChangeInfo
            LocalizationParamsManager DescriptionManagert = DescriptionCard.GetComponent<LocalizationParamsManager>();
            // NAMECHAR is filled with the enemy name, looked up by cardId, before the term is
            // applied, so the localized description includes that name.
            DescriptionManagert.SetParameterValue("NAMECHAR", Gamemanager.Instance.NameEnemydata[cardId].nameEnemy, localizeNow: true);
            DescriptionCard.GetComponent<Localize>().SetTerm("TxtShopCardDescription1");
        }
    }

    /// <summary>
    /// Setup for type coin or gem
    /// use cost in confirm buy
    /// </summary>
    /// <param name="title"></param>
    /// <param name="description"></param>
    /// <param name="_sprite"></param>
    /// <param name="coinOrGem"></param>
    public void SetupCard2(string title, string description, Sprite _sprite, bool coinOrGem = false)
    {
        // Coin/gem layout: the coin-and-gem panel and title are on, and the card and chest visuals
        // are off; the matching item image is enabled below.
        Spin.gameObject.SetActive(true);
        Gem.gameObject.SetActive(false);
        Coin.gameObject.SetActive(false);
        Card.gameObject.SetActive(false);
        Chest.gameObject.SetActive(false);
        CoinsAndGemObject.gameObject.SetActive(true);
        ChestInfomation.gameObject.SetActive(false);
        Title.gameObject.SetActive(true);
        CardObject.SetActive(false);
        if (coinOrGem)
        {
            // Gems use backdrop 4 and coins use backdrop 0 from ListSpins.
            this.Spin.sprite = GuiMenuController.Instance.ListSpins[4];
            //gem
            this.Gem.sprite = _sprite;
            this.Gem.gameObject.SetActive(true);
            if (IsFree)
            {
                if (DescriptionCoinAndGem.GetComponent<Localize>())
                {
                    // The VALUE parameter is filled with a fixed string before the term is set, so
                    // the localized text is rendered with it.
                    DescriptionCoinAndGem.GetComponent<LocalizationParamsManager>().SetParameterValue("VALUE", "10", true);
                    DescriptionCoinAndGem.GetComponent<Localize>().SetTerm("TxtShopGemFreeDescription");
                }
            }
            else
            {
                // Non-localized text built directly from the arguments: title "Pack" and
                // description "500" give "Buy Pack to get 500gems".
                this.DescriptionCoinAndGem.text = $"Buy {title} to get {description}gems";
            }
        }
        else
        {
            this.Spin.sprite = GuiMenuController.Instance.ListSpins[0];
            //coin
            this.Coin.sprite = _sprite;
            this.Coin.gameObject.SetActive(true);
            if (IsFree)
            {
                if (DescriptionCoinAndGem.GetComponent<Localize>())
                {
                    DescriptionCoinAndGem.GetComponent<LocalizationParamsManager>().SetParameterValue("VALUE", "20", true);
                    DescriptionCoinAndGem.GetComponent<Localize>().SetTerm("TxtShopCoinFreeVideoDescription");
                }
            }
            else
            {
                if (DescriptionCoinAndGem.GetComponent<Localize>())
                {
                    // The paid coin description term is derived from ProductId rather than from
                    // the description argument.
                    DescriptionCoinAndGem.GetComponent<Localize>().SetTerm(UltiGenerics.PaseDescriptionShopCoin(ProductId));
                }
            }
        }
    }

    /// <summary>
    /// Setup for type Chest
    /// use cost in confirm buy
    /// </summary>
    /// <param name="title"></param>
    /// <param name="_sprite"></param>
    /// <param name="idProduct"></param>
    /// <param name="_root"></param>
    public void SetupChest(string title, Sprite _sprite, string idProduct, IAPItem _root)
    {
        // Chest layout: backdrop, chest image, info panel and title are on; the card, coin, gem
        // and coin-and-gem visuals are off.
        Spin.gameObject.SetActive(true);
        Gem.gameObject.SetActive(false);
        Coin.gameObject.SetActive(false);
        Card.gameObject.SetActive(false);
        Chest.gameObject.SetActive(true);
        CoinsAndGemObject.gameObject.SetActive(false);
        ChestInfomation.gameObject.SetActive(true);
        CardObject.SetActive(false);
        Title.gameObject.SetActive(true);
        // Passing true includes inactive children, so the shop chest component is found even while
        // that object is hidden.
        var ShopBuyPrefabObject = GuiMenuController.Instance.ShopBuyChestObject.GetComponentInChildren<RewardChestInShop>(true);
        // Lowercased item type mapping: rare → Silver, epic → Gold, common → Wood, legendary →
        // Magic, each with its chest sprite, backdrop and ActiveChest index. Monthly also maps to
        // Magic but leaves the Spin sprite unchanged. Any other type changes nothing here, so
        // kindChest keeps its previous value.
        switch (UltiGenerics.TypeItem(idProduct).ToLower())
        {
            case "rare":
                this.Chest.sprite = GuiMenuController.Instance.ListChestSprites[1];
                this.Spin.sprite = GuiMenuController.Instance.ListSpins[2];
                kindChest = RewardChest.KindOfChest.Silver;
                
                ShopBuyPrefabObject.KindOfChests = kindChest;
                ShopBuyPrefabObject.ChestImage.ActiveChest(2);
                break;
            case "epic":
                this.Chest.sprite = GuiMenuController.Instance.ListChestSprites[2];
                this.Spin.sprite = GuiMenuController.Instance.ListSpins[3];
                kindChest = RewardChest.KindOfChest.Gold;
                ShopBuyPrefabObject.KindOfChests = kindChest;
                ShopBuyPrefabObject.ChestImage.ActiveChest(3);
                break;
            case "common":
                this.Chest.sprite = GuiMenuController.Instance.ListChestSprites[0];
                this.Spin.sprite = GuiMenuController.Instance.ListSpins[1];
                kindChest = RewardChest.KindOfChest.Wood;
                ShopBuyPrefabObject.KindOfChests = kindChest;
                ShopBuyPrefabObject.ChestImage.ActiveChest(0);

                break;
            case "legendary":
                this.Chest.sprite = GuiMenuController.Instance.ListChestSprites[3];
                this.Spin.sprite = GuiMenuController.Instance.ListSpins[0];
                kindChest = RewardChest.KindOfChest.Magic;
                ShopBuyPrefabObject.KindOfChests = kindChest;
                ShopBuyPrefabObject.ChestImage.ActiveChest(4);
                break;
            case "monthly":
                this.Chest.sprite = GuiMenuController.Instance.ListChestSprites[3];
                kindChest = RewardChest.KindOfChest.Magic;
                ShopBuyPrefabObject.KindOfChests = kindChest;
                ShopBuyPrefabObject.ChestImage.ActiveChest(4);
                break;
        }
        // This listener only returns on "free" text; for type 2 it is the only Claim listener, and
        // for other types it runs alongside Purchase.
        Claim.onClick.AddListener(() =>
        {
            if (CostClaim.text.ToLower().Contains("free"))
            {
                return;
            }
        });
        if (ChestInfomation != null)
        {
            ChestInfomation.gameObject.SetActive(true);
            // Map tier from the highest map level, using integer division: levels 1–10 give key 1,
            // 11–20 give key 2, and 25 gives 3. A missing key reads 0, and (0 - 1) / 10 truncates
            // to 0, so that also gives key 1.
            var chestInShop = Gamemanager.Instance.DataChestInShop[(PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap) - 1) / 10 + 1];
            var coinGemData = Gamemanager.Instance.DataCoinGemInChestShop[(PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap) - 1) / 10 + 1];
            // Each chest kind feeds its own first card-count entries, coin/gem amounts and rarity
            // rates into the same ChestInfomation.Setup signature.
            switch (kindChest)
            {
                case RewardChest.KindOfChest.Wood:
                    ChestInfomation.Setup(chestInShop.NumberCardCommon[0], chestInShop.NumberCardRare[0],
                        chestInShop.NumberCardEpic[0], chestInShop.NumberCardLegend[0], coinGemData.FreeChestCoin,
                        coinGemData.FreeChestGem, chestInShop.FreeCommonRate, chestInShop.FreeRareRate,
                        chestInShop.FreeEpicRate, chestInShop.FreeLegendRate);
                    break;
                case RewardChest.KindOfChest.Silver:
                    ChestInfomation.Setup(chestInShop.NumberCardCommonChestRare[0],
                        chestInShop.NumberCardRareChestRare[0], chestInShop.NumberCardEpicChestRare[0],
                        chestInShop.NumberCardLegendChestRare[0], coinGemData.RareChestCoin, coinGemData.RareChestGem,
                        chestInShop.BlueCommonRate, chestInShop.BlueRareRate, chestInShop.BlueEpicRate,
                        chestInShop.BlueLegendRate);
                    break;
                case RewardChest.KindOfChest.Gold:
                    ChestInfomation.Setup(chestInShop.NumberCardCommonChestEpic[0],
                        chestInShop.NumberCardRareChestEpic[0], chestInShop.NumberCardEpicChestEpic[0],
                        chestInShop.NumberCardLegendChestEpic[0], coinGemData.EpicChestCoin, coinGemData.EpicChestGem,
                        chestInShop.VioletCommonRate, chestInShop.VioletRareRate, chestInShop.VioletEpicRate,
                        chestInShop.VioletLegendRate);
                    break;
                case RewardChest.KindOfChest.Magic:
                    if (UltiGenerics.TypeItem(idProduct).ToLower() == "monthly")
                    {
                        // Monthly packs pass a fixed gem amount of 2500 instead of
                        // LegendaryChestGem, then force the gem row's parent visible. The
                        // analytics event is logged when the panel is configured, not when a
                        // purchase completes.
                        ChestInfomation.Setup(chestInShop.NumberCardCommonChestLegend[0],
                            chestInShop.NumberCardRareChestLegend[0], chestInShop.NumberCardEpicChestLegend[0],
                            chestInShop.NumberCardLegendChestLegend[0], coinGemData.LegendaryChestCoin, 2500,
                            chestInShop.RedCommonRate, chestInShop.RedRareRate, chestInShop.RedEpicRate,
                            chestInShop.RedLegendRate);
                        ChestInfomation.AmountGem.transform.parent.gameObject.SetActive(true);
                        Firebase.Analytics.FirebaseAnalytics.LogEvent("BuyMonthlyPack", "monthlypack", "monthly pack");
                    }
                    else
                    {
                        ChestInfomation.Setup(chestInShop.NumberCardCommonChestLegend[0],
                            chestInShop.NumberCardRareChestLegend[0], chestInShop.NumberCardEpicChestLegend[0],
                            chestInShop.NumberCardLegendChestLegend[0], coinGemData.LegendaryChestCoin,
                            coinGemData.LegendaryChestGem,
                            chestInShop.RedCommonRate, chestInShop.RedRareRate, chestInShop.RedEpicRate,
                            chestInShop.RedLegendRate);
                    }
                    break;
                // SuperMagic and any other kind leave ChestInfomation with whatever it held
                // before.
                case RewardChest.KindOfChest.SuperMagic:
                    break;
                default:
                    break;
            }
        }

    }

    /// <summary>
    /// setup for monthly pack
    /// </summary>
    /// <param name="title"></param>
    /// <param name="_sprite"></param>
    /// <param name="idProduct"></param>
    /// <param name="_root"></param>
    public void SetupMonthly(string title, Sprite _sprite, string idProduct, IAPItem _root)
    {

        // Only CardObject and Chest visibility are set here; unlike SetupChest, Spin sprites and
        // RewardChestInShop.KindOfChests are not touched.
        if (CardObject != null)
        {
            CardObject.gameObject.SetActive(false);
        }

        Chest.gameObject.SetActive(true);

        var ShopBuyPrefabObject = GuiMenuController.Instance.ShopBuyChestObject.GetComponentInChildren<RewardChestInShop>(true);
        // Same type-to-kind mapping as SetupChest, except that only the chest sprite and
        // ActiveChest are updated.
        switch (UltiGenerics.TypeItem(idProduct).ToLower())
        {
            case "rare":
                this.Chest.sprite = GuiMenuController.Instance.ListChestSprites[1];
                kindChest = RewardChest.KindOfChest.Silver;
                
                ShopBuyPrefabObject.ChestImage.ActiveChest(2);
                break;
            case "epic":
                this.Chest.sprite = GuiMenuController.Instance.ListChestSprites[2];
                kindChest = RewardChest.KindOfChest.Gold;
                ShopBuyPrefabObject.ChestImage.ActiveChest(3);
                break;
            case "common":
                this.Chest.sprite = GuiMenuController.Instance.ListChestSprites[0];
                kindChest = RewardChest.KindOfChest.Wood;
                ShopBuyPrefabObject.ChestImage.ActiveChest(0);
                break;
            case "legendary":
                this.Chest.sprite = GuiMenuController.Instance.ListChestSprites[3];
                kindChest = RewardChest.KindOfChest.Magic;
                ShopBuyPrefabObject.ChestImage.ActiveChest(4);
                break;
            case "monthly":
                this.Chest.sprite = GuiMenuController.Instance.ListChestSprites[3];
                kindChest = RewardChest.KindOfChest.Magic;
                ShopBuyPrefabObject.ChestImage.ActiveChest(4);
                break;
        }
        if (ChestInfomation != null)
        {
            ChestInfomation.gameObject.SetActive(true);
            // Same tier index and per-kind data selection as in SetupChest, including the fixed
            // 2500 gems and analytics event for monthly packs.
            var chestInShop = Gamemanager.Instance.DataChestInShop[(PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap) - 1) / 10 + 1];
            var coinGemData = Gamemanager.Instance.DataCoinGemInChestShop[(PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap) - 1) / 10 + 1];
            switch (kindChest)
            {
                case RewardChest.KindOfChest.Wood:
                    ChestInfomation.Setup(chestInShop.NumberCardCommon[0], chestInShop.NumberCardRare[0],
                        chestInShop.NumberCardEpic[0], chestInShop.NumberCardLegend[0], coinGemData.FreeChestCoin,
                        coinGemData.FreeChestGem, chestInShop.FreeCommonRate, chestInShop.FreeRareRate,
                        chestInShop.FreeEpicRate, chestInShop.FreeLegendRate);
                    break;
                case RewardChest.KindOfChest.Silver:
                    ChestInfomation.Setup(chestInShop.NumberCardCommonChestRare[0],
                        chestInShop.NumberCardRareChestRare[0], chestInShop.NumberCardEpicChestRare[0],
                        chestInShop.NumberCardLegendChestRare[0], coinGemData.RareChestCoin, coinGemData.RareChestGem,
                        chestInShop.BlueCommonRate, chestInShop.BlueRareRate, chestInShop.BlueEpicRate,
                        chestInShop.BlueLegendRate);
                    break;
                case RewardChest.KindOfChest.Gold:
                    ChestInfomation.Setup(chestInShop.NumberCardCommonChestEpic[0],
                        chestInShop.NumberCardRareChestEpic[0], chestInShop.NumberCardEpicChestEpic[0],
                        chestInShop.NumberCardLegendChestEpic[0], coinGemData.EpicChestCoin, coinGemData.EpicChestGem,
                        chestInShop.VioletCommonRate, chestInShop.VioletRareRate, chestInShop.VioletEpicRate,
                        chestInShop.VioletLegendRate);
                    break;
                case RewardChest.KindOfChest.Magic:
                    if (UltiGenerics.TypeItem(idProduct).ToLower() == "monthly")
                    {
                        ChestInfomation.Setup(chestInShop.NumberCardCommonChestLegend[0],
                            chestInShop.NumberCardRareChestLegend[0], chestInShop.NumberCardEpicChestLegend[0],
                            chestInShop.NumberCardLegendChestLegend[0], coinGemData.LegendaryChestCoin, 2500,
                            chestInShop.RedCommonRate, chestInShop.RedRareRate, chestInShop.RedEpicRate,
                            chestInShop.RedLegendRate);
                        ChestInfomation.AmountGem.transform.parent.gameObject.SetActive(true);
                        Firebase.Analytics.FirebaseAnalytics.LogEvent("BuyMonthlyPack", "monthlypack", "monthly pack");
                    }
                    else
                    {
                        ChestInfomation.Setup(chestInShop.NumberCardCommonChestLegend[0],
                            chestInShop.NumberCardRareChestLegend[0], chestInShop.NumberCardEpicChestLegend[0],
                            chestInShop.NumberCardLegendChestLegend[0], coinGemData.LegendaryChestCoin,
                            coinGemData.LegendaryChestGem,
                            chestInShop.RedCommonRate, chestInShop.RedRareRate, chestInShop.RedEpicRate,
                            chestInShop.RedLegendRate);
                    }
                    break;
                case RewardChest.KindOfChest.SuperMagic:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// purchase
    /// </summary>
    public void Purchase()
    {
        // Only starts the store purchase; completion is handled outside this class.
        IAPManager.PurchaseProduct(ProductId);
    }

    /// <summary>
    /// Active when cancel button
    /// </summary>
    public void CancelPurchase()
    {
        // Only hides the panel; listeners stay attached until the next Setup clears them.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// reactive when purchase or video completely
    /// </summary>
    public void DonePurchase()
    {
        // Same effect as CancelPurchase: the panel is deactivated.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Active when purchase failed 
    /// </summary>
    /// <param name="error"></param>
    private void HandleFailedPurchase(string error)
    {
        // If no ShopManager instance exists, the failure is not shown at all.
        if (ShopManager.GetInstance())
        {

            // The title term is fixed and the caller's term becomes the description, shown as a
            // single-OK popup.
            ShopManager.ShowMessage("TxtShopGemPurchaseFailTitle", error, PopupImagniationController.TypePopup.OneButtonOkWithDescription, false, true);
        }
    }


    /// <summary>
    /// Update Infomation If type is card 
    /// update detail card number and progress bar
    /// </summary>
    /// <param name="currentCard"></param>
    /// <param name="targetCard"></param>
    void UpdateInfomationCardInShop(int currentCard, int targetCard)
    {
        // Shown as "current/target", for example "3/10".
        this.DetailNumberCard.text = currentCard + "/" + targetCard;
        // Once the count meets the requirement, the full bar and full arrow replace the partial
        // ones. A target of 0 also lands here for any non-negative count, so the division below is
        // never reached with it.
        if (currentCard >= targetCard)
        {
            FullCardUpgrade.gameObject.SetActive(true);
            //active full arrow
            SwitchArrow(false);
            NormalCardUpgrade.gameObject.SetActive(false);
        }
        else
        {

            NormalCardUpgrade.gameObject.SetActive(true);
            FullCardUpgrade.gameObject.SetActive(false);
            SwitchArrow(true);
            // x = -1.5·w + (current/target)·w. With w = 200 and 3/10, x = -300 + 60 = -240; 0
            // copies gives -300, and the bar moves right toward -100 as the count nears the
            // target.
            NormalCardUpgrade.localPosition = new
                Vector3(-CardInfomationBg.rect.width * 1.5f + ((float)currentCard / (float)targetCard) * CardInfomationBg.rect.width, NormalCardUpgrade.localPosition.y, NormalCardUpgrade.localPosition.z);
        }
    }

    /// <summary>
    /// Keeps exactly one of the two arrows visible.
    /// </summary>
    private void SwitchArrow(bool showNormal)
    {
        NormalArrow.SetActive(showNormal);
        FulLArrow.SetActive(!showNormal);
    }
    #endregion
}
