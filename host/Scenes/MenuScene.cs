/*
 * Builds the "Menu" and "MenuTutorial" scenes in code: a camera, a scene loader, one object that
 * carries GuiMenuController and its sale, rate, daily, popup and notification parts, and a Canvas.
 * Each section of the Canvas comes from a Build helper that stores the components it makes in the
 * controller's fields. The helpers run in a fixed order because later ones read what earlier ones
 * stored. The settings reach the bottom bar's Setting button, the shop's chest and ShopManager
 * read the shop's dialogs and card page, and ShopManager and MyPopupController share the popup.
 * After Fill, Drop empties the fields the scripts expect to start empty.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using I2.Loc;
using SIS;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.MenuPrefabs;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// "Menu" and "MenuTutorial": GuiMenuController (with the sale, rate, daily refresh, popup and
    /// notification parts on its object) and everything it reaches, under one Canvas:
    ///
    ///   Canvas/Background                 CanvasMainBackground
    ///   Canvas/WorldMap/Content/Island1-3 the world map (WorldMapScrollView, its elements)
    ///   Canvas/RegionMap/Content/RegionN/Levels/LevelM   a region's level nodes (MapLevel), M = 1..60
    ///   Canvas/Header                     InfomationUserController: Profile (ViewUserButton), Stamina,
    ///                                     Coin, Gem (their Add buttons open the shop), DailyBonus,
    ///                                     Setting (QuestButton: the settings at once), Back
    ///   Canvas/BottomBar/Shop, Cards, Arena, Map, Clan, DailyMode, DailyBonus, Setting
    ///                                     the bottom bar (the seven of InteracableAll, and Map)
    ///   Canvas/Shop, Cards, Arena, Settings, DailyBonus, UserInfo, CardView, Preparation,
    ///   ChooseLanguage, ShopChest, Sale, Rate, Popup         the panels, closed at the start
    ///   Canvas/Preparation/Bottom/Fight   the battle button (FightButton, NextSceneName "Gameplay")
    ///
    /// The panels open and close through the scripts (the panel index of GuiMenuController: 0 shop,
    /// 1 cards, 2 arena, 3 map, 4 settings, 5 clan, 6 daily mode, 7 daily bonus); a panel shows on
    /// the frame after its button is tapped (MEC's CallDelayed). The Map button brings the map back
    /// from the shop, arena, settings, clan and daily mode, the header's Back from the cards and the
    /// region map, the daily bonus its Close button. What the scripts leave to the inspector (a
    /// button's call that no code adds) is set with MenuPrefabs.OnClick.
    /// </summary>
    public static class MenuScene
    {
        /// <summary>Seconds between a bottom-bar tap and its panel showing (the buttons' timeDelayShow).</summary>
        private const float PanelDelay = 0f;

        /// <summary>
        /// The tutorial flag sets IsTutorial on the header and the battle button, locks every
        /// bottom-bar button, leaves out the header's FreeGem and SaleOff, and adds
        /// MenuTutorialController. The helper calls below read back what earlier calls stored, so
        /// reordering them can leave a field null at the moment a later helper reads it.
        /// </summary>
        public static void Build(bool tutorial)
        {
            // Tagged MainCamera so that Camera.main finds it when the canvas is scaled a few lines
            // below; without the tag that lookup returns null and the scale step throws.
            Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            // One loader is shared by three users: the settings keep it as loaderCloud, the battle
            // button gets it as its loader, and the tutorial guide gets it too.
            var loader = Obj("SceneLoader", null, typeof(bl_SceneLoader)).GetComponent<bl_SceneLoader>();

            // The companion components share this object, so later steps reach them with
            // GetComponent on menuObject or on menu. MyPopupController is reached that way here,
            // and SaleUltimateController and RateUltiamateController in BuildSaleAndRate.
            GameObject menuObject = Obj("GuiMenuController", null, typeof(GuiMenuController), typeof(SaleUltimateController),
                typeof(RateUltiamateController), typeof(DailyActionController), typeof(MyPopupController), typeof(NotifficationController));
            var menu = menuObject.GetComponent<GuiMenuController>();

            // The scale below maps the screen's height onto the camera's view. With an
            // orthographicSize of 5 and a 1080-pixel screen it is 10 / 1080, about 0.0093, so 1080
            // canvas units fill the 10 world units the camera sees.
            GameObject canvasObject = Ui("Canvas", null, typeof(Canvas), typeof(CanvasScaler));
            // Screen Space - Camera: one canvas unit is a screen pixel, the canvas's centre the screen's.
            canvasObject.transform.localScale = Vector3.one * (2f * Camera.main.orthographicSize / Screen.height);
            Transform canvas = canvasObject.transform;

            // The background is the canvas's first child. UI draws later siblings over earlier
            // ones, so every section built after it lies on top, and the popup, sale and rate
            // panels, made last, lie above the rest.
            menu.CanvasMainBackground = Picture(canvas, "Background").gameObject;
            // The maps come before the header and the bottom bar, so those two draw over the maps.
            BuildWorldMap(menu, canvas);
            BuildRegions(menu, canvas);
            BuildHeader(menu, canvas, tutorial);
            // Must run before BuildSettings, which writes the settings controller into the
            // menu.Setting_Button made here.
            BuildBottomBar(menu, canvas, tutorial);
            // The shop comes before BuildShopChest and ShopManager, since both read its confirm
            // dialogs or its card page's content.
            BuildShop(menu, canvas);
            BuildCards(menu, canvas);
            BuildComingSoon(menu, canvas);
            BuildSettings(menu, canvas, loader);
            BuildDailyBonus(menu, canvas);
            BuildUserInfo(menu, canvas);
            // Also builds the EnemyPreview object outside the canvas, with one hidden preview unit
            // per card id.
            BuildCardView(menu, canvas);
            BuildPreparation(menu, canvas, loader, tutorial);
            BuildChooseLanguage(menu, canvas);
            BuildShopChest(menu, canvas);
            // The popup is returned rather than stored on GuiMenuController, so that
            // MyPopupController and ShopManager below can each be given it.
            PopupImagniationController popup = BuildPopup(canvas);
            menuObject.GetComponent<MyPopupController>().PopupImagniation = popup;
            // Runs last among the canvas sections, so the sale and rate panels sit above all the
            // others.
            BuildSaleAndRate(menu, canvas);

            // ShopManager shows its errors in the shared popup and closes that popup with the
            // popup's own X button.
            var shopManager = Obj("ShopManager", null, typeof(ShopManager)).GetComponent<ShopManager>();
            shopManager.errorWindow = popup;
            shopManager.clip = AudioClip.Create("OpenChest", 1f);
            shopManager.Xbutton = popup.CloseButton;
            // The card item is the ShopCard prefab, made once outside the scene; its IAPItem
            // serves as the item for cards placed in the card page's content.
            shopManager.cardItem = ShopCard().GetComponent<IAPItem>();
            shopManager.cardContainer = menu.Shop.contentCardInShop.transform;
            // The Facebook sign-in the settings and the profile call.
            Obj("FBManager", null, typeof(FeatureFB.FBManager)).GetComponent<FeatureFB.FBManager>().defaultProfiles = new Sprite { name = "DefaultProfile" };

            // Hidden at the start; its CardToMove image is handed to the controller for dragging
            // collection cards onto a deck.
            menu.CardButtonMove = Group(canvas, "CardButtonMove", false);
            menu.CardToMove = Picture(menu.CardButtonMove.transform, "CardToMove").transform;
            menu.BattleArrangement = Ui("BattleArrangement", canvas).GetComponent<RectTransform>();
            // The names count from 1: Skill1 to Skill30 and SkillLocked1 to SkillLocked30. The two
            // lists have the same length, so one index picks the same slot in both.
            menu.IconSkills = Sprites("Skill", 30);
            menu.IconSkillLocks = Sprites("SkillLocked", 30);
            menu.ListSpins = Sprites("Spin", 5);
            menu.ListChestSprites = Sprites("Chest", 4);
            // Three entries of each, one per island of BuildWorldMap. The hero positions repeat
            // the islands' x of i * 800 (0, 800, 1600), so the second island's hero stands at x
            // 800.
            menu.ListSkeletonWorldMaps = Enumerable.Range(0, 3).Select(i => Skeleton("Idle", "Reveal")).ToList();
            menu.ListSkeletonHeroWorldMaps = Enumerable.Range(0, 3).Select(i => Skeleton("Idle")).ToList();
            menu.PositionHeroInWorldMap = new List<Vector3> { Vector3.zero, new Vector3(800f, 0f, 0f), new Vector3(1600f, 0f, 0f) };

            // Only the tutorial menu gets MenuTutorialController and its guides.
            if (tutorial)
            {
                BuildTutorial(menu, loader);
            }
            // The editor's cheat: SET-UP-FULL fills the new player's deck cards.
            Obj("ToolCheat", null, typeof(ToolCheatSetingLevelController)).GetComponent<ToolCheatSetingLevelController>().IDCardCollection = new List<int> { 1, 2, 3, 4, 5, 6 };

            // Fill runs once the whole scene exists, so it sees every field the helpers left
            // unset; the steps below take back what must start empty.
            Fill();

            // Fill gives every empty field a value; these start empty in the scene (the code checks
            // them for null, or sets them itself).
            menu.LastSelectedCard = null;
            // No upgrade effect: with one the upgrade disables X, and only the effect's animation (not
            // made here) would turn it on again.
            var upgrade = menu.ViewCardController.Upgrade_Button.GetComponent<UpgradeEnemyButton>();
            // Drop destroys what Fill placed there and returns null, so each of these lines both
            // removes the object and clears the field.
            upgrade.Effectupgrade = Drop(upgrade.Effectupgrade);
            // The ShopChest group is inactive, so the true argument is what lets
            // GetComponentInChildren find its RewardChestInShop.
            var shopChest = menu.ShopBuyChestObject.GetComponentInChildren<RewardChestInShop>(true);
            // BuildShopChest sets none of these three fields, so the values here come from Fill
            // and are taken back out.
            shopChest.PreviousCardShow = Drop(shopChest.PreviousCardShow);
            shopChest.BtnX2Coins = Drop(shopChest.BtnX2Coins);
            shopChest.BtnNextMenu = Drop(shopChest.BtnNextMenu);
            // Only the free dialog (ConfirmBuyStep2) gets a Video button from Confirm, so the paid
            // dialog's Video came from Fill. Step 2's Video stays, since DailyDeal reads its
            // Effect child.
            menu.Shop.ConfirmBuyStep1.Video = Drop(menu.Shop.ConfirmBuyStep1.Video);
            // TypePopup1 is the OK-only panel, which PopupPanel builds without a No button or a No
            // text.
            popup.TypePopup1.NoButton = Drop(popup.TypePopup1.NoButton);
            popup.TypePopup1.NoText = Drop(popup.TypePopup1.NoText);
            // Every card under the canvas, inactive ones included, since all of them sit in panels
            // that are hidden at the start.
            foreach (CardButtonController card in canvasObject.GetComponentsInChildren<CardButtonController>(true))
            {
                // Only collection cards set IsHasStatus and get a New badge. Deck and enemy cards
                // lose the Status that Fill gave them.
                if (!card.IsHasStatus) card.Status = Drop(card.Status);
            }
            // In the tutorial BuildHeader makes no FreeGem or SaleOff, so the objects Fill put
            // there are dropped. In the normal menu the fields stay the buttons the header made.
            if (tutorial)
            {
                menu.InfomationUserController.FreeGem = Drop(menu.InfomationUserController.FreeGem);
                menu.InfomationUserController.SaleOff = Drop(menu.InfomationUserController.SaleOff);
            }
        }

        /// <summary>
        /// Generic, so that a field of any Unity object type can be cleared and emptied in one
        /// assignment.
        /// </summary>
        private static T Drop<T>(T made) where T : Object
        {
            // Unity's bool test is false both for null and for destroyed objects, so an already
            // empty field passes through untouched. For a component, the whole GameObject is
            // destroyed, so no bare object is left in the hierarchy. DestroyImmediate removes it
            // at once rather than at the end of the frame.
            if (made) Object.DestroyImmediate(made is Component c ? c.gameObject : made);
            return null;
        }

        // ---- the world map and the region maps -------------------------------------------------

        private static void BuildWorldMap(GuiMenuController menu, Transform canvas)
        {
            // The ScrollRect scrolls Content, and the islands are children of Content's
            // WorldMapScrollView.
            GameObject map = Ui("WorldMap", canvas, typeof(ScrollRect));
            menu.WorldMapScrollview = map;
            GameObject content = Ui("Content", map.transform, typeof(WorldMapScrollView));
            map.GetComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
            // Three islands placed 800 units apart, at x 0, 800 and 1600. The skeleton lists and
            // hero positions set in Build follow the same count and spacing.
            for (int i = 0; i < 3; i++)
            {
                Button island = Btn(content.transform, "Island" + (i + 1), "Island " + (i + 1));
                island.transform.localPosition = new Vector3(i * 800f, 0f, 0f);
                var element = island.gameObject.AddComponent<WorldMapScrollViewElement>();
                // The island's skeleton and its hero (named, so `show` tells when it is shown), shown
                // from the start on the first island only.
                element.SkeletonWorldmap = SpineOn(Ui("Skeleton", island.transform), "Idle", true, "Idle", "Reveal");
                element.SkeletonHero = SpineOn(Group(island.transform, "Hero", i == 0), "Idle", true, "Idle").gameObject;
                Label(element.SkeletonHero.transform, "Name", "Hero " + (i + 1));
                // Names the same animation that the island's skeleton starts with and that its
                // skeleton data holds.
                element.IdleNameAnim = "Idle";
            }
        }

        private static void BuildRegions(GuiMenuController menu, Transform canvas)
        {
            // The region map is a ScrollRect with a ScrollRectTweener and the RegionController
            // that holds every region's levels.
            GameObject regionMap = Ui("RegionMap", canvas, typeof(ScrollRect), typeof(UnityEngine.UI.Extensions.ScrollRectTweener), typeof(RegionController));
            var regions = regionMap.GetComponent<RegionController>();
            menu.RegionControllers = regions;
            GameObject content = Ui("Content", regionMap.transform);
            regionMap.GetComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
            // One entry per region, in region order, each wrapping that region's single
            // LevelController.
            regions.ListRegions = new List<RegionController.LevelControlerOneRegion>();
            int perRegion = StaticDatagame.CountLevelForOneRegion;
            // Integer division gives the number of whole regions; levels past the last whole
            // region get no node.
            for (int r = 0; r < StaticDatagame.MaxMapCountInGame / perRegion; r++)
            {
                // Only the first region starts active.
                GameObject region = Group(content.transform, "Region" + (r + 1), r == 0);
                var levels = Ui("Levels", region.transform, typeof(LevelController)).GetComponent<LevelController>();
                // The region index counts from 0, while level numbers count from 1.
                levels.tempCurrentMapRegion = r;
                // Region r holds levels r * perRegion + 1 to (r + 1) * perRegion. With 20 levels a
                // region, r = 1 holds levels 21 to 40.
                for (int level = r * perRegion + 1; level <= (r + 1) * perRegion; level++)
                {
                    // With 20 levels a region, LevelNode puts level 21 at x 0, y 80 and level 22
                    // at x 150, y 0. The x restarts in each region, and the y alternates between
                    // odd and even levels.
                    LevelNode(levels.transform, level);
                }
                regions.ListRegions.Add(new RegionController.LevelControlerOneRegion { LevelControllers = new List<LevelController> { levels } });
                // The controller's own LevelControllers field is the first region's.
                if (r == 0) menu.LevelControllers = levels;
            }
            // Hidden only after all its regions and nodes are built, like the panels that are
            // closed at the start.
            regionMap.SetActive(false);
        }

        // ---- the header and the bottom bar ----------------------------------------------------

        private static T MenuButton<T>(Transform parent, string name, string label, out TextController text, string tweenId) where T : Component
        {
            // Built without a label, so the label added below, with its TextController, is the
            // button's only one. The button has a single DOTweenAnimation, so
            // GetComponent<DOTweenAnimation> in BuildBottomBar finds this punch.
            Button button = Btn(parent, name);
            Tween(button.gameObject, tweenId);
            TextMeshProUGUI labelText = Label(button.transform, "Label", label);
            text = labelText.gameObject.AddComponent<TextController>();
            return button.gameObject.AddComponent<T>();
        }

        private static void BuildHeader(GuiMenuController menu, Transform canvas, bool tutorial)
        {
            // Two punch tweens sit on the header object, told apart only by their ids.
            GameObject go = Ui("Header", canvas, typeof(InfomationUserController));
            Tween(go, "puninfomationdata");
            Tween(go, "punpuninfo456");
            var header = go.GetComponent<InfomationUserController>();
            menu.InfomationUserController = header;
            // The tutorial flag is also what keeps FreeGem and SaleOff from being built further
            // down.
            header.IsTutorial = tutorial;
            header.AddButtonSprite = new Sprite { name = "AddButton" };
            header.AddButtonLockedSprite = new Sprite { name = "AddButtonLocked" };

            Button profile = Btn(go.transform, "Profile");
            profile.gameObject.AddComponent<ViewUserButton>();
            Tween(profile.gameObject, "punposprofile2");
            header.Profile = profile.gameObject;
            Picture(profile.transform, "Avatar");
            header.NameProfile = Label(profile.transform, "Name", "Knight");
            GameObject badge = Picture(profile.transform, "LevelBadge").gameObject;
            header.LevelProfile = Label(badge.transform, "Level");
            header.ForcegroundExpBarRect = Picture(profile.transform, "ExpBar").rectTransform;
            // The bar's frame gets a size of 200 by 20, and Fill is its child, so the fill lies
            // inside the frame.
            header.ForcegroundExpBarRect.sizeDelta = new Vector2(200f, 20f);
            header.ExpBarRect = Picture(header.ForcegroundExpBarRect, "Fill").rectTransform;
            header.ExpDetail = Label(header.ForcegroundExpBarRect, "Exp");

            // The stamina display is stored in the field named Arena, with ArenaPoint as its
            // amount.
            header.Arena = Picture(go.transform, "Stamina").gameObject;
            Picture(header.Arena.transform, "Icon");
            header.ArenaPoint = Label(header.Arena.transform, "Amount");

            // Child 0 the icon, 1 the amount, 2 the add button (AddCoin reaches it by index).
            header.Coin = Picture(go.transform, "Coin").gameObject;
            Picture(header.Coin.transform, "Icon");
            // Number adds a SlidingNumber, so the coin and gem amounts count to their new values.
            header.CoinText = Number(header.Coin.transform, "Amount");
            header.ButtonCoin = Btn(header.Coin.transform, "Add");
            // Persistent listeners are saved with the scene; this code adds no run-time listener
            // to these Add buttons.
            OnClick(header.ButtonCoin, header.OpenShopCoin);
            header.Gem = Picture(go.transform, "Gem").gameObject;
            Picture(header.Gem.transform, "Icon");
            header.GemText = Number(header.Gem.transform, "Amount");
            header.ButtonGem = Btn(header.Gem.transform, "Add");
            OnClick(header.ButtonGem, header.OpenShopGem);

            // The header's daily bonus icon opens the bottom bar's daily bonus; its gear opens the
            // settings at once (QuestButton).
            Button dailyBonus = Btn(go.transform, "DailyBonus", "Bonus");
            Tween(dailyBonus.gameObject, "punposdlb");
            // The editor's punch template, whose Generate made that tween (host's `menu` command).
            var template = dailyBonus.gameObject.AddComponent<AnimationTemplateController>();
            // All three ids are that of the punch tween added just above.
            template.IdAnimationMove = template.IdAnimationScale = template.IdAnimationRotate = "punposdlb";
            // The controller is looked up through its singleton at click time. DailyBonus_Button
            // is only set in BuildBottomBar, which runs after this.
            OnClick(dailyBonus, () => Singleton<GuiMenuController>.Instance.DailyBonus_Button.TaskOnClick());
            header.DailyBonus = dailyBonus.gameObject;
            Button gear = Btn(go.transform, "Setting", "Gear");
            Tween(gear.gameObject, "punposst001");
            // The gear gets an Animator, with no controller assigned here, beside its QuestButton.
            gear.gameObject.AddComponent<Animator>();
            gear.gameObject.AddComponent<QuestButton>();
            header.Setting = gear.gameObject;

            Button back = Btn(go.transform, "Back", "Back");
            Tween(back.gameObject, "punposbackinfomation");
            // Back starts hidden, and GuiMenuController keeps it as header.Back.
            back.gameObject.SetActive(false);
            header.Back = back.gameObject;

            // These two buttons exist only outside the tutorial; they call OpenShopGem and
            // OpenShopSale.
            if (!tutorial)
            {
                Button freeGem = Btn(go.transform, "FreeGem", "Free");
                OnClick(freeGem, header.OpenShopGem);
                header.FreeGem = freeGem.gameObject;
                Button saleOff = Btn(go.transform, "SaleOff", "Sale");
                OnClick(saleOff, header.OpenShopSale);
                header.SaleOff = saleOff.gameObject;
            }

        }

        private static void BuildBottomBar(GuiMenuController menu, Transform canvas, bool tutorial)
        {
            GameObject bar = Ui("BottomBar", canvas);
            // Two punch tweens sit on the bar itself, told apart by their ids.
            Tween(bar, "punpunposbtncontroller");
            Tween(bar, "punposbtncontroller");
            menu.ButtonControllerArea = bar;
            Transform t = bar.transform;

            // Every bottom-bar button is built the same way. MenuButton makes the Button, its
            // punch tween and its label, the fields copy these back, and timeDelayShow is
            // PanelDelay, here 0.
            ShopButton shop = MenuButton<ShopButton>(t, "Shop", "Shop", out TextController shopText, "punshop");
            shop.TextShop = shopText;
            shop.btn = shop.GetComponent<Button>();
            shop.DotAnim = shop.GetComponent<DOTweenAnimation>();
            shop.timeDelayShow = PanelDelay;
            // A hidden count badge; only Shop, Cards and Arena get one.
            shop.AmountNotification = Label(shop.transform, "Notification");
            shop.AmountNotification.gameObject.SetActive(false);
            menu.Shop_Button = shop;

            UpgradeButton cards = MenuButton<UpgradeButton>(t, "Cards", "Cards", out TextController cardsText, "puncard");
            cards.TextCard = cardsText;
            cards.Btn = cards.GetComponent<Button>();
            cards.DotAnim = cards.GetComponent<DOTweenAnimation>();
            cards.timeDelayShow = PanelDelay;
            cards.AmountNotification = Label(cards.transform, "Notification");
            cards.AmountNotification.gameObject.SetActive(false);
            menu.CardUpgrade_Button = cards;

            AreaButton arena = MenuButton<AreaButton>(t, "Arena", "Arena", out TextController arenaText, "punarena");
            arena.TextArena = arenaText;
            arena.btn = arena.GetComponent<Button>();
            arena.DotAnim = arena.GetComponent<DOTweenAnimation>();
            arena.timeDelayShow = PanelDelay;
            arena.AmountNotification = Label(arena.transform, "Notification");
            arena.AmountNotification.gameObject.SetActive(false);
            menu.Arena_Button = arena;

            // Map keeps only its text and delay. No field of GuiMenuController stores it, and its
            // btn and DotAnim are left to Fill.
            MapButton map = MenuButton<MapButton>(t, "Map", "Map", out TextController mapText, "punmap");
            map.TextMap = mapText;
            map.timeDelayShow = PanelDelay;

            ClanButton clan = MenuButton<ClanButton>(t, "Clan", "Clan", out TextController clanText, "punclan");
            clan.TextClan = clanText;
            clan.btn = clan.GetComponent<Button>();
            clan.DotAnim = clan.GetComponent<DOTweenAnimation>();
            clan.timeDelayShow = PanelDelay;
            menu.Clan_Button = clan;

            DailyModeButton dailyMode = MenuButton<DailyModeButton>(t, "DailyMode", "Daily Mode", out TextController dailyModeText, "pundailymode");
            dailyMode.TextDailyMode = dailyModeText;
            dailyMode.btn = dailyMode.GetComponent<Button>();
            dailyMode.DotAnim = dailyMode.GetComponent<DOTweenAnimation>();
            dailyMode.timeDelayShow = PanelDelay;
            menu.DailyMode_Button = dailyMode;

            DailyBonusButton dailyBonus = MenuButton<DailyBonusButton>(t, "DailyBonus", "Daily Bonus", out TextController dailyText, "pundailybonus");
            dailyBonus.TextDailyBonus = dailyText;
            dailyBonus.btn = dailyBonus.GetComponent<Button>();
            dailyBonus.DotAnim = dailyBonus.GetComponent<DOTweenAnimation>();
            dailyBonus.timeDelayShow = PanelDelay;
            menu.DailyBonus_Button = dailyBonus;

            SettingButton setting = MenuButton<SettingButton>(t, "Setting", "Settings", out TextController settingText, "punsetting");
            setting.TextSetting = settingText;
            setting.btn = setting.GetComponent<Button>();
            setting.DotAnim = setting.GetComponent<DOTweenAnimation>();
            setting.timeDelayShow = PanelDelay;
            menu.Setting_Button = setting;

            // All eight bar buttons, inactive ones included.
            if (tutorial)
            {
                // The tutorial opens these one at a time (MenuTutorialController, GuiMenuController's Card steps).
                foreach (Button button in bar.GetComponentsInChildren<Button>(true)) button.interactable = false;
            }
        }

        // ---- the shop ------------------------------------------------------------------------------

        private static Button ShopTab(Transform parent, string name, out TextMeshProUGUI label)
        {
            // The children are Selected (hidden, index 0) and then the label, named like the tab;
            // the label goes back to ShopController through the out parameter.
            Button tab = Btn(parent, name);
            Picture(tab.transform, "Selected", false);
            label = Label(tab.transform, "Label", name);
            return tab;
        }

        /// <summary>
        /// A tab's page: its content holds at child 0 the items placed in the scene (the shop keeps
        /// child 0 when it deals new offers).
        /// </summary>
        private static GameObject ShopPage(Transform parent, string name, out GameObject content, out Transform items)
        {
            GameObject page = Group(parent, name, false);
            content = Ui("Content", page.transform);
            // Items is Content's child 0 and holds the items placed in the scene.
            items = Ui("Items", content.transform).transform;
            return page;
        }

        /// <summary>
        /// The price is read from the Text at click time, so a price written into it later is the
        /// one the dialog shows. The description falls back to the title, so coin_pack_1 passes
        /// "Coin pack 1" for both.
        /// </summary>
        private static void ShopItem(ShopController shop, Transform parent, string productId, string title, string price, ConfirmController.TypeCard type, string description = null)
        {
            // The object is named by product id, the same id its IAPItem carries.
            Button button = Btn(parent, productId);
            var item = button.gameObject.AddComponent<IAPItem>();
            item.productId = productId;
            Label(button.transform, "Title", title);
            // SIS's IAPItem takes legacy Text fields for its price rather than TextMeshPro, so
            // Price is a Text.
            Text priceText = Add<Text>("Price", button.transform);
            priceText.text = price;
            item.price = new[] { priceText };
            // The sprite is named after the product and passed to the confirm dialog.
            Sprite sprite = new Sprite { name = productId };
            // SIS's item button opens the first confirm dialog with the product.
            OnClick(button, () => shop.CallPurchase(1, productId, item.price[0].text, title, description ?? title, type, sprite, 0, item));
        }

        private static ConfirmController Confirm(Transform parent, string name, bool free)
        {
            // The dialog starts hidden, and Spin is its only icon shown until a reward kind is
            // chosen.
            GameObject go = Group(parent, name, false);
            var confirm = go.AddComponent<ConfirmController>();
            confirm.IsFree = free;
            confirm.Title = Label(go.transform, "Title");
            confirm.Spin = Picture(go.transform, "Spin");
            confirm.Gem = Picture(go.transform, "Gem", false);
            confirm.Coin = Picture(go.transform, "Coin", false);
            confirm.Card = Picture(go.transform, "Card", false);
            confirm.Chest = Picture(go.transform, "Chest", false);
            confirm.CoinsAndGemObject = Group(go.transform, "CoinsAndGem", false);
            confirm.DescriptionCoinAndGem = Label(confirm.CoinsAndGemObject.transform, "Description");
            confirm.DescriptionCoinAndGem.gameObject.AddComponent<LocalizationParamsManager>();
            confirm.DescriptionCoinAndGem.gameObject.AddComponent<Localize>();
            GameObject chestInfo = Group(go.transform, "ChestInfo", false);
            // The chest info lists six amounts, each a label under its own group.
            var info = chestInfo.AddComponent<InfoConfimBuyController>();
            info.AmountCommon = Label(Group(chestInfo.transform, "Common").transform, "Amount");
            info.AmountRare = Label(Group(chestInfo.transform, "Rare").transform, "Amount");
            info.AmountEpic = Label(Group(chestInfo.transform, "Epic").transform, "Amount");
            info.AmountLegend = Label(Group(chestInfo.transform, "Legend").transform, "Amount");
            info.AmountCoin = Label(Group(chestInfo.transform, "Coin").transform, "Amount");
            info.AmountGem = Label(Group(chestInfo.transform, "Gem").transform, "Amount");
            confirm.ChestInfomation = info;
            // The card info holds a copies bar with normal and full fills, two arrows, a copies
            // count and a localized description.
            confirm.CardObject = Group(go.transform, "CardInfo", false);
            confirm.CardInfomationBg = Picture(confirm.CardObject.transform, "CardBar").rectTransform;
            confirm.NormalCardUpgrade = Picture(confirm.CardInfomationBg, "Fill").rectTransform;
            confirm.FullCardUpgrade = Picture(confirm.CardInfomationBg, "Full", false).rectTransform;
            confirm.NormalArrow = Picture(confirm.CardObject.transform, "NormalArrow").gameObject;
            confirm.FulLArrow = Picture(confirm.CardObject.transform, "FullArrow", false).gameObject;
            confirm.DetailNumberCard = Label(confirm.CardObject.transform, "Copies");
            confirm.DescriptionCard = Label(confirm.CardObject.transform, "Description");
            confirm.DescriptionCard.gameObject.AddComponent<LocalizationParamsManager>();
            confirm.DescriptionCard.gameObject.AddComponent<Localize>();
            confirm.Claim = Btn(go.transform, "Claim");
            confirm.CostClaim = Label(confirm.Claim.transform, "Price");
            confirm.AudioClaim = AudioClip.Create("Claim", 0.5f);
            confirm.EffectForBuyCard = Group(go.transform, "EffectBuyCard", false);
            // Only the free dialog gets a Video button. Its Effect group must stay a direct child
            // of Video, because DailyDeal finds it with Transform.Find, and a plain name searches
            // direct children only.
            if (free)
            {
                confirm.Video = Btn(go.transform, "Video");
                Picture(confirm.Video.transform, "Icon");
                GameObject effect = Group(confirm.Video.transform, "Effect");
                Picture(effect.transform, "Icon");
                Label(effect.transform, "Amount");
                confirm.AudioVideo = AudioClip.Create("Video", 0.5f);
            }
            // Close cancels the purchase through the dialog itself.
            Button cancel = Btn(go.transform, "Close", "X");
            OnClick(cancel, confirm.CancelPurchase);
            return confirm;
        }

        /// <summary>
        /// Each daily deal is a button that pairs a DailyDealController with a DailyReward of the
        /// same type.
        /// </summary>
        private static void DailyDeal(ShopController shop, Transform parent, string name, ConfirmController.TypeCard type, RewardChest.KindOfChest chest)
        {
            Button button = Btn(parent, name, name);
            var deal = button.gameObject.AddComponent<DailyDealController>();
            deal.typeCard = type;
            deal.kinOfChest = chest;
            deal.Shop_Controller = shop;
            deal.Collected = Picture(button.transform, "Collected", false);
            // Needs ConfirmBuyStep2 to exist, so BuildShop calls this only after making its
            // confirm dialogs.
            deal.RootEffectVideo = shop.ConfirmBuyStep2.Video.transform.Find("Effect").gameObject;
            var reward = button.gameObject.AddComponent<DailyReward>();
            // The TypeCard name is parsed as a TypeDailyReward name, so COIN gives
            // TypeDailyReward.COIN. Enum.Parse throws ArgumentException if that name is absent
            // from TypeDailyReward.
            reward.Reward = (LanleRex.TypeDailyReward)System.Enum.Parse(typeof(LanleRex.TypeDailyReward), type.ToString());
            reward.CooldownTime = Label(button.transform, "Cooldown");
            OnClick(button, deal.PurchaseDaily);
        }

        private static void BuildShop(GuiMenuController menu, Transform canvas)
        {
            GameObject go = Group(canvas, "Shop", false);
            var shop = go.AddComponent<ShopController>();
            menu.Shop = shop;
            Label(go.transform, "Title", "Shop");
            // The shop's own coin and gem amounts, each a label under its icon.
            shop.CoinAmount = Label(Picture(go.transform, "Coin").transform, "Amount");
            shop.GemAmount = Label(Picture(go.transform, "Gem").transform, "Amount");

            Transform tabs = Ui("Tabs", go.transform).transform;
            // Each tab's label comes back into the matching Name field of the shop.
            shop.ButtonGemShop = ShopTab(tabs, "Gems", out shop.NameGemShop);
            shop.ButtonCoinShop = ShopTab(tabs, "Coins", out shop.NameCoinShop);
            shop.ButtonCardShop = ShopTab(tabs, "Cards", out shop.NameCardShop);
            shop.ButtonChestShop = ShopTab(tabs, "Chests", out shop.NameChestShop);
            shop.ButtonSaleShop = ShopTab(tabs, "Sale", out shop.NameSaleShop);
            OnClick(shop.ButtonGemShop, shop.TaskOnGem);
            OnClick(shop.ButtonCoinShop, shop.TaskOnCoin);
            OnClick(shop.ButtonCardShop, shop.TaskOnCard);
            OnClick(shop.ButtonChestShop, shop.TaskOnChest);
            OnClick(shop.ButtonSaleShop, shop.TaskOnSale);

            // Step 1 is the paid confirm dialog; step 2 is the free one, which has a Video button.
            shop.ConfirmBuyStep1 = Confirm(go.transform, "Confirm", false);
            shop.ConfirmBuyStep2 = Confirm(go.transform, "ConfirmFree", true);

            Transform items;
            shop.ItemCardGem = ShopPage(go.transform, "GemPage", out shop.contentCardGemInShop, out items);
            // Prices and amounts are matched by index: gem_pack_3 shows $9.99 and passes "1,025 "
            // as its description.
            string[] gemPrices = { "$0.99", "$4.99", "$9.99", "$19.99", "$49.99", "$99.99" };
            string[] gemAmounts = { "210 ", "420 ", "1,025 ", "2,500 ", "7,800 ", "19,500 " };
            for (int i = 0; i < 6; i++)
                ShopItem(shop, items, "gem_pack_" + (i + 1), "Gem pack " + (i + 1), gemPrices[i], ConfirmController.TypeCard.GEM, gemAmounts[i]);

            shop.ItemCardCoin = ShopPage(go.transform, "CoinPage", out shop.contentCardCoinInShop, out items);
            // Coin packs start with an empty price text.
            for (int i = 0; i < 3; i++)
                ShopItem(shop, items, "coin_pack_" + (i + 1), "Coin pack " + (i + 1), "", ConfirmController.TypeCard.COIN);

            // This page's content is the cardContainer that ShopManager places card items into.
            shop.ItemCard = ShopPage(go.transform, "CardPage", out shop.contentCardInShop, out items);
            Label(items, "DailyDeals", "Daily deals");
            // All four daily deals use the Wood chest kind.
            DailyDeal(shop, items, "FreeCoins", ConfirmController.TypeCard.COIN, RewardChest.KindOfChest.Wood);
            DailyDeal(shop, items, "FreeGems", ConfirmController.TypeCard.GEM, RewardChest.KindOfChest.Wood);
            DailyDeal(shop, items, "FreeCard", ConfirmController.TypeCard.CARD, RewardChest.KindOfChest.Wood);
            DailyDeal(shop, items, "FreeChest", ConfirmController.TypeCard.CHEST, RewardChest.KindOfChest.Wood);

            shop.ItemChest = ShopPage(go.transform, "ChestPage", out shop.contentChestInShop, out items);
            // The chests also start with an empty price text.
            ShopItem(shop, items, "rare_chest_1", "Rare chest", "", ConfirmController.TypeCard.CHEST);
            ShopItem(shop, items, "epic_chest_1", "Epic chest", "", ConfirmController.TypeCard.CHEST);
            ShopItem(shop, items, "legendary_chest_1", "Legendary chest", "", ConfirmController.TypeCard.CHEST);

            // The sale page's content is emptied whenever the shop deals new offers, so the packs
            // placed in the scene sit beside it.
            shop.ItemSaleShop = Group(go.transform, "SalePage", false);
            shop.contentSaleInShop = Ui("Content", shop.ItemSaleShop.transform);
            Transform packs = Ui("Packs", shop.ItemSaleShop.transform).transform;
            // The monthly packs sit under Packs, a sibling of the sale page's Content.
            ShopItem(shop, packs, "monthly_pack", "Monthly pack", "$4.99", ConfirmController.TypeCard.MONTHLY);
            ShopItem(shop, packs, "monthly_pack_1", "Monthly pack 1", "$9.99", ConfirmController.TypeCard.MONTHLY);
            ShopItem(shop, packs, "monthly_pack_2", "Monthly pack 2", "$19.99", ConfirmController.TypeCard.MONTHLY);
        }

        // ---- the cards --------------------------------------------------------------------------

        private static void BuildCards(GuiMenuController menu, Transform canvas)
        {
            GameObject go = Group(canvas, "Cards", false);
            var cards = go.AddComponent<CardViewManager>();
            menu.Card = cards;
            Label(go.transform, "Title", "Battle deck");
            // Three player decks of MaxSlotBattleDeck slots each, with their deck selector
            // buttons.
            cards.BattleDeckController = PlayerDecks(go.transform, "BattleDeck");

            GameObject collection = Ui("Collection", go.transform, typeof(ScrollRect));
            menu.CardScroll = collection.GetComponent<ScrollRect>();
            Label(collection.transform, "Title", "Collection");
            // The CardController on Content looks for its cards under RootFindCardCollection,
            // which is the same object.
            GameObject content = Ui("Content", collection.transform, typeof(CardController));
            collection.GetComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
            cards.CardCollectionController = content.GetComponent<CardController>();
            cards.CardCollectionController.RootFindCardCollection = content;
            // One collection card per card id, Card1 to Card<MaxEnemyCount>, each with its New
            // badge and drag.
            for (int i = 1; i <= StaticDatagame.MaxEnemyCount; i++) CardButton(content.transform, "Card" + i, false, true);

            GameObject notFound = Ui("NotFound", go.transform);
            Label(notFound.transform, "Title", "Not found yet");
            GameObject lockedContent = Ui("Content", notFound.transform, typeof(CardNotFoundController));
            cards.CardNotFoundController = lockedContent.GetComponent<CardNotFoundController>();
            cards.CardNotFoundController.RootFindCardNotFound = lockedContent;
            // As many locked cards as collection cards, so each card id has both looks.
            for (int i = 1; i <= StaticDatagame.MaxEnemyCount; i++) LockedCard(lockedContent.transform, "Card" + i);
        }

        private static void BuildCardView(GuiMenuController menu, Transform canvas)
        {
            GameObject go = Group(canvas, "CardView", false);
            var view = go.AddComponent<ViewCardController>();
            var kind = go.AddComponent<ConfigutionViewType>();
            menu.ViewCardController = view;
            // The move-speed limits rise from slow to fast (0.8, 1.2, 1.6), while the attack-speed
            // limits fall from slow to fast (2, 1.5, 1).
            view.LimitSlowMoveSpeed = 0.8f;
            view.LimitNormalMoveSpeed = 1.2f;
            view.LimitFastMoveSpeed = 1.6f;
            view.LimitFastAttackSpeed = 1f;
            view.LimitNormalAttackSpeed = 1.5f;
            view.LimitSlowAttackSpeed = 2f;

            // The view's content is a hidden group, and the panel with its punch tween "k02" sits
            // under it.
            view.ViewObject = Group(go.transform, "View", false);
            Transform v = view.ViewObject.transform;
            view.PanelInfomation = Picture(v, "Panel").gameObject;
            Tween(view.PanelInfomation, "k02");
            Transform panel = view.PanelInfomation.transform;
            kind.BackgroundViewCard = Picture(panel, "Background");
            kind.ListBackgrounds = Sprites("ViewCardBackground", 4);
            // Four backgrounds and four gradients, matched by index.
            kind.ListGradients = Enumerable.Range(0, 4).Select(i => ScriptableObject.CreateInstance<TMP_ColorGradient>()).ToList();
            kind.KindCardText = Term(panel, "Kind", "Common");
            view.HeroNameText = Label(panel, "Name");
            view.LevelText = Number(panel, "Level", "1");
            view.InfoMaxLevel = Label(panel, "MaxLevel");
            Transform properties = Ui("Properties", panel).transform;
            view.ListProperties = new List<ItemPropertyController>();
            // One row per PropertyItem value, in the order Enum.GetValues returns them, and
            // ListProperties keeps that same order.
            foreach (ViewCardController.PropertyItem item in System.Enum.GetValues(typeof(ViewCardController.PropertyItem)))
            {
                GameObject row = Ui(item.ToString(), properties, typeof(ItemPropertyController));
                var property = row.GetComponent<ItemPropertyController>();
                property.Icon = Picture(row.transform, "Icon");
                property.Title = Label(row.transform, "Title", item.ToString());
                property.Value = Number(row.transform, "Value", "0");
                // Each value's tween id joins "upgrade" and the item name, for example
                // "upgradeSpeed".
                Tween(property.Value.gameObject, "upgrade" + item);
                // Only Type, Speed and AttackSpeed get a Localize on their value.
                if (item == ViewCardController.PropertyItem.Type || item == ViewCardController.PropertyItem.Speed || item == ViewCardController.PropertyItem.AttackSpeed)
                    property.Value.gameObject.AddComponent<Localize>();
                property.BonusValue = Label(row.transform, "Bonus");
                view.ListProperties.Add(property);
            }
            view.CardBar = Picture(panel, "CardBar").rectTransform;
            view.CardInfomationText = Label(panel, "Copies");
            view.Floating = Picture(panel, "Floating", false).gameObject;
            view.NormalArrow = Picture(panel, "NormalArrow").gameObject;
            view.FullArrow = Picture(panel, "FullArrow", false).gameObject;
            var skills = Ui("Skills", panel, typeof(CurveControllerFollowCoutElement)).GetComponent<CurveControllerFollowCoutElement>();
            // Every skill icon comes from the one SkillIcon prefab, made once outside the scene.
            skills.ElementPrefab = SkillIcon();
            view.SkillSetUp = skills;

            view.Bottom = Ui("Bottom", v);
            Button upgrade = Btn(view.Bottom.transform, "Upgrade");
            upgrade.gameObject.AddComponent<SfxButtonController>().clip = AudioClip.Create("Upgrade", 0.5f);
            var upgradeButton = upgrade.gameObject.AddComponent<UpgradeEnemyButton>();
            upgradeButton.BG = upgrade.GetComponent<Image>();
            upgradeButton.Title = Label(upgrade.transform, "Title", "Upgrade");
            GameObject cost = Picture(upgrade.transform, "Cost").gameObject;
            // One label serves both the view and the upgrade button.
            view.CoinUpgrade = upgradeButton.CoinUpgrade = Number(cost.transform, "Coins", "0");
            upgradeButton.MaxLevel = Label(upgrade.transform, "MaxLevel", "Max level");
            upgradeButton.MaxLevel.gameObject.SetActive(false);
            upgradeButton.Effectupgrade2 = Group(view.Bottom.transform, "UpgradeEffect2", false);
            upgradeButton.ClipNotEnoughCoin = AudioClip.Create("NotEnoughCoin", 0.5f);
            view.Upgrade_Button = upgrade.gameObject;
            view.UpgradeButtonLock = Picture(view.Bottom.transform, "UpgradeLock");

            view.XButton = Btn(v, "Close");
            Picture(view.XButton.transform, "Icon");
            view.XButtonSprite = new Sprite { name = "Close" };
            view.DisabaleXButtonSprite = new Sprite { name = "CloseDisabled" };
            var close = view.XButton.gameObject.AddComponent<XButton>();
            // XButton works on the panel's RectTransform.
            close._transform = (RectTransform)view.PanelInfomation.transform;
            // The view closes (XButton) and what it covered comes back: the card list or the
            // preparation screen (BackFormCardUpgradeToMenu(true)).
            OnClick(view.XButton, close.TaskOnClick);
            // Persistent listeners run in the order they were added, so the view closes first and
            // the menu comes back second.
            OnClick(view.XButton, () => Singleton<GuiMenuController>.Instance.BackFormCardUpgradeToMenu(true));

            // The units of the cards, shown beside the card view.
            GameObject preview = Obj("EnemyPreview", null, typeof(EnemyPreview));
            // EnemyPreview is a root object, not a child of the canvas.
            var enemyPreview = preview.GetComponent<EnemyPreview>();
            enemyPreview.Position = Obj("Position", preview.transform).transform;
            // EnemyArray[id - 1] holds the unit of card id, so index 0 holds Unit1; each unit
            // starts inactive.
            enemyPreview.EnemyArray = Enumerable.Range(1, StaticDatagame.MaxEnemyCount).Select(id => PreviewUnit(preview.transform, id)).ToArray();
            menu.EnemyPreview = enemyPreview;
        }

        // ---- arena, clan, daily mode; settings; daily bonus; profile -------------------------------

        /// <summary>The arena (also opened by Clan and Daily Mode): ArenaController has nothing yet.</summary>
        private static void BuildComingSoon(GuiMenuController menu, Transform canvas)
        {
            // Only a title and a message: ArenaController is given no fields here.
            GameObject go = Group(canvas, "Arena", false);
            menu.Arena = go.AddComponent<ArenaController>();
            Label(go.transform, "Title", "Arena");
            Label(go.transform, "Message", "Coming soon");
        }

        private static Button Toggle(Transform parent, string name, string idOn, string idOff)
        {
            // Btn adds Label at index 0, and SetSiblingIndex(1) leaves it there because it is the
            // only child. Off is then added at index 1 and moved to 0, so Off ends first and Label
            // second.
            Button button = Btn(parent, name, name);
            button.transform.GetChild(0).SetSiblingIndex(1);
            Picture(button.transform, "Off", false).transform.SetSiblingIndex(0);
            // Two tweens, one with the on id and one with the off id.
            Tween(button.gameObject, idOn);
            Tween(button.gameObject, idOff);
            return button;
        }

        private static void BuildSettings(GuiMenuController menu, Transform canvas, bl_SceneLoader loader)
        {
            GameObject go = Group(canvas, "Settings", false);
            var settings = go.AddComponent<SettingController>();
            menu.Setting = settings;
            // Writes into the bottom bar's Setting button, so BuildBottomBar must have run first.
            menu.Setting_Button.settingController = settings;
            settings.loaderCloud = loader;
            Label(go.transform, "Title", "Settings");
            settings.MusicButton = Toggle(go.transform, "Music", "puntoglemusicsetting1", "puntoglemusicsetting2");
            OnClick(settings.MusicButton, settings.ChangeStateMusic);
            settings.SfxButton = Toggle(go.transform, "Sfx", "puntoglesfxsetting1", "puntoglesfxsetting2");
            OnClick(settings.SfxButton, settings.ChangeStateSfx);
            settings.LanguageButton = Btn(go.transform, "Language", "Language");
            settings.FacebookButton = Btn(go.transform, "Facebook");
            // The Facebook and Google labels show the term BtnSettingConnect; the settings keep
            // their Localize rather than the text.
            settings.TextButtonFacebook = Term(settings.FacebookButton.transform, "Label", "BtnSettingConnect").GetComponent<Localize>();
            settings.LogoutFacebook = Picture(settings.FacebookButton.transform, "Connected", false).gameObject;
            settings.GoogleButton = Btn(go.transform, "Google");
            settings.TextButtonGoogle = Term(settings.GoogleButton.transform, "Label", "BtnSettingConnect").GetComponent<Localize>();
            settings.LogoutGoogle = Picture(settings.GoogleButton.transform, "Connected", false).gameObject;
            settings.CreditButton = Btn(go.transform, "Credits", "Credits");
            settings.AchievementButton = Btn(go.transform, "Achievements", "Achievements");
        }

        private static void BuildDailyBonus(GuiMenuController menu, Transform canvas)
        {
            GameObject go = Group(canvas, "DailyBonus", false);
            menu.CanvasDailyBonus = go;
            menu.GemDailyReward = new Sprite { name = "GemDailyReward" };
            menu.CoinDailyReward = new Sprite { name = "CoinDailyReward" };
            Label(go.transform, "Title", "Daily Bonus");
            Transform rewards = Ui("Rewards", go.transform).transform;
            // Seven days: even days show the gem sprite and odd days the coin sprite, so day 1 is
            // coin, day 2 gem and day 7 coin.
            for (int day = 1; day <= 7; day++)
            {
                Image reward = Picture(rewards, "Day" + day);
                reward.sprite = day % 2 == 0 ? menu.GemDailyReward : menu.CoinDailyReward;
                Label(reward.transform, "Day", "Day " + day);
            }
            Label(go.transform, "Message", "Coming soon");
            Button close = Btn(go.transform, "Close", "X");
            // Close hides the panel and then calls BackFormCardUpgradeToMenu(false); the lambda
            // keeps go.
            OnClick(close, () =>
            {
                go.SetActive(false);
                Singleton<GuiMenuController>.Instance.BackFormCardUpgradeToMenu(false);
            });
        }

        private static void BuildUserInfo(GuiMenuController menu, Transform canvas)
        {
            GameObject go = Group(canvas, "UserInfo", false);
            var info = go.AddComponent<ViewUserInfoController>();
            menu.ViewUserController = info;
            info.ImageProfileUser = Picture(go.transform, "Avatar");
            // A list holding one default avatar, named Avatar1.
            info.DefaultImageProfile = Sprites("Avatar", 1);
            info.NameUser = Label(go.transform, "Name", "Knight");
            info.LevelUser = Label(go.transform, "Level");
            info.ExpBg = Picture(go.transform, "ExpBar").rectTransform;
            // The exp frame here is 300 by 20, against the header's 200 by 20.
            info.ExpBg.sizeDelta = new Vector2(300f, 20f);
            info.ExpBar = Picture(info.ExpBg, "Fill").rectTransform;
            info.CurrentExp = Label(info.ExpBg, "Exp");
            info.Healths = Label(Picture(go.transform, "TowerHealth").transform, "Amount");
            info.CardObtaineds = Label(Picture(go.transform, "CardsFound").transform, "Amount");
            info.Facebook = Btn(go.transform, "Facebook", "Facebook");
            OnClick(info.Facebook, info.SetupLogin);
            info.Invite = Btn(go.transform, "Invite", "Invite");
            OnClick(info.Invite, info.SetupInvite);
            info.GiftCode = Btn(go.transform, "GiftCode", "Gift code");
            OnClick(info.GiftCode, info.SetupGiftCode);
            Button close = Btn(go.transform, "Close", "X");
            // Closing passes false to CloseView.
            OnClick(close, () => info.CloseView(false));
        }

        // ---- the preparation screen -------------------------------------------------------------

        private static void BuildPreparation(GuiMenuController menu, Transform canvas, bl_SceneLoader loader, bool tutorial)
        {
            GameObject go = Group(canvas, "Preparation", false);
            var preparation = go.AddComponent<PreParationSceneController>();
            menu.PreparationPlaySceneController = preparation;

            GameObject top = Ui("Top", go.transform);
            // Tween returns the DOTweenAnimation, so each section's tween is stored on the
            // preparation controller.
            preparation.TopPrebattle = Tween(top, "topprebattle");
            Label(top.transform, "Title", "Enemies");
            BattleDeckController enemies = EnemyDeck(top.transform, "EnemyDeck");

            GameObject mid = Ui("Mid", go.transform);
            preparation.MidPrebattle = Tween(mid, "midprebattle");
            Label(mid.transform, "Title", "Your deck");
            BattleDeckController decks = PlayerDecks(mid.transform, "BattleDeck");
            // The player's decks are at index 0 and the enemy deck at 1, though the enemies were
            // built first.
            preparation._battleDeckControllerArray = new[] { decks, enemies };

            GameObject bottom = Ui("Bottom", go.transform);
            Button fightButton = Btn(bottom.transform, "Fight");
            // The Fight button is drawn at 1.8 times its size, and its Scale tween ends at
            // Vector3.one.
            fightButton.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
            Ui("Shine", fightButton.transform);
            Label(fightButton.transform, "Label", "Fight");
            var fight = fightButton.gameObject.AddComponent<FightButton>();
            Tween(fightButton.gameObject, "firstScaleFight1", DOTweenAnimationType.Scale);
            fight.skeleton = SpineOn(Ui("Spine", fightButton.transform), "Idle", true, "Idle", "Click");
            fight.loader = loader;
            // The button gets the shared loader and a scene name, "Gameplay", to load by.
            fight.NextSceneName = "Gameplay";
            fight.timeChangeLoadScene = 0f;
            fight.clipPunchButtonBattle = AudioClip.Create("PunchBattle", 0.5f);
            fight.volume = 1f;
            // The button keeps the three sections of the screen.
            fight.Top = top;
            fight.Midle = mid;
            fight.Bottom = bottom;
            fight.IsTutorial = tutorial;
            preparation.BattleButton = fight;

            preparation.XButton = Btn(go.transform, "Close", "X");
        }

        // ---- language, the shop's chest, popup, sale, rate ------------------------------------------

        private static void BuildChooseLanguage(GuiMenuController menu, Transform canvas)
        {
            GameObject go = Group(canvas, "ChooseLanguage", false);
            menu.ChooseLanguage = go;
            var languages = go.AddComponent<SelectLanguageController>();
            // Both lists are filled in Enum.GetValues order, which is by value, and each click
            // passes the value. The list index and the value therefore agree when the values run
            // 0, 1, 2 and so on.
            languages.ListSelecteds = new List<GameObject>();
            languages.ListForces = new List<GameObject>();
            Label(go.transform, "Title", "Language");
            foreach (SelectLanguageController.ELanguageSupport language in System.Enum.GetValues(typeof(SelectLanguageController.ELanguageSupport)))
            {
                Button button = Btn(go.transform, language.ToString(), language.ToString());
                languages.ListSelecteds.Add(Picture(button.transform, "Selected", false).gameObject);
                languages.ListForces.Add(Picture(button.transform, "Focus", false).gameObject);
                // Copied into a local inside the loop, so each button's lambda keeps its own
                // language.
                int index = (int)language;
                OnClick(button, () => languages.ActiveSelected(index));
            }
            Button close = Btn(go.transform, "Close", "X");
            // Close hides the language list and shows the settings again.
            OnClick(close, () =>
            {
                go.SetActive(false);
                Singleton<GuiMenuController>.Instance.Setting.gameObject.SetActive(true);
            });
        }

        /// <summary>The chest bought in the shop, opened card by card (RewardChestInShop).</summary>
        private static void BuildShopChest(GuiMenuController menu, Transform canvas)
        {
            GameObject go = Group(canvas, "ShopChest", false);
            menu.ShopBuyChestObject = go;
            // RewardChestInShop and a DotweenController share the Opening object.
            GameObject opening = Ui("Opening", go.transform, typeof(RewardChestInShop), typeof(DotweenController));
            var chest = opening.GetComponent<RewardChestInShop>();
            chest.DataChest = new InitialDataCreate.DataChestReward();
            chest.dataChestShop = new RewardChestInShop.DataChestShop();
            GameObject stage = Ui("Stage", opening.transform);
            GameObject drop = Ui("Drop", stage.transform);
            // The chest drops in each time the view opens; then its first reward shows.
            DOTweenAnimation dropTween = Tween(drop, "Scale001", DOTweenAnimationType.Scale);
            // Overrides the autoPlay false that Tween sets, so the drop plays on its own.
            dropTween.autoPlay = true;
            chest.BackgroundMapOpenChest = Picture(stage.transform, "Background");
            chest.ListSpriteMapOpenChests = Sprites("OpenChestBackground", 5);
            chest.chest = Picture(stage.transform, "Chest").gameObject;
            var images = Ui("ChestImages", stage.transform, typeof(ChestImageAnimationController)).GetComponent<ChestImageAnimationController>();
            images.ListChestAnimations = new List<ChestAnimationController>();
            // Five chest looks in this order, so ListChestAnimations holds Wood at 0 and
            // SuperMagic at 4; each starts hidden.
            foreach (string name in new[] { "Wood", "Silver", "Gold", "Magic", "SuperMagic" })
            {
                GameObject image = Ui(name, images.transform);
                SpineOn(image, "Idle", true, "Idle", "animation2");
                var animation = image.AddComponent<ChestAnimationController>();
                animation.TimeScale = 1f;
                animation.TimeScaleIdle = 1f;
                images.ListChestAnimations.Add(animation);
                image.SetActive(false);
            }
            chest.ChestImage = images;
            chest.ChestAnimation = Btn(stage.transform, "ChestButton");
            // The chest button's sound component has IsRemoveListener set.
            chest.ChestAnimation.gameObject.AddComponent<SfxButtonController>().IsRemoveListener = true;
            chest.btn = Btn(opening.transform, "Next", "Tap");
            // The six card prefabs are each made once outside the scene and shared.
            chest.CardPrefab = ChestCard();
            chest.CardPrefabShow = ChestCardShow();
            chest.CoinCardPrefab = CoinCard();
            chest.CoinCardPrefabShow = CoinCardShow();
            chest.ExPCardPreFab = ExpCard();
            chest.ExPCardPrefabShow = ExpCardShow();
            chest.Content = Group(opening.transform, "Summary", false);
            chest.contentTransform = Ui("Rows", chest.Content.transform).transform;
            chest.CoinNumber1 = Group(opening.transform, "Coins", false);
            chest.CoinNumber1.AddComponent<CoinCardData>().CoinText = Label(chest.CoinNumber1.transform, "Amount");
            chest.ExpNumber1 = Group(opening.transform, "Exp", false);
            chest.ExpNumber1.AddComponent<ExpCardData>().ExText = Label(chest.ExpNumber1.transform, "Amount");
            chest.ChestWoodMap = Group(opening.transform, "ChestWoodMap", false);
            chest.ChestGoldMap = Group(opening.transform, "ChestGoldMap", false);
            // The chest view reaches the shop's two confirm dialogs, so BuildShop must run first.
            chest.ConfirmController1 = menu.Shop.ConfirmBuyStep1;
            chest.ConfirmController2 = menu.Shop.ConfirmBuyStep2;
            // When the drop tween completes, LoadDataRewards runs; this listener is saved with the
            // scene.
            UnityEditor.Events.UnityEventTools.AddPersistentListener(dropTween.onComplete, chest.LoadDataRewards);
        }

        private static PopupImagniationController.Panel PopupPanel(Transform parent, string name, bool yesNo)
        {
            GameObject go = Group(parent, name, false);
            var panel = go.AddComponent<PopupImagniationController.Panel>();
            // The panel and its frame carry tweens with the same id, popup1anim.
            Tween(go, "popup1anim");
            GameObject frame = Picture(go.transform, "Frame").gameObject;
            Tween(frame, "popup1anim");
            panel.Title = Label(go.transform, "Title");
            panel.Description = Label(go.transform, "Description");
            // Description gets a LocalizationParamsManager but no Localize.
            panel.Description.gameObject.AddComponent<LocalizationParamsManager>();
            panel.YesButton = Btn(go.transform, yesNo ? "Yes" : "Ok");
            panel.YesText = Label(panel.YesButton.transform, "Label", yesNo ? "Yes" : "OK");
            // Only the yes/no panel gets a No button; the OK panel's No fields are dropped in
            // Build after Fill.
            if (yesNo)
            {
                panel.NoButton = Btn(go.transform, "No");
                panel.NoText = Label(panel.NoButton.transform, "Label", "No");
            }
            return panel;
        }

        private static PopupImagniationController BuildPopup(Transform canvas)
        {
            GameObject go = Group(canvas, "Popup", false);
            var popup = go.AddComponent<PopupImagniationController>();
            // Child 0 is the one-button panel, whose child 0 carries the popup's tween.
            popup.TypePopup1 = PopupPanel(go.transform, "OkPopup", false);
            popup.TypePopup2 = PopupPanel(go.transform, "YesNoPopup", true);
            // The popup's X button is also ShopManager's Xbutton.
            popup.CloseButton = Btn(go.transform, "Close", "X");
            return popup;
        }

        private static void BuildSaleAndRate(GuiMenuController menu, Transform canvas)
        {
            // The sale and rate components live on the GuiMenuController object.
            var sale = menu.GetComponent<SaleUltimateController>();
            sale.CanvasSale = Group(canvas, "Sale", false);
            Label(sale.CanvasSale.transform, "Title", "Ultimate sale");
            Label(sale.CanvasSale.transform, "Message", "Special packs in the shop");
            Button see = Btn(sale.CanvasSale.transform, "Shop", "See the offer");
            // The offer button hides the sale and opens the shop through the header's
            // OpenShopSale.
            OnClick(see, () =>
            {
                sale.SetActiveCanvasSale(false);
                menu.InfomationUserController.OpenShopSale();
            });
            Button close = Btn(sale.CanvasSale.transform, "Close", "X");
            OnClick(close, () => sale.SetActiveCanvasSale(false));

            var rate = menu.GetComponent<RateUltiamateController>();
            rate.RatePanel = Group(canvas, "Rate", false);
            Label(rate.RatePanel.transform, "Title", "Do you like the game?");
            rate.RateButton = Btn(rate.RatePanel.transform, "Rate", "Rate");
            rate.LaterButton = Btn(rate.RatePanel.transform, "Later", "Later");
            rate.NeverButton = Btn(rate.RatePanel.transform, "Never", "Never");
        }

        // ---- the tutorial ----------------------------------------------------------------------------

        /// <summary>MenuTutorialController, found by name by GuiMenuController, and its guides.</summary>
        private static void BuildTutorial(GuiMenuController menu, bl_SceneLoader loader)
        {
            // A root object outside the canvas, named after its component.
            GameObject go = Ui("MenuTutorialController", null, typeof(MenuTutorialController));
            var guide = go.GetComponent<MenuTutorialController>();
            guide.Loader = loader;
            // The arrow and both guides start hidden.
            guide.ArrowGuideSelectMap2 = Picture(go.transform, "ArrowSelectMap2", false).gameObject;
            guide.GuideUpgrade = Btn(go.transform, "GuideUpgrade", "Upgrade your card");
            guide.GuideUpgrade.gameObject.SetActive(false);
            guide.GuideSwipeCard = Btn(go.transform, "GuideSwipeCard", "Put the card in your deck");
            guide.GuideSwipeCard.gameObject.SetActive(false);
            // The guide's portrait, dialog and pointing hand (its "t" sways the hand, from the editor).
            var profile = Add<ProfileController>("Profile", go.transform);
            // Two portraits and two dialog sprites, named from 1 (Guide1, Guide2, Dialog1,
            // Dialog2).
            profile.ProfileCharacterSprites = Sprites("Guide", 2);
            profile.DialogSprites = Sprites("Dialog", 2);
            profile.TimeMove = 0.5f;
        }
    }
}
