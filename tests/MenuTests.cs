/*
 * Plays the main menu through the host's prompt and checks which panels are shown afterwards. It
 * covers navigation, the touch lock, header and profile values, region level nodes, island
 * unlocking after a win, the sale and rate popups, settings, refused sign-ins and the local cloud
 * file. Tests that seed progress use MenuAfter, which restarts so the values are read at start.
 * The current screen is read from GuiMenuController.CurrentIndex and the activity of named
 * objects.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using State = MapLevel.StateMapCamplain;

public class MenuTests : GameTest
{
    /// <summary>
    /// True only when the object exists and is active together with all its parents, so a missing
    /// path counts as hidden instead of throwing.
    /// </summary>
    private static bool Active(string path)
    {
        GameObject go = Host.Commands.Find(path);
        return go != null && go.activeInHierarchy;
    }

    [Fact]
    public void ClanDailyModeAndTheHeaderGearOpenTheirPanelsAndEachBackButtonReturnsToTheMap()
    {
        GuiMenuController menu = StartInMenu();

        // Clan, DailyMode and the header gear each set their own page index. Opening Settings
        // hides the Arena panel that DailyMode showed.
        Play("click Canvas/BottomBar/Clan", "wait 0.1");
        Assert.Equal(5, menu.CurrentIndex);
        Play("click Canvas/BottomBar/DailyMode", "wait 0.1");
        Assert.Equal(6, menu.CurrentIndex);
        Assert.True(menu.Arena.gameObject.activeInHierarchy);
        Play("click Canvas/Header/Setting", "wait 0.1");
        Assert.Equal(4, menu.CurrentIndex);
        Assert.True(menu.Setting.gameObject.activeInHierarchy);
        Assert.False(menu.Arena.gameObject.activeInHierarchy);

        // Each way is one open-then-close sequence, and its first line labels any failing
        // assertion. The map screen shows as index 3 with the world map, button area and profile
        // visible, and the region, card and setting panels inactive.
        foreach (string[] way in new[]
        {
            new[] { "click Canvas/BottomBar/Cards", "wait 0.1", "click Canvas/Header/Back" },
            new[] { "click Canvas/BottomBar/DailyBonus", "wait 0.1", "click Canvas/DailyBonus/Close" },
            new[] { "click Canvas/WorldMap/Content/Island1", "wait 0.1", "click Canvas/Header/Back" },
        })
        {
            Assert.DoesNotContain("!", Play(way.Append("wait 0.3").ToArray()));
            Assert.Equal(3, menu.CurrentIndex);
            Assert.True(menu.WorldMapScrollview.activeInHierarchy, way[0]);
            Assert.True(menu.ButtonControllerArea.activeInHierarchy, way[0]);
            Assert.True(Active("Canvas/Header/Profile"), way[0]);
            Assert.False(menu.RegionControllers.gameObject.activeSelf || menu.Card.gameObject.activeSelf || menu.Setting.gameObject.activeSelf, way[0]);
        }
    }

    [Fact]
    public void MenuButtonsIgnoreTapsWhileAMoveIsUnderWay()
    {
        GuiMenuController menu = StartInMenu();
        // With IsFinishTouch false, each menu button is ignored and the map stays at index 3. The
        // finally block restores the static flag so later tests do not start locked.
        StaticDatagame.IsFinishTouch = false;
        try
        {
            foreach (string button in new[] { "BottomBar/Shop", "BottomBar/Cards", "BottomBar/Arena", "BottomBar/Clan", "BottomBar/DailyMode", "BottomBar/DailyBonus", "BottomBar/Setting", "Header/Setting" })
            {
                Play("click Canvas/" + button, "wait 0.1");
                Assert.Equal(3, menu.CurrentIndex);
                Assert.True(menu.WorldMapScrollview.activeInHierarchy, button);
            }
            // One tap let through opens the shop. The Map tap made after locking again is ignored,
            // leaving the shop shown at index 0.
            StaticDatagame.IsFinishTouch = true;
            Play("click Canvas/BottomBar/Shop", "wait 0.1");
            StaticDatagame.IsFinishTouch = false;
            Play("click Canvas/BottomBar/Map", "wait 0.1");
            Assert.Equal(0, menu.CurrentIndex);
            Assert.True(menu.Shop.gameObject.activeInHierarchy);
        }
        finally
        {
            StaticDatagame.IsFinishTouch = true;
        }
    }

    [Fact]
    public void HeaderShowsTheSavedLevelExperienceAndStaminaAndItsButtonsOpenTheShopOnTheirTabs()
    {
        // MenuAfter stores these prefs and restarts, so the header shows values loaded at start.
        GuiMenuController menu = MenuAfter(("level", 3), ("currentExp", 30), ("expNeed", 120), ("stamina", 12));

        string header = Play("show Canvas/Header");
        Assert.Contains("LevelBadge/Level: 3", header);
        Assert.Contains("ExpBar/Exp: 30 / 120", header);
        Assert.Contains("Stamina/Amount: 12", header);
        Assert.Equal(-150f, menu.InfomationUserController.ExpBarRect.localPosition.x, 3);

        // Each header button opens the shop (index 0) on its own tab. Going back to the map
        // between buttons makes each one start from the same screen.
        foreach (var (button, page) in new[] { ("Coin/Add", menu.Shop.ItemCardCoin), ("Gem/Add", menu.Shop.ItemCardGem), ("SaleOff", menu.Shop.ItemSaleShop) })
        {
            Assert.DoesNotContain("!", Play("click Canvas/Header/" + button, "wait 0.1"));
            Assert.Equal(0, menu.CurrentIndex);
            Assert.True(page.activeInHierarchy, button);
            Play("click Canvas/BottomBar/Map", "wait 0.2");
        }
    }

    [Fact]
    public void ProfileShowsThePlayerAndClosingReturnsToWhereItWasOpened()
    {
        GuiMenuController menu = MenuAfter(("level", 3), ("currentExp", 30), ("expNeed", 420));

        string profile = Play("click Canvas/Header/Profile", "wait 0.1", "show Canvas/UserInfo");
        Assert.Contains("UserInfo/Level: <color=yellow>3</color>", profile);
        Assert.Contains("UserInfo/ExpBar/Exp: 30/420", profile);
        Assert.Contains("TowerHealth/Amount: 1300", profile);
        // Cards found equals the initial card list, since the seeded prefs add no cards.
        Assert.Contains("CardsFound/Amount: " + Gamemanager.Instance.InitialData.Cards.Count, profile);

        Play("click Canvas/UserInfo/Close", "wait 0.1");
        Assert.True(menu.WorldMapScrollview.activeInHierarchy);
        Assert.True(menu.CanvasMainBackground.activeInHierarchy);
        Assert.False(menu.RegionControllers.gameObject.activeSelf);

        // The Map button brings the region view; the profile opened over it closes back to it.
        Play("click Canvas/BottomBar/Shop", "wait 0.1", "click Canvas/BottomBar/Map", "wait 0.2",
            "click Canvas/Header/Profile", "wait 0.1", "click Canvas/UserInfo/Close", "wait 0.1");
        Assert.True(menu.RegionControllers.gameObject.activeInHierarchy);

        // Opened from the shop, the profile closes back to the shop at index 0 and hides itself.
        Play("click Canvas/BottomBar/Shop", "wait 0.1", "click Canvas/Header/Profile", "wait 0.1", "click Canvas/UserInfo/Close", "wait 0.1");
        Assert.False(menu.ViewUserController.gameObject.activeSelf);
        Assert.True(menu.Shop.gameObject.activeInHierarchy);
        Assert.Equal(0, menu.CurrentIndex);
    }

    [Fact]
    public void LevelNodesShowClearedCurrentAndLockedFromTheSavedProgressAndEachIslandItsRegion()
    {
        // With maxlevelMap 3 and currentLevel 3, region 1 shows levels 1 and 2 cleared, level 3 as
        // the battle and level 4 locked. This holds both as node state and as the node's animation
        // name.
        GuiMenuController menu = MenuAfter(("maxlevelMap", 3), ("currentLevel", 3), ("currentLevel0", 1), ("currentLevel1", 1));
        MapLevel Node(int region, int level) => Host.Commands.Find($"Canvas/RegionMap/Content/Region{region}/Levels/Level{level}").GetComponent<MapLevel>();

        Play("click Canvas/WorldMap/Content/Island1", "wait 0.1");
        Assert.Equal(new[] { State.Clear, State.Clear, State.Battle, State.Locked }, Enumerable.Range(1, 4).Select(l => Node(1, l).StateMap));
        Assert.Equal(new[] { "Clear", "Clear", "Battle", "Locked" }, Enumerable.Range(1, 4).Select(l => Node(1, l).LevelSpineData.AnimationName));

        // A tap on the locked level is ignored, so the preparation panel stays inactive.
        Play("click Canvas/RegionMap/Content/Region1/Levels/Level4", "wait 0.2");
        Assert.False(menu.PreparationPlaySceneController.gameObject.activeSelf);

        Play("click Canvas/Header/Back", "wait 0.2", "click Canvas/WorldMap/Content/Island2", "wait 0.1");
        Assert.True(Active("Canvas/RegionMap/Content/Region2"));
        Assert.False(Active("Canvas/RegionMap/Content/Region1"));
        // Island 2 shows only region 2, stores region index 1, and its level 21 is locked because
        // the highest level is 3.
        Assert.Equal(1, PlayerPrefs.GetInt(StaticDatagame.CurrentRegion));
        Assert.Equal(State.Locked, Node(2, 21).StateMap);
    }

    [Fact]
    public void WinningAnIslandsLastLevelUnlocksTheNextIslandOnce()
    {
        // Each pass starts a battle, sets MaxLevelMap to 21 as the win would, and returns through
        // BackMenu(1). The first pass wins island 1's last level; the second wins a level on the
        // already unlocked island 2.
        GuiMenuController menu = MenuAfter(("maxlevelMap", 20), ("currentLevel", 20));

        foreach (string level in new[] { "Region1/Levels/Level20", "Region2/Levels/Level21" })
        {
            string island = level.StartsWith("Region1") ? "Island1" : "Island2";
            Play("click Canvas/WorldMap/Content/" + island, "wait 0.1", "click Canvas/RegionMap/Content/" + level, "wait 0.3",
                "click Canvas/Preparation/Bottom/Fight", "wait 1");
            Assert.Equal("Gameplay", Scene);
            // The won battle has raised the highest level; its last button goes back to the menu.
            PlayerPrefs.SetInt(StaticDatagame.MaxLevelMap, 21);
            GuiLevelController.Instance.BackMenu(1);
            Play("wait 1");
            Assert.Equal("Menu", Scene);
            menu = GuiMenuController.Instance;
            // StateIsland2 reads 2 after both passes, so the second win leaves the unlock
            // unchanged.
            Assert.Equal(2, PlayerPrefs.GetInt(StaticDatagame.StateIsland2));
            if (island == "Island1")
            {
                // The world map comes back and turns to the new island.
                Assert.True(menu.WorldMapScrollview.activeInHierarchy);
                Assert.False(menu.RegionControllers.gameObject.activeSelf);
                Assert.Equal(-800f, menu.WorldMapScrollview.transform.GetChild(0).localPosition.x, 1);
                // The new island plays its reveal, then shows its hero.
                var island2 = menu.WorldMapScrollview.transform.GetChild(0).GetChild(1).GetComponent<WorldMapScrollViewElement>();
                Assert.Equal("Reveal", island2.SkeletonWorldmap.AnimationName);
                Assert.False(island2.SkeletonHero.activeSelf);
                Play("wait 1");
                Assert.True(island2.SkeletonHero.activeSelf);
                Assert.Equal("Idle", island2.SkeletonWorldmap.AnimationName);
            }
            else
            {
                // Later wins go back to the region view.
                Assert.False(menu.WorldMapScrollview.activeInHierarchy);
                Assert.True(Active("Canvas/RegionMap/Content/Region2"));
                Assert.Equal(3, menu.CurrentIndex);
            }
            // Taps Later on the rate prompt; the output is not checked, so the step does not
            // require the prompt.
            Play("click Canvas/Rate/Later");
        }
    }

    [Fact]
    public void TheSalePopupOpensOnTheFirstMenuOnlyAndLeadsToTheSalePage()
    {
        PlayerPrefs.SetString(StaticDatagame.Tutorial, TutorialController.TutorialState.DONE.ToString());
        StartGame();
        GuiMenuController menu = GuiMenuController.Instance;
        // The first menu of a save opens the sale popup. Its Shop button closes it on the sale
        // tab, and after a restart it stays closed.
        Assert.True(Active("Canvas/Sale"));

        Play("click Canvas/Sale/Shop", "wait 0.1");
        Assert.False(Active("Canvas/Sale"));
        Assert.True(menu.Shop.ItemSaleShop.activeInHierarchy);

        Restart();
        Assert.False(Active("Canvas/Sale"));
    }

    [Fact]
    public void TheRatePromptAsksOnDueLevelsAfterAWinUntilThePlayerRates()
    {
        StartInMenu();
        // Flags a return from battle, stores the given highest level and restarts, then reports
        // whether the rate prompt is up.
        bool AskedAfterWinning(int maxLevel)
        {
            PlayerPrefs.SetInt(StaticDatagame.CallbackBackMenu, 1);
            PlayerPrefs.SetInt(StaticDatagame.MaxLevelMap, maxLevel);
            Restart();
            return Active("Canvas/Rate");
        }

        // Level 7 does not ask but 6 does. Later sets the rate state to 1 and the prompt still
        // asks at 11. Rate sets it to 2 and stops the asking at 16.
        Assert.False(AskedAfterWinning(7));
        Assert.True(AskedAfterWinning(6));
        Play("click Canvas/Rate/Later");
        Assert.False(Active("Canvas/Rate"));
        Assert.Equal(1, PlayerPrefs.GetInt(StaticDatagame.StateRateGame));

        Assert.True(AskedAfterWinning(11));
        Play("click Canvas/Rate/Rate");
        Assert.Equal(2, PlayerPrefs.GetInt(StaticDatagame.StateRateGame));
        Assert.False(AskedAfterWinning(16));

        // The saved rate data shows four counted events, remind and rate dates set, and no decline
        // date.
        RateData saved = SaveLoadManager.Load();
        Assert.Equal(4, saved.userEventCounter);
        Assert.True(saved.userRemindDate > 0 && saved.userRateDate > 0);
        Assert.Equal(0, saved.userDeclineDate);
    }

    [Fact]
    public void LanguageChoiceIsSavedAndCreditsAndUnfinishedFeaturesShowTheNotice()
    {
        GuiMenuController menu = StartInMenu();

        Play("click Canvas/BottomBar/Setting", "wait 0.1", "click Canvas/Settings/Language", "wait 0.1");
        // English is stored before any choice. Picking German stores its enum value at once and
        // moves the Selected mark, and after a restart German is still selected and focused.
        Assert.Equal((int)SelectLanguageController.ELanguageSupport.English, PlayerPrefs.GetInt(StaticDatagame.CurrentIndexLanguage));
        Play("click Canvas/ChooseLanguage/German");
        Assert.Equal((int)SelectLanguageController.ELanguageSupport.German, PlayerPrefs.GetInt(StaticDatagame.CurrentIndexLanguage));
        Assert.True(Active("Canvas/ChooseLanguage/German/Selected"));
        Assert.False(Active("Canvas/ChooseLanguage/English/Selected"));
        Play("click Canvas/ChooseLanguage/Close");
        Assert.True(menu.Setting.gameObject.activeInHierarchy);

        // Credits and Facebook each open the OK popup with the feature notice title, and OK closes
        // the whole popup.
        foreach (string button in new[] { "Credits", "Facebook" })
        {
            string popup = Play("click Canvas/Settings/" + button, "wait 0.5", "show Canvas/Popup/OkPopup");
            Assert.Contains("OkPopup/Title: TxtFeatureNotificationTitle", popup);
            Play("click Canvas/Popup/OkPopup/Ok", "wait 0.5");
            Assert.False(Active("Canvas/Popup"), button);
        }

        // The choice is shown again on the next start.
        Restart();
        Play("wait 1", "click Canvas/BottomBar/Setting", "wait 0.1", "click Canvas/Settings/Language", "wait 0.1");
        Assert.True(Active("Canvas/ChooseLanguage/German/Selected") && Active("Canvas/ChooseLanguage/German/Focus"));
        Assert.False(Active("Canvas/ChooseLanguage/English/Selected"));
    }

    [Fact]
    public void SignInIsNeverGrantedAndEachRefusalLeavesTheScreensAsTheyWere()
    {
        GuiMenuController menu = StartInMenu();

        // Google sign-in and achievements are refused without an error line or a scene change. No
        // login key is stored, both logout buttons stay hidden and the Google button keeps its
        // connect text.
        string played = Play("click Canvas/BottomBar/Setting", "wait 0.1", "click Canvas/Settings/Google", "click Canvas/Settings/Achievements", "wait 0.5");
        Assert.DoesNotContain("!", played);
        Assert.Equal("Menu", Scene);
        Assert.False(PlayerPrefs.HasKey(StaticDatagame.StillLoginGoogle));
        Assert.False(menu.Setting.LogoutGoogle.activeSelf || menu.Setting.LogoutFacebook.activeSelf);
        Assert.Equal("BtnSettingConnect", menu.Setting.TextButtonGoogle.Term);

        // A refused Facebook login leaves the button asking to log in (no notice any more).
        menu.Setting.LoginFacebook();
        Play("click Canvas/Settings/Facebook", "wait 0.5");
        Assert.False(Active("Canvas/Popup"));
        Assert.False(menu.Setting.LogoutFacebook.activeSelf);

        // The profile's social buttons also fail quietly, and the shown name stays the default
        // Knight.
        played = Play("click Canvas/BottomBar/Map", "wait 0.2", "click Canvas/Header/Profile", "wait 0.1",
            "click Canvas/UserInfo/Facebook", "click Canvas/UserInfo/Invite", "show Canvas/UserInfo/Name");
        Assert.DoesNotContain("!", played);
        Assert.Contains("UserInfo/Name: Knight", played);
    }

    [Fact]
    public void CloudSaveLoadAndDeleteKeepTheProgressInTheLocalStandIn()
    {
        GuiMenuController menu = StartInMenu();
        // The cloud save is a file in the test's data folder. Save writes it; Load with AcceptData
        // restores it over the 100 coins added after saving; Delete removes it, and the cloud
        // system then reports a first login.
        string cloud = Path.Combine(DataPath, "becastle.cloud");
        int coins = Gamemanager.Instance.UserData.Coin;

        menu.Save();
        Assert.True(File.Exists(cloud));
        Gamemanager.Instance.UserData.UpdateCoin(100);

        menu.Load();
        menu.AcceptData(menu.Setting.loaderCloud);
        string header = Play("wait 1", "show Canvas/Header/Coin");
        Assert.Equal("Menu", Scene);
        // AcceptData reloads the menu, so Instance is a new object. The restored coin count shows
        // in the user data, the prefs and the header.
        Assert.NotSame(menu, GuiMenuController.Instance);
        Assert.Equal(coins, Gamemanager.Instance.UserData.Coin);
        Assert.Equal(coins, PlayerPrefs.GetInt(StaticDatagame.Coin));
        Assert.Contains("Coin/Amount: " + coins, header);

        GuiMenuController.Instance.Delete();
        Assert.False(File.Exists(cloud));
        Assert.True(Gamemanager.Instance.cloudSaveSystem.CheckFirstLogin());
    }
}
