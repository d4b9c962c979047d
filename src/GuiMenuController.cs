/*
 * Runs the main menu's panel switching. Panels open through each menu button's TaskOnClick and
 * close through DisableCanvas by index, and the world map, background, top info bar and bottom
 * button bar are restored after them. CurrentIndex is the shared state: most close paths set it
 * back to 3, and BackFormCardUpgradeToMenu reads it to decide where to return. On enable,
 * PlayerPrefs flags set before the menu is re-entered choose between the region view and an island
 * unlock on the world map, and may show an interstitial ad and the rate panel; the "MenuTutorial"
 * scene takes its own path instead. The class also forwards cloud save, load and delete, and chest
 * reward loading, to Gamemanager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using Facebook.Unity;
using UnityEngine.Playables;
using UnityEngine.Advertisements;
using Firebase.Analytics;
using UnityEngine.Events;
using SIS;
using NaughtyAttributes;
using Spine.Unity;
using MEC;

/// <summary>
/// Singleton component whose references are wired in the inspector. Every method reaches these
/// references through Singleton&lt;GuiMenuController&gt;.Instance, so calls made on any other copy
/// still act on the registered instance.
/// </summary>
public class GuiMenuController : Singleton<GuiMenuController>
{
    #region Add Field
    public RectTransform BattleArrangement;
    [HideInInspector]
    public int CurrentIndex = 3;
    public InfomationUserController InfomationUserController;
    public PreParationSceneController PreparationPlaySceneController;
    public CardViewManager Card;
    public ViewCardController ViewCardController;
    public ShopController Shop;
    public ArenaController Arena;
    public SettingController Setting;
    public ViewUserInfoController ViewUserController;
    public GameObject CanvasDailyBonus;
    public GameObject ChooseLanguage;
    /// <summary>
    /// The seven menu buttons below are switched together by InteracableAll and
    /// ResetStateButtonMenu, so adding a button means updating both methods.
    /// </summary>
    [BoxGroup("Button")]
    public ShopButton Shop_Button;
    [BoxGroup("Button")]
    public UpgradeButton CardUpgrade_Button;
    [BoxGroup("Button")]
    public AreaButton Arena_Button;
    [BoxGroup("Button")]
    public ClanButton Clan_Button;
    [BoxGroup("Button")]
    public DailyModeButton DailyMode_Button;
    [BoxGroup("Button")]
    public DailyBonusButton DailyBonus_Button;
    [BoxGroup("Button")]
    public SettingButton Setting_Button;

    [BoxGroup("Setup world map")]
    public List<SkeletonDataAsset> ListSkeletonWorldMaps;
    [BoxGroup("Setup world map")]
    public List<SkeletonDataAsset> ListSkeletonHeroWorldMaps;
    [BoxGroup("Setup world map")]
    public List<Vector3> PositionHeroInWorldMap;
    public GameObject ButtonControllerArea;
    public EnemyPreview EnemyPreview;
    public ScrollRect CardScroll;

    public Transform CardToMove;
    public GameObject CanvasMainBackground;
    public GameObject WorldMapScrollview;
    #endregion

    [BoxGroup("Skill Icon")]
    public List<Sprite> IconSkills;

    [BoxGroup("Skill Icon Lock")]
    public List<Sprite> IconSkillLocks;
    public GameObject CardButtonMove;
    public EnemyCardInfomation LastSelectedCard;
    public LevelController LevelControllers;
    public RegionController RegionControllers;

    [HideInInspector]
    public bool IsPrebattleScene;
    public GameObject ShopBuyChestObject;

    [BoxGroup("Spin")]
    public List<Sprite> ListSpins;

    [BoxGroup("ChestInShop")]
    public List<Sprite> ListChestSprites;

    public Sprite GemDailyReward;
    public Sprite CoinDailyReward;

    /// <summary>
    /// Start resets this to false. Nothing else in this class reads it.
    /// </summary>
    [HideInInspector]
    public bool IsChangeFormBattleScene;

    /// <summary>
    /// base.Awake runs the Singleton setup first, so Instance is available to the code below and to
    /// other components' Awake or OnEnable.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        if (SceneManager.GetActiveScene().name == "MenuTutorial")
        {
            return;
        }

        // GetInt returns 0 when the key is absent, so the sale canvas opens on the first
        // non-tutorial launch only. The key is set to 1 before the canvas opens, so later launches
        // skip this.
        if (PlayerPrefs.GetInt(StaticDatagame.StateGameForSale) == 0)
        {
            PlayerPrefs.SetInt(StaticDatagame.StateGameForSale, 1);
            this.GetComponent<SaleUltimateController>().SetActiveCanvasSale(true);
        }
    }

    /// <summary>
    /// Called each time the object is enabled, not only once. In the tutorial scene it sets up the
    /// guide for the current step and returns. Otherwise it acts only when CallbackBackMenu holds a
    /// non-zero value.
    /// </summary>
    private void OnEnable()
    {
        if (SceneManager.GetActiveScene().name == "MenuTutorial")
        {
            // GameObject.Find requires an active object named exactly "MenuTutorialController" in
            // the scene, or GetComponent throws.
            MenuTutorialController menuController = GameObject.Find("MenuTutorialController").GetComponent<MenuTutorialController>();

            // Every tutorial step except Map1, Card and Card2 reopens the region view through
            // CallBackFormGamePlay(1).
            if (TutorialController.Instance.Step != TutorialController.StepProgress.Map1
                && TutorialController.Instance.Step != TutorialController.StepProgress.Card
                && TutorialController.Instance.Step != TutorialController.StepProgress.Card2)
            {
                this.CallBackFormGamePlay();
            }


            if (TutorialController.Instance.Step == TutorialController.StepProgress.Map2)
            {
                menuController.ArrowGuideSelectMap2.SetActive(true);
            }

            else if (TutorialController.Instance.Step == TutorialController.StepProgress.Card)
            {
                // The button is wired 0.1 s later through MEC Timing. At that point the upgrade
                // button is enabled and a click opens the tutorial's upgrade step.
                Timing.CallDelayed(0.1f, () =>
                {
                    Singleton<GuiMenuController>.Instance.CardUpgrade_Button.Btn.interactable = true;
                    Singleton<GuiMenuController>.Instance.CardUpgrade_Button.Btn.onClick.AddListener(() =>
                    {
                        menuController.DisplayUpgrade();
                    });

                });

                // In the Card step, the first world map element's button loses every listener and
                // its element component is disabled, so tapping that island does nothing during
                // this step.
                Timing.CallDelayed(0.1f, () =>
                {
                    Singleton<GuiMenuController>.Instance.WorldMapScrollview.transform.GetChild(0).GetChild(0).GetComponent<WorldMapScrollViewElement>().GetButton().onClick.RemoveAllListeners();
                    Singleton<GuiMenuController>.Instance.WorldMapScrollview.transform.GetChild(0).GetChild(0).GetComponent<WorldMapScrollViewElement>().enabled = false;
                });
            }

            else if (TutorialController.Instance.Step == TutorialController.StepProgress.Card2)
            {
                // Card2 wires the same upgrade button, but a click leads to the card swipe step
                // instead.
                Timing.CallDelayed(0.1f, () =>
                {
                    Singleton<GuiMenuController>.Instance.CardUpgrade_Button.Btn.interactable = true;
                    Singleton<GuiMenuController>.Instance.CardUpgrade_Button.Btn.onClick.AddListener(() =>
                    {
                        menuController.DisplaySwipeCard();
                    });

                });
            }
            return;
        }

        // A missing key or a 0 ends here. This also skips hiding the battle button at the end of
        // the method.
        if (!PlayerPrefs.HasKey(StaticDatagame.CallbackBackMenu) || (PlayerPrefs.GetInt(StaticDatagame.CallbackBackMenu) == 0)) return;
        // The shop refresh flag triggers one DailyActionController.rewardClicked call, then it is
        // cleared so the call is not repeated on the next enable.
        if (Singleton<Gamemanager>.Instance.checkCooldownRefreshCardInShop)
        {
            Singleton<GuiMenuController>.Instance.GetComponent<DailyActionController>().rewardClicked();
            Singleton<Gamemanager>.Instance.checkCooldownRefreshCardInShop = false;
        }
        // Value 1 marks a return from gameplay. The key is deleted first, so a later enable
        // without a new value returns at the guard above.
        if (PlayerPrefs.GetInt(StaticDatagame.CallbackBackMenu) == 1)
        {
            //back from gameplay

            // Check show ads when clear level
            PlayerPrefs.DeleteKey(StaticDatagame.CallbackBackMenu);
            if (Singleton<Gamemanager>.Instance.IsShowAdsWhenClearBattle)
            {
                // Example: with MaxLevelMap 11, currentLevel is 10, and with RangeShowIntitialAds
                // 5, checkRage is true because 10 % 5 == 0.
                int currentLevel = PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap) - 1;
                bool checkRage = currentLevel % Singleton<Gamemanager>.Instance.RangeShowIntitialAds == 0;
                int stateRateGame = PlayerPrefs.GetInt(StaticDatagame.StateRateGame);
                // && binds tighter than ||, so this equals checkRage && (stateRateGame == 2 ||
                // currentLevel % DistanceCheckShowRate != 0). Continuing the example with
                // DistanceCheckShowRate 10: 10 % 10 == 0, so the ad is shown only if StateRateGame
                // is 2. With DistanceCheckShowRate 3, 10 % 3 == 1, so the ad is shown.
                bool checkAdmod = stateRateGame == 2 && checkRage || checkRage && (currentLevel % this.GetComponent<RateUltiamateController>().DistanceCheckShowRate != 0);
                if (checkAdmod)
                {
                    AdmobController.instance.ShowInterstitial();
                }
            }
            // Runs on every return from gameplay, whether or not ads are enabled or an ad was just
            // requested.
            this.GetComponent<RateUltiamateController>().CheckShowRatePanel();

            // Set active Game objects
            if(PlayerPrefs.GetInt(StaticDatagame.StateIsland2) == 1)
            {
                // A value of 1 is moved to 2 before the unlock runs, so this branch fires once. If
                // both island flags are 1, island 2 is handled first and island 3 waits for the
                // next return.
                PlayerPrefs.SetInt(StaticDatagame.StateIsland2, 2);
                this.CallBackFormGamePlay(2);
            }
            else if(PlayerPrefs.GetInt(StaticDatagame.StateIsland3) == 1)
            {
                PlayerPrefs.SetInt(StaticDatagame.StateIsland3, 2);
                this.CallBackFormGamePlay(3);
            }
            else
            {
                // With no pending island unlock, the menu goes back to the region view the player
                // left from.
                this.CallBackFormGamePlay(1);
            }
        }
        else if (PlayerPrefs.GetInt(StaticDatagame.CallbackBackMenu) == 2)
        {
            // Value 2 only clears the key and then falls through to hiding the battle button.
            PlayerPrefs.DeleteKey(StaticDatagame.CallbackBackMenu);
        }
        // Reached for any non-zero CallbackBackMenu value, including values other than 1 and 2,
        // which skip both branches.
        PreparationPlaySceneController.BattleButton.gameObject.SetActive(false);
    }
    /// <summary>
    /// Index 1 hides the world map, background and bottom bar and opens the region view for
    /// StaticDatagame.CurrentRegionIndex. Indexes 2 and 3 show the world map and, after 0.1 s,
    /// scroll it to element index - 1, whose island then plays its unlock. Any other value does nothing.
    /// </summary>
    private void CallBackFormGamePlay(int index = 1)
    {
        switch (index)
        {
            case 1:
                Singleton<GuiMenuController>.Instance.CurrentIndex = 3;
                Singleton<GuiMenuController>.Instance.WorldMapScrollview.SetActive(false);
                Singleton<GuiMenuController>.Instance.CanvasMainBackground.SetActive(false);
                Singleton<GuiMenuController>.Instance.ButtonControllerArea.SetActive(false);
                Singleton<GuiMenuController>.Instance.InfomationUserController.DeActiveProfile();
                Singleton<GuiMenuController>.Instance.InfomationUserController.AddNormalBackFormSelectMap();
                Singleton<GuiMenuController>.Instance.RegionControllers.gameObject.SetActive(true);
                // The region shown comes from the static StaticDatagame.CurrentRegionIndex. This
                // method does not set it.
                Singleton<GuiMenuController>.Instance.RegionControllers.ActiveRegionWithIndex(StaticDatagame.CurrentRegionIndex);
                break;
            case 2:
                Singleton<GuiMenuController>.Instance.CurrentIndex = 3;
                Singleton<GuiMenuController>.Instance.WorldMapScrollview.SetActive(true);
                Singleton<GuiMenuController>.Instance.CanvasMainBackground.SetActive(true);
                // The selection runs 0.1 s after the scroll view is activated on the line above.
                Timing.CallDelayed(0.1f, () =>
                {
                    // The scroll target 1 and the child read in the callback, GetChild(1), must
                    // refer to the same island. This relies on the content children being ordered
                    // like the islands.
                    Singleton<GuiMenuController>.Instance.WorldMapScrollview.transform.GetChild(0).GetComponent<WorldMapScrollView>().UpdateSelection(1, () =>
                    {
                        var element = Singleton<GuiMenuController>.Instance.WorldMapScrollview.transform.GetChild(0).GetChild(1).GetComponent<WorldMapScrollViewElement>();
                        // Unlock plays the reveal animation, then shows the hero and switches to
                        // the idle animation named on the element.
                        Unlock(element.SkeletonWorldmap, element.SkeletonHero, element.IdleNameAnim);
                    });
                });
                break;
            case 3:
                Singleton<GuiMenuController>.Instance.CurrentIndex = 3;
                Singleton<GuiMenuController>.Instance.WorldMapScrollview.SetActive(true);
                Singleton<GuiMenuController>.Instance.CanvasMainBackground.SetActive(true);
                Timing.CallDelayed(0.1f, () =>
                {
                    // Same sequence as case 2, using the third content child (index 2) for both
                    // the scroll and the unlock.
                    Singleton<GuiMenuController>.Instance.WorldMapScrollview.transform.GetChild(0).GetComponent<WorldMapScrollView>().UpdateSelection(2, () =>
                    {
                        var element = Singleton<GuiMenuController>.Instance.WorldMapScrollview.transform.GetChild(0).GetChild(2).GetComponent<WorldMapScrollViewElement>();
                        Unlock(element.SkeletonWorldmap, element.SkeletonHero, element.IdleNameAnim);
                    });
                });
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The flag is only cleared here. The first branch has no body, so nothing happens when the
    /// flag is already false.
    /// </summary>
    private void Start()
    {
        if (!IsChangeFormBattleScene)
        {
        }
        else
        {
            IsChangeFormBattleScene = false;
        }
    }
    /// <summary>
    /// Each button object must carry a UnityEngine.UI.Button component, or GetComponent returns
    /// null and the assignment throws. Buttons not listed here are unaffected.
    /// </summary>
    public void InteracableAll(bool isInteracable)
    {
        Shop_Button.GetComponent<Button>().interactable = isInteracable;
        CardUpgrade_Button.GetComponent<Button>().interactable = isInteracable;
        Arena_Button.GetComponent<Button>().interactable = isInteracable;
        Setting_Button.GetComponent<Button>().interactable = isInteracable;
        Clan_Button.GetComponent<Button>().interactable = isInteracable;
        DailyBonus_Button.GetComponent<Button>().interactable = isInteracable;
        DailyMode_Button.GetComponent<Button>().interactable = isInteracable;
    }

    /// <summary>
    /// Background and world map are always shown first, whatever the index. Index 3 closes the
    /// region view and leaves CurrentIndex as it is. Indexes 5 and 6 close the Arena object. The
    /// profile comes back only for 0, 2, 3 and 4. Unknown indexes just show the map.
    /// </summary>
    public void DisableCanvas(int index)
    {
        // The floating card-move button is hidden before any panel closes, whichever index is
        // passed.
        if (CardButtonMove.activeSelf)
        {
            CardButtonMove.SetActive(false);
        }
        Singleton<GuiMenuController>.Instance.CanvasMainBackground.SetActive(true);
        Singleton<GuiMenuController>.Instance.WorldMapScrollview.SetActive(true);
        switch (index)
        {
            case 0:
                Singleton<GuiMenuController>.Instance.Shop.gameObject.SetActive(false);
                Singleton<GuiMenuController>.Instance.CurrentIndex = 3;
                Singleton<GuiMenuController>.Instance.InfomationUserController.TurnOnProfile();
                break;
            case 1:
                // Closing the card panel does not restore the profile, unlike the shop, arena,
                // region and setting cases.
                Singleton<GuiMenuController>.Instance.Card.gameObject.SetActive(false);
                Singleton<GuiMenuController>.Instance.CurrentIndex = 3;
                break;
            case 2:
                // Uses the Arena field directly, which refers to the same object as the
                // singleton's Arena in cases 5 and 6.
                Arena.gameObject.SetActive(false);
                Singleton<GuiMenuController>.Instance.CurrentIndex = 3;
                Singleton<GuiMenuController>.Instance.InfomationUserController.TurnOnProfile();
                break;
            case 3:
                // CurrentIndex is not touched here, so it keeps whatever value the caller left.
                Singleton<GuiMenuController>.Instance.RegionControllers.gameObject.SetActive(false);
                Singleton<GuiMenuController>.Instance.InfomationUserController.TurnOnProfile();
                break;
            case 4:
                Singleton<GuiMenuController>.Instance.Setting.gameObject.SetActive(false);
                Singleton<GuiMenuController>.Instance.CurrentIndex = 3;
                Singleton<GuiMenuController>.Instance.InfomationUserController.TurnOnProfile();
                break;
            case 5:
                Singleton<GuiMenuController>.Instance.Arena.gameObject.SetActive(false);
                Singleton<GuiMenuController>.Instance.CurrentIndex = 3;
                break;
            case 6:
                Singleton<GuiMenuController>.Instance.Arena.gameObject.SetActive(false);
                Singleton<GuiMenuController>.Instance.CurrentIndex = 3;
                break;
            case 7:
                // Index 7 hides the daily bonus canvas, matching DailyBonus_Button in
                // ActiveCanvas(7).
                Singleton<GuiMenuController>.Instance.CanvasDailyBonus.SetActive(false);
                Singleton<GuiMenuController>.Instance.CurrentIndex = 3;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Opens a panel by calling the matching button's TaskOnClick, so it follows the same path as a
    /// tap. The indexes pair with DisableCanvas, although 5 opens the clan button here while
    /// DisableCanvas(5) closes Arena.
    /// </summary>
    public void ActiveCanvas(int index)
    {
        switch (index)
        {
            case 0:
                // The shop opens with the arguments false and 0. Their meaning is defined in
                // ShopButton.
                Shop_Button.TaskOnClick(false, 0);
                break;
            case 1:
                CardUpgrade_Button.TaskOnClick();
                break;
            case 2:
                Arena_Button.TaskOnClick();
                break;
            case 3:
                break;
            case 4:
                Setting_Button.TaskOnClick();
                break;
            case 5:
                Clan_Button.TaskOnClick();
                break;
            case 6:
                DailyMode_Button.TaskOnClick();
                break;
            case 7:
                DailyBonus_Button.TaskOnClick();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Restores the map state like DisableCanvas does, but closes no panel and leaves
    /// CardButtonMove and the profile unchanged.
    /// </summary>
    public void PayBackWorldMap()
    {
        Singleton<GuiMenuController>.Instance.CanvasMainBackground.SetActive(true);
        Singleton<GuiMenuController>.Instance.WorldMapScrollview.SetActive(true);
        Singleton<GuiMenuController>.Instance.CurrentIndex = 3;
    }

    /// <summary>
    /// Loads the coin, gem and card rewards for one chest kind, in that order, through Gamemanager.
    /// </summary>
    public void InitChestInShop(RewardChest.KindOfChest kindChest)
    {
        Singleton<Gamemanager>.Instance.LoadCoinWithChestInShop(kindChest);
        Singleton<Gamemanager>.Instance.LoadGemWithChestInShop(kindChest);
        Singleton<Gamemanager>.Instance.LoadCardRewardDataShop(kindChest);
    }
    /// <summary>
    /// For a panel index, highlights that button's label gradient, and for every other button makes
    /// it non-interactable and removes its gradient. The highlighted button's own interactable
    /// state is left as it was. Mapping: 0 Shop, 1 Card, 2 Arena, 4 Setting, 5 Clan, 6 DailyMode, 7
    /// DailyBonus. Any other value does nothing.
    /// </summary>
    public void ResetStateButtonMenu(int index)
    {
        switch (index)
        {
            case 0:
                Singleton<GuiMenuController>.Instance.Shop_Button.TextShop.ChangeColorGadien();
                Singleton<GuiMenuController>.Instance.CardUpgrade_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.CardUpgrade_Button.TextCard.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Arena_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Arena_Button.TextArena.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Setting_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Setting_Button.TextSetting.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Clan_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Clan_Button.TextClan.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyMode_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.DailyMode_Button.TextDailyMode.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.TextDailyBonus.TurnOffColorGadien();
                break;
            case 1:
                CardUpgrade_Button.TextCard.ChangeColorGadien();
                Singleton<GuiMenuController>.Instance.Shop_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Shop_Button.TextShop.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Arena_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Arena_Button.TextArena.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Setting_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Setting_Button.TextSetting.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Clan_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Clan_Button.TextClan.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyMode_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.DailyMode_Button.TextDailyMode.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.TextDailyBonus.TurnOffColorGadien();
                break;
            case 2:
                Singleton<GuiMenuController>.Instance.Arena_Button.TextArena.ChangeColorGadien();
                Singleton<GuiMenuController>.Instance.CardUpgrade_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.CardUpgrade_Button.TextCard.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Shop_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Shop_Button.TextShop.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Setting_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Setting_Button.TextSetting.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Clan_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Clan_Button.TextClan.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyMode_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.DailyMode_Button.TextDailyMode.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.TextDailyBonus.TurnOffColorGadien();
                break;
            case 5:
                Singleton<GuiMenuController>.Instance.Clan_Button.TextClan.ChangeColorGadien();
                Singleton<GuiMenuController>.Instance.CardUpgrade_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.CardUpgrade_Button.TextCard.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Shop_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Shop_Button.TextShop.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Arena_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Arena_Button.TextArena.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Setting_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Setting_Button.TextSetting.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyMode_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.DailyMode_Button.TextDailyMode.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.TextDailyBonus.TurnOffColorGadien();
                break;
            // Index 3, the map, removes every gradient but changes no interactable state. It also
            // reshows the sale and free gem objects when they exist.
            case 3:
                Singleton<GuiMenuController>.Instance.CardUpgrade_Button.TextCard.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Shop_Button.TextShop.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Setting_Button.TextSetting.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Arena_Button.TextArena.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Clan_Button.TextClan.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyMode_Button.TextDailyMode.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.TextDailyBonus.TurnOffColorGadien();
                // The != null test and the implicit bool test on the next check both use Unity's
                // object checks, which treat a destroyed object as missing.
                if (Singleton<GuiMenuController>.Instance.InfomationUserController.SaleOff != null)
                {
                    Singleton<GuiMenuController>.Instance.InfomationUserController.SaleOff.SetActive(true);
                }
                if (Singleton<GuiMenuController>.Instance.InfomationUserController.FreeGem)
                {
                    Singleton<GuiMenuController>.Instance.InfomationUserController.FreeGem.SetActive(true);
                }
                break;
            case 4:
                Singleton<GuiMenuController>.Instance.Setting_Button.TextSetting.ChangeColorGadien();
                Singleton<GuiMenuController>.Instance.CardUpgrade_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.CardUpgrade_Button.TextCard.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Shop_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Shop_Button.TextShop.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Arena_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Arena_Button.TextArena.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Clan_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Clan_Button.TextClan.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyMode_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.DailyMode_Button.TextDailyMode.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.TextDailyBonus.TurnOffColorGadien();
                break;

            case 7:
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.TextDailyBonus.ChangeColorGadien();
                Singleton<GuiMenuController>.Instance.CardUpgrade_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.CardUpgrade_Button.TextCard.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Shop_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Shop_Button.TextShop.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Setting_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Setting_Button.TextSetting.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Arena_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Arena_Button.TextArena.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Clan_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Clan_Button.TextClan.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyMode_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.DailyMode_Button.TextDailyMode.TurnOffColorGadien();
                break;
            case 6:
                Singleton<GuiMenuController>.Instance.DailyMode_Button.TextDailyMode.ChangeColorGadien();
                Singleton<GuiMenuController>.Instance.CardUpgrade_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.CardUpgrade_Button.TextCard.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Shop_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Shop_Button.TextShop.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Setting_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Setting_Button.TextSetting.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Arena_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Arena_Button.TextArena.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.Clan_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.Clan_Button.TextClan.TurnOffColorGadien();
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.SetInteracable(false);
                Singleton<GuiMenuController>.Instance.DailyBonus_Button.TextDailyBonus.TurnOffColorGadien();

                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The index is ignored, so every call makes all seven buttons interactable.
    /// </summary>
    public void ActiveInteracble(int index)
    {
        InteracableAll(true);
    }
    public void TurnOnButtonArea(int index)
    {
        switch (index)
        {
            case 1:
                break;
            case 2:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// After timeDelay seconds (MEC), the top bar is activated and its DOTweenAnimation restarts by
    /// id. The id must match one set on that object's DOTweenAnimation component.
    /// </summary>
    public void PayBackInfomationTopBar(float timeDelay)
    {
        Timing.CallDelayed(timeDelay, () =>
        {
            Singleton<GuiMenuController>.Instance.InfomationUserController.gameObject.SetActive(true);
            Singleton<GuiMenuController>.Instance.InfomationUserController.GetComponent<DOTweenAnimation>().DORestartById("punpuninfo456");
        });
    }
    /// <summary>
    /// Same pattern for the bottom button bar. Its animation id must match the one set on
    /// ButtonControllerArea.
    /// </summary>
    public void PayBackButtonControllerBottomBar(float timeDelay)
    {
        Timing.CallDelayed(timeDelay, () =>
        {
            Singleton<GuiMenuController>.Instance.ButtonControllerArea.gameObject.SetActive(true);
            Singleton<GuiMenuController>.Instance.ButtonControllerArea.GetComponent<DOTweenAnimation>().DORestartById("punposbtncontroller");
        });
    }
    /// <summary>
    /// With false, returns from a panel to the menu. DisableCanvas receives CurrentIndex before it
    /// resets that index, which is how it knows which panel to close. With true, returns from card
    /// viewing to the screen recorded in CurrentIndex.
    /// </summary>
    public void BackFormCardUpgradeToMenu(bool isUpgradeScene = false)
    {
        if (!isUpgradeScene)
        {
            Singleton<GuiMenuController>.Instance.InfomationUserController.TurnOnProfile();

            // The bottom bar comes back 0.15 s later, while the profile and the panel closing
            // happen immediately.
            Singleton<GuiMenuController>.Instance.PayBackButtonControllerBottomBar(0.15f);
            Singleton<GuiMenuController>.Instance.DisableCanvas(Singleton<GuiMenuController>.Instance.CurrentIndex);
            Singleton<GuiMenuController>.Instance.ResetStateButtonMenu(3);
            return;
        }
        // Only CurrentIndex 1 (card panel) and 3 (preparation) change the screen here. Any other
        // value still reaches the back button setup below.
        switch (Singleton<GuiMenuController>.Instance.CurrentIndex)
        {
            case 1:
                Singleton<GuiMenuController>.Instance.ViewCardController.PanelInfomation.GetComponent<DOTweenAnimation>().DORestartById("k02");
                Singleton<GuiMenuController>.Instance.ViewCardController.DiableEnemyPreview();
                // All buttons are unlocked, then locked again while the tutorial is unfinished and
                // not skipped, so during the tutorial the menu stays blocked.
                Singleton<GuiMenuController>.Instance.InteracableAll(true);
                Singleton<GuiMenuController>.Instance.Card.gameObject.SetActive(true);
                Singleton<GuiMenuController>.Instance.Card.UpdateCard();
                if (!TutorialController.Instance.StateTutorial.Equals(TutorialController.TutorialState.DONE) && !Singleton<Gamemanager>.Instance.InitialData.IsSkipTutorial)
                {
                    Singleton<GuiMenuController>.Instance.InteracableAll(false);
                }
                break;
            case 3:
                Singleton<GuiMenuController>.Instance.ViewCardController.PanelInfomation.GetComponent<DOTweenAnimation>().DORestartById("k02");
                Singleton<GuiMenuController>.Instance.ViewCardController.DiableEnemyPreview();
                Singleton<GuiMenuController>.Instance.PreparationPlaySceneController.gameObject.SetActive(true);
                // The preparation screen replaces the top info bar, and Setup runs after the
                // object is active.
                Singleton<GuiMenuController>.Instance.InfomationUserController.gameObject.SetActive(false);
                Singleton<GuiMenuController>.Instance.PreparationPlaySceneController.Setup();
                break;
            default:
                break;
        }
        // Runs on both upgrade-scene branches and also on unmatched indexes.
        Singleton<GuiMenuController>.Instance.InfomationUserController.AddNormalBackButton(true);
    }
    /// <summary>
    /// Same sequence as the non-upgrade branch above, but always closes the region view, which is
    /// index 3.
    /// </summary>
    public void BackFromSelectMapToMenu()
    {
        Singleton<GuiMenuController>.Instance.InfomationUserController.TurnOnProfile();

        Singleton<GuiMenuController>.Instance.PayBackButtonControllerBottomBar(0.15f);
        Singleton<GuiMenuController>.Instance.DisableCanvas(3);
        Singleton<GuiMenuController>.Instance.ResetStateButtonMenu(3);
    }
    public void Save()
    {
        // The data bundle is built before the cloud save, so the save sends the current state.
        Singleton<Gamemanager>.Instance.InitDataBundleToSave();
        Singleton<Gamemanager>.Instance.cloudSaveSystem.SaveToCloud();
    }
    public void Load()
    {
        // Starts a cloud load. What happens with the loaded data is handled by cloudSaveSystem.
        Singleton<Gamemanager>.Instance.cloudSaveSystem.LoadFromCloud();
    }
    /// <summary>
    /// Hands loading of the "EventHorizon" scene to the given loader, passing along whether the
    /// data came from the cloud.
    /// </summary>
    public void AcceptData(bl_SceneLoader loader, bool isLoadFormCloud = true)
    {
        loader.LoadLevelUltiDone("EventHorizon", isLoadFormCloud);
    }
    public void Delete()
    {
        // Asks the cloud save system to delete the game data stored under "becastle".
        Singleton<Gamemanager>.Instance.cloudSaveSystem.DeleteGameData("becastle");
    }
    /// <summary>
    /// Switches from the shop to the chest opening view. It plays the shop's clip at this object's
    /// position, shows the chest object, then hides the shop and every menu layer that is currently
    /// shown.
    /// </summary>
    public void TurnOffWhenOpenChest()
    {
        Singleton<Gamemanager>.Instance.PlayAudio(ShopManager.instance.clip, ShopManager.instance.volume, transform.position, false);
        Singleton<GuiMenuController>.Instance.ShopBuyChestObject.SetActive(true);
        Singleton<GuiMenuController>.Instance.Shop.ConfirmBuyStep1.gameObject.SetActive(false);
        Singleton<GuiMenuController>.Instance.Shop.gameObject.SetActive(false);
        if (Singleton<GuiMenuController>.Instance.RegionControllers.gameObject.activeSelf)
        {
            Singleton<GuiMenuController>.Instance.RegionControllers.gameObject.SetActive(false);
        }
        if (Singleton<GuiMenuController>.Instance.CanvasMainBackground.gameObject.activeSelf)
        {
            // The background is hidden 0.2 s later, while the other layers are hidden at once.
            Timing.CallDelayed(0.2f, () =>
            {
                Singleton<GuiMenuController>.Instance.CanvasMainBackground.gameObject.SetActive(false);
            });
        }
        if (Singleton<GuiMenuController>.Instance.ButtonControllerArea.gameObject.activeSelf)
        {
            Singleton<GuiMenuController>.Instance.ButtonControllerArea.gameObject.SetActive(false);
        }
        if (Singleton<GuiMenuController>.Instance.InfomationUserController.gameObject.activeSelf)
        {
            Singleton<GuiMenuController>.Instance.InfomationUserController.gameObject.SetActive(false);
        }
        // This check tests whether the object exists rather than activeSelf, so the world map is
        // deactivated even when it is already inactive.
        if (Singleton<GuiMenuController>.Instance.WorldMapScrollview.gameObject)
        {
            Singleton<GuiMenuController>.Instance.WorldMapScrollview.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Plays UnlockNameAnim, "Reveal" unless given, and waits its duration as reported by
    /// Gamemanager. It then shows the hero and switches the map to the idle animation. Changing
    /// AnimationName takes effect immediately, so calling this again restarts the sequence while
    /// the first delayed switch is still pending.
    /// </summary>
    public void Unlock(SkeletonAnimation skeletonWorldmap, GameObject skeletonHero, string IdleNameAnim, string UnlockNameAnim = "Reveal")
    {
        skeletonWorldmap.AnimationName = UnlockNameAnim;
        Timing.CallDelayed(Singleton<Gamemanager>.Instance.GetDurationAnimation(UnlockNameAnim, skeletonWorldmap), () =>
        {
            skeletonHero.SetActive(true);
            skeletonWorldmap.AnimationName = IdleNameAnim;
        });
    }
}
