using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using I2.Loc;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// "Gameplay" and "GameplayTutorial": the field (camera, background, the two towers, the ground's
    /// "Wall") and the battle canvas run by GuiLevelController: tower bars and levels, the six unit
    /// buttons and the energy bar, the win, defeat and pause panels, the tutorial's card introduction.
    /// Paths a player types: Canvas/Top/PauseButton, Canvas/PausePanel/ResumeButton,
    /// Canvas/DefeatPanel/HomeButton, Canvas/IntroduceCard/Close; `drag Canvas/MainGamePlay/Cards/Card0..5 X Y`
    /// plays a card at the screen point X Y (1920 x 1080 pixels), `drag Background X Y` pans the camera.
    /// </summary>
    public static class GameplayScene
    {
        public static void Build(bool tutorial)
        {
            GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(CameraShake), typeof(CameraController));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 0f, -10f);
            var background = Obj("Background", null, typeof(SpriteRenderer), typeof(BattleTouchController)).GetComponent<SpriteRenderer>();
            cam.GetComponent<CameraController>().MinX = -4f;
            cam.GetComponent<CameraController>().MaxX = 4f;
            Prefabs.Tower("TowerPlayer", CharacterData.KindOfEnemy.Player, -10f);
            Prefabs.Tower("TowerEnemy", CharacterData.KindOfEnemy.Enemy, 10f);
            GameObject wall = Obj("Wall", null, typeof(BoxCollider2D));
            wall.tag = "Wall";
            wall.transform.position = new Vector3(0f, Prefabs.Ground - 2f, 0f);
            wall.GetComponent<BoxCollider2D>().size = new Vector2(60f, 2f);

            GameObject canvas = Ui("Canvas", null, typeof(Canvas));
            // A Screen Space - Overlay canvas covers the screen: its units are pixels.
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            var gui = canvas.AddComponent<GuiLevelController>();
            gui.BackGround = background;
            gui.ListBackGrounds = Enumerable.Range(1, 3).Select(i => new GuiLevelController.BackgroundMap { ListBackgroundMaps = LoadingScene.Sprites("Map" + i + "_", 2) }).ToList();
            gui.TimeDelayWin = gui.TimeDelayDefeat = 1.5f;
            gui.amoutShakeCamera = 0.2f;
            gui.durationShakeCamera = 0.3f;

            Transform top = Ui("Top", canvas.transform, typeof(DotweenController)).transform;
            gui.Top = top.GetComponent<DotweenController>();
            gui.PlayerUI = Add<UIGamePlayController>("PlayerUI", top);
            gui.EnemyUI = Add<UIGamePlayController>("EnemyUI", top);
            gui.HealthPlayerForce = Bar("HealthPlayer", top, out gui.HealthPlayerBG);
            gui.HealthEnemyForce = Bar("HealthEnemy", top, out gui.HealthEnemyBG);
            gui.PauseButton = Add<Button>("PauseButton", top);
            gui.PauseButton.onClick.AddListener(gui.ShowPausePanel);
            // At the end of the battle the top bar goes up off the screen and the card row down.
            MenuPrefabs.Tween(top.gameObject, "HideTop", DOTweenAnimationType.LocalMove).endValueV3 = new Vector3(0f, Screen.height, 0f);

            Transform main = Ui("MainGamePlay", canvas.transform, typeof(DotweenController)).transform;
            gui.MainGamePlay = main.GetComponent<DotweenController>();
            MenuPrefabs.Tween(main.gameObject, "HideGameplay", DOTweenAnimationType.LocalMove).endValueV3 = new Vector3(0f, -Screen.height, 0f);
            var cards = Add<EnemySixModeButtonController>("Cards", main);
            cards._enemySixModeButtonClickControllerArray = Enumerable.Range(0, 6).Select(i => Card(cards.transform, i)).ToArray();
            gui.EnergyBarController = EnergyBar(main);
            // In the tutorial's battles the guide arrows follow the energy instead of the full-bar glow.
            gui.EnergyBarController.AllowFloating = !tutorial;

            // Units are dropped on the player's half of the field above the cards, spells anywhere on it.
            gui.ChooseArea = Area("ChooseArea", canvas.transform, -480f, 960f);
            gui.SpellArea = Area("SpellArea", canvas.transform, 0f, 1920f);
            gui.SpellArea.gameObject.SetActive(false);
            Ui("Guide", gui.SpellArea).SetActive(false);
            gui.CardToMove = Ui("CardToMove", canvas.transform).transform;
            gui.CardToMove.gameObject.SetActive(false);
            gui.CanvasBG = Ui("CanvasBG", canvas.transform);
            gui.PausePanel = Panel<PauseController>("PausePanel", canvas, "Paused");
            gui.DefeatPanel = Panel<DefeatController>("DefeatPanel", canvas, "Defeat");
            gui.WinPanel = WinPanel(canvas, tutorial);
            gui.ViewUserController = Panel<ViewUserInfoController>("ViewUser", canvas);
            gui.ViewLevelUpController = Panel<LevelUpController>("LevelUp", canvas);
            MenuPrefabs.OnClick(MenuPrefabs.Btn(gui.ViewLevelUpController.transform, "Close", "OK"), gui.ViewLevelUpController.CloseView);
            gui.ChestCard = Panel<ChestCardata>("ChestCard", canvas);
            gui.PopupController = Add<MyPopupController>("Popup", canvas.transform);
            gui.PopupController.PopupImagniation = Panel<PopupImagniationController>("PopupImagniation", gui.PopupController.gameObject);
            gui.Loader = Add<bl_SceneLoader>("Loader", canvas.transform);
            gui.turnOffNewCard = Add<TurnOffNewCard>("TurnOffNewCard", canvas.transform);
            gui.turnOffNewCard.content = Ui("Content", gui.turnOffNewCard.transform).transform;
            foreach (string deck in new[] { "InitDeck", "BattleDeck" })
            {
                Ui("NewCard", Ui(deck, gui.turnOffNewCard.content).transform);
            }
            Add<IntroBattleController>("IntroBattle", canvas.transform);
            gui.tutorial = Tutorial(canvas, cards, tutorial);

            foreach (GameObject root in new[] { cam, background.gameObject, wall, canvas })
            {
                Prefabs.Serialize(root);
            }
            Fill();
            // Nothing is on show before the chest opens.
            gui.WinPanel.GetComponent<RewardChest>().PreviousCardShow = null;
        }

        /// <summary>A tower's health bar: the frame and the bar that slides inside it.</summary>
        private static RectTransform Bar(string name, Transform parent, out RectTransform bar)
        {
            var frame = Ui(name, parent).GetComponent<RectTransform>();
            frame.sizeDelta = new Vector2(200f, 20f);
            bar = Ui("Bar", frame).GetComponent<RectTransform>();
            bar.sizeDelta = frame.sizeDelta;
            return frame;
        }

        private static RectTransform Area(string name, Transform canvas, float x, float width)
        {
            var area = Ui(name, canvas).GetComponent<RectTransform>();
            area.sizeDelta = new Vector2(width, 780f);
            area.anchoredPosition = new Vector2(x, 150f);
            return area;
        }

        /// <summary>A panel shown later (its OnEnable belongs to that moment): made inactive.</summary>
        private static T Panel<T>(string name, GameObject parent, string title = null) where T : Component
        {
            T panel = Add<T>(name, parent.transform);
            panel.gameObject.SetActive(false);
            if (title != null) Add<TextMeshProUGUI>("Title", panel.transform).text = title;
            return panel;
        }

        /// <summary>
        /// A unit button: the texts, the icon (shown while the button cannot be used), the reload
        /// overlay, and last the "ready" mark EnemySixModeButtonController turns on and off.
        /// </summary>
        private static EnemySixModeButtonClickController Card(Transform parent, int i)
        {
            var c = Add<EnemySixModeButtonClickController>("Card" + i, parent);
            Transform t = c.transform;
            c.IdButton = i;
            c.EnergyToSpawnText = Add<TextMeshProUGUI>("Energy", t);
            c.Level = Add<TextMeshProUGUI>("Level", t);
            c.EnemyIcon = Add<Image>("Icon", t);
            Ui("Shade", c.EnemyIcon.transform);
            c.Boder = Add<Image>("Boder", t);
            c.XSpell = Add<Image>("XSpell", t);
            c.XSpell.gameObject.SetActive(false);
            c.EnemyIconColor = Add<Image>("IconColor", t);
            var countDown = Add<CountDownTimeController>("CountDown", t);
            countDown._rect = countDown.GetComponent<RectTransform>();
            countDown.Anim = countDown.gameObject.AddComponent<DOTweenAnimation>();
            countDown.Anim.id = countDown.IdAnimation = "ready";
            c._countDownTimeController = countDown;
            c.EffectSelect = Ui("EffectSelect", t);
            c.EffectSelect.SetActive(false);
            Ui("Ready", t);
            c.gameObject.AddComponent<BattleTouchController>();
            return c;
        }

        private static EnergybarController EnergyBar(Transform parent)
        {
            var bar = Add<EnergybarController>("EnergyBar", parent);
            bar.EnergyBackground = Ui("Background", bar.transform).GetComponent<RectTransform>();
            bar.EnergyBackground.sizeDelta = new Vector2(500f, 40f);
            bar.NumberEnergy = Add<TextMeshProUGUI>("Number", bar.transform);
            bar.NumberEnergy.gameObject.AddComponent<SlidingNumber>();
            int energy = Gamemanager.Instance.EnergyPlayer.CurrentEnergy;
            bar.EnergyArray = Enumerable.Range(0, Gamemanager.Instance.EnergyPlayer.MaxEnergy).Select(i =>
            {
                GameObject point = Ui("Energy" + i, bar.transform);
                point.SetActive(i < energy);
                return point;
            }).ToArray();
            bar.Floating = Add<FloatingImage>("Floating", bar.transform);
            bar.Floating.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "Float", length = 1f };
            return bar;
        }

        /// <summary>
        /// The win panel: its chest (three chest skeletons) and its rewards, on the level's data. Its
        /// win animation calls GetChestReward at its end; in "Gameplay" a tap on the panel (its
        /// Button; the tutorial's panel has none) then plays the chest's "OpenChest" tween, at whose
        /// end the first reward comes out. Each reward and summary row carries a
        /// ChestCardShowController: a tap on the chest or on Next takes the reward away and the next
        /// comes out; then the summary rows, NextMenu and X2Coins. Paths: Canvas/WinPanel,
        /// Canvas/WinPanel/Next, Canvas/WinPanel/X2Coins, Canvas/WinPanel/NextMenu.
        /// </summary>
        private static WinController WinPanel(GameObject canvas, bool tutorial)
        {
            var win = Panel<WinController>("WinPanel", canvas, "Victory");
            GameObject go = win.gameObject;
            go.AddComponent<DotweenController>();
            if (!tutorial) go.AddComponent<Button>();
            go.AddComponent<Animation>().clip = new AnimationClip
            {
                name = "Win",
                events = new[] { new AnimationEvent { functionName = "GetChestReward", stringParameter = "OpenChest", time = 1f } },
            };
            win.skeletonWin = Add<SkeletonAnimation>("SkeletonWin", go.transform);
            win.skeletonWin.skeletonDataAsset = Skeleton("Open", "Idle");
            win.AnimationNameFirstOpen = "Open";
            win.AnimationNameIdle = "Idle";
            win.RangeLevelTracking = 10;
            win.NameEvent = Enumerable.Range(1, StaticDatagame.MaxMapCountInGame / 10).Select(i => "complete_levels_" + i).ToList();
            var chest = go.AddComponent<RewardChest>();
            chest.ChestImage = Add<ChestImageAnimationController>("ChestImage", go.transform);
            chest.ChestImage.ListChestAnimations = new[] { "Wood", "Silver", "Gold" }.Select(n =>
            {
                var c = Add<ChestAnimationController>(n, chest.ChestImage.transform);
                c.gameObject.AddComponent<SkeletonAnimation>().skeletonDataAsset = Skeleton("Idle", "animation2");
                c.TimeScale = c.TimeScaleIdle = 1f;
                return c;
            }).ToList();
            chest.chest = Ui("Chest", go.transform);
            UnityEditor.Events.UnityEventTools.AddPersistentListener(MenuPrefabs.Tween(chest.chest, "OpenChest").onComplete, chest.LoadDataRewards);
            chest.ChestAnimation = MenuPrefabs.Btn(go.transform, "ChestButton");
            chest.ChestAnimation.gameObject.AddComponent<SfxButtonController>().IsRemoveListener = true;
            chest.btn = MenuPrefabs.Btn(go.transform, "Next", "Tap");
            chest.btn.interactable = false;
            chest.CardPrefab = MenuPrefabs.ChestCard();
            chest.CoinNumber1 = Shown(go, "Coins");
            chest.CoinNumber1.AddComponent<CoinCardData>().CoinText = MenuPrefabs.Label(chest.CoinNumber1.transform, "Amount");
            chest.ExpNumber1 = Shown(go, "Exp");
            chest.ExpNumber1.AddComponent<ExpCardData>().ExText = MenuPrefabs.Label(chest.ExpNumber1.transform, "Amount");
            chest.Content = MenuPrefabs.Group(go.transform, "Summary", false);
            chest.contentTransform = Ui("Rows", chest.Content.transform).transform;
            chest.CardPrefabShow = MenuPrefabs.ChestCardShow();
            chest.CoinCardPrefabShow = MenuPrefabs.CoinCardShow();
            chest.ExPCardPrefabShow = MenuPrefabs.ExpCardShow();
            chest.HasUsingButtonX2Coin = true;
            chest.BtnX2Coins = MenuPrefabs.Btn(go.transform, "X2Coins", "+");
            chest.BtnX2Coins.gameObject.SetActive(false);
            chest.BtnNextMenu = MenuPrefabs.Btn(go.transform, "NextMenu", "OK");
            chest.BtnNextMenu.gameObject.SetActive(false);
            return win;
        }

        /// <summary>The coins or the experience the panel shows (once) while they are revealed, then takes away.</summary>
        private static GameObject Shown(GameObject panel, string name)
        {
            GameObject go = MenuPrefabs.Group(panel.transform, name, false);
            go.AddComponent<DotweenController>();
            go.AddComponent<ChestCardShowController>();
            return go;
        }

        /// <summary>
        /// BattleTutorialController with its card introduction; in "Gameplay" it stays inactive (its
        /// Start belongs to the tutorial's battles).
        /// </summary>
        private static BattleTutorialController Tutorial(GameObject canvas, EnemySixModeButtonController cards, bool active)
        {
            var tutorial = Add<BattleTutorialController>("Tutorial", canvas.transform);
            tutorial.SixModeController = cards;
            tutorial.ListArrowGuide = Enumerable.Range(0, 6).Select(i =>
            {
                GameObject arrow = Ui("Arrow" + i, tutorial.transform);
                arrow.SetActive(false);
                return arrow;
            }).ToList();
            var intro = Panel<IntroduceCardController>("IntroduceCard", canvas);
            intro.nameInfoCard = Ui("Name", intro.transform, typeof(TextMeshProUGUI), typeof(Localize)).GetComponent<Localize>();
            intro.descriptionInfoCard = Ui("Description", intro.transform, typeof(TextMeshProUGUI), typeof(Localize)).GetComponent<Localize>();
            tutorial.IntroduceCard = intro;
            tutorial.CloseIntroduceButton = Add<Button>("Close", intro.transform);
            tutorial.ListDataDilogs = new[] { "IntroEnemy1", "IntroEnemy2" }.Select(n => new BattleTutorialController.DataDilog
            {
                ImageCard = new Sprite { name = n + "Card" },
                ImageBg = new Sprite { name = n + "Bg" },
                KeyTermName = "Txt" + n + "Name",
                KeyTermDescription = "Txt" + n + "Description",
            }).ToList();
            tutorial.gameObject.SetActive(active);
            return tutorial;
        }
    }
}
