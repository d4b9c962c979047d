/*
 * Runs the battle scene's on-screen interface. On Start it loads both sides' UI panels and this
 * level's reward data, picks a background sprite and starts the game through Gamemanager. During
 * play it moves the health-bar overlays in step with remaining health, and its pause panel freezes
 * Time.timeScale and sets StaticDatagame.IsPause. When a battle ends, ShowWinPanel or
 * ShowDefeatPanel sets the final unit animations, locks the pause button, plays hide tweens, stops
 * coroutines, shakes the camera and shows the matching panel after a delay. BackMenu and BackMenu2
 * move the tutorial on where needed, clear game state, restore time and pause state, and load the
 * menu scene.
 */
using DG.Tweening;
using MovementEffects;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene-level UI singleton; other code, and this class itself in BackMenu, reaches it through
/// Instance.
/// </summary>
public class GuiLevelController : Singleton<GuiLevelController>
{
    #region PROPERTIES
    /// <summary>
    /// The width of this rect is the full distance HealthPlayerBG travels between full and empty
    /// health in UpdateHealthBar.
    /// </summary>
    public RectTransform HealthPlayerForce;

    public RectTransform HealthEnemyForce;

    /// <summary>
    /// Moved only along x by UpdateHealthBar; the y and z of its local position are always kept.
    /// </summary>
    public RectTransform HealthPlayerBG;
    public RectTransform HealthEnemyBG;

    public EnergybarController EnergyBarController;

    public UIGamePlayController PlayerUI;

    public UIGamePlayController EnemyUI;

    public WinController WinPanel;

    public PauseController PausePanel;

    public DefeatController DefeatPanel;
    /// <summary>
    /// Backdrop behind the win, defeat and pause panels. LoadUIData and HidePausePanel hide it, and
    /// each panel turns it on together with itself.
    /// </summary>
    public GameObject CanvasBG;

    public RectTransform ChooseArea;

    public RectTransform SpellArea;

    public Transform CardToMove;

    public ChestCardata ChestCard;

    /// <summary>
    /// Seconds handed to MEC.Timing.CallDelayed before the win panel appears; TimeDelayDefeat does
    /// the same for the defeat panel.
    /// </summary>
    [Range(0.1f, 10f)]
    public float TimeDelayWin;
    [Range(0.1f, 10f)]
    public float TimeDelayDefeat;
    /// <summary>
    /// MainGamePlay and Top get the "HideGameplay" and "HideTop" animations when a battle ends, win
    /// or lose.
    /// </summary>
    public DotweenController MainGamePlay;
    public DotweenController Top;

    public ViewUserInfoController ViewUserController;
    public LevelUpController ViewLevelUpController;

    public SpriteRenderer BackGround;
    /// <summary>
    /// Indexed by region group in Start. Each entry holds the candidate sprites for that region,
    /// and one of them is picked at random.
    /// </summary>
    public List<BackgroundMap> ListBackGrounds;

    public Button PauseButton;
    [Header("Pop-up")]
    public MyPopupController PopupController;

    [Header("Loading")]
    public bl_SceneLoader Loader;
    /// <summary>
    /// Called from BackMenu and BackMenu2 before the map is frozen, except when leaving a lost
    /// Gameplay battle.
    /// </summary>
    public TurnOffNewCard turnOffNewCard;

    [Header("Don't change it")]
    public BattleTutorialController tutorial;
    #region Public method for Event

    [Header("")]
    public float amoutShakeCamera;
    public float durationShakeCamera;

    /// <summary>
    /// Serializable, so the nested sprite lists can be edited in the inspector as a list of lists.
    /// </summary>
    [System.Serializable]
    public class BackgroundMap
    {
        public List<Sprite> ListBackgroundMaps;
    }
    #endregion
    #endregion
    #region METHODS
    /// <summary>
    /// LoadUIData runs first, so both UI panels and the reward data are ready before Gamemanager
    /// starts the game. The tutorial branch runs last and overrides the random background and the
    /// normal UI load.
    /// </summary>
    private void Start()
    {
        LoadUIData();

        // Each background group covers one region of 20 levels. Levels 1 to 20 use group 0 and
        // level 21 uses group 1. ListBackGrounds needs an entry for every reachable group.
        int backgroundGroup = (Gamemanager.Instance.UserData.CurrentLevel - 1) / StaticDatagame.CountLevelForOneRegion;
        // Picks one sprite from the level's group, using a random index bounded by that group's
        // sprite count.
        BackGround.sprite = ListBackGrounds[backgroundGroup].ListBackgroundMaps[RandomNumber.GenerateNewRandom(0, ListBackGrounds[backgroundGroup].ListBackgroundMaps.Count)];

        Gamemanager.Instance.StartGame();
        StartGamePlan();
        // In the tutorial's first battle the background is fixed to group 0's first sprite, so the
        // tutorial looks the same each time, and both sides reload with tutorial data.
        if (SceneManager.GetActiveScene().name == "GameplayTutorial")
        {
            if (TutorialController.Instance.Step == TutorialController.StepProgress.Battle)
            {
                BackGround.sprite = ListBackGrounds[0].ListBackgroundMaps[0];
                PlayerUI.LoadForTutorial(CharacterData.KindOfEnemy.Player);
                EnemyUI.LoadForTutorial(CharacterData.KindOfEnemy.Enemy);
            }
        }

    }

    /// <summary>
    /// Thin public wrapper; Start calls it right after Gamemanager.StartGame.
    /// </summary>
    public void StartGamePlan()
    {
        Gamemanager.Instance.StartGamePlan();
    }

    /// <summary>
    /// Update the player's health bar.
    /// </summary>
    /// <param name="minHealth">The lower health value. For everything, this value is 0.</param>
    /// <param name="maxHealth">The higher health value</param>
    /// <param name="currentHealth">the current health of the object</param>
    /// <param name="kind"></param>
    public void UpdateHealthBar(CharacterData.KindOfEnemy kind, float minHealth, float maxHealth, float currentHealth)
    {
        // Clamping keeps the text from showing a negative number and stops the bar from moving
        // past its empty position.
        if (currentHealth < 0f)
        {
            currentHealth = 0f;
        }
        if (kind == CharacterData.KindOfEnemy.Player)
        {
            // Concatenating with an empty string turns the float into text with default
            // formatting.
            PlayerUI.Health.text = string.Empty + currentHealth;
            // With width 200 and health 50 of 100, x = -200 + 0.5 * 200 = -100. Full health puts
            // the overlay at 0, and zero health puts it at -200. maxHealth is expected to be
            // positive.
            HealthPlayerBG.localPosition = new Vector3(-HealthPlayerForce.rect.width + (currentHealth / maxHealth) * HealthPlayerForce.rect.width, HealthPlayerBG.localPosition.y, HealthPlayerBG.localPosition.z);
        }
        else if (kind == CharacterData.KindOfEnemy.Enemy)
        {
            EnemyUI.Health.text = string.Empty + currentHealth;
            // Mirror of the player bar. With width 200 and health 50 of 100, x = 200 - 100 = 100,
            // so the overlay slides right as enemy health drops.
            HealthEnemyBG.localPosition = new Vector3(HealthEnemyForce.rect.width - (currentHealth / maxHealth) * HealthEnemyForce.rect.width, HealthEnemyBG.localPosition.y, HealthEnemyBG.localPosition.z);
        }
    }
    /// <summary>
    /// Forwards to the given ProgressBar; a null bar is simply ignored.
    /// </summary>
    public void UpdateBarUser(ProgressBar _progressBar, float currentHealth, float minHealth, float maxHealth, bool check = true)
    {
        if (_progressBar != null)
        {
            _progressBar.UpdateBar(currentHealth, minHealth, maxHealth, check);
        }
    }

    /// <summary>
    /// Hides the backdrop, loads the player and enemy panels, then prepares the reward chest for
    /// the current level.
    /// </summary>
    public void LoadUIData()
    {
        CanvasBG.SetActive(false);
        PlayerUI.Load(CharacterData.KindOfEnemy.Player);
        EnemyUI.Load(CharacterData.KindOfEnemy.Enemy);
        InitRewardChest();


    }

    /// <summary>
    /// Order matters. Unit animations are set before coroutines are stopped, and the delayed panel
    /// call is scheduled after MEC.Timing.KillCoroutines, so it is not among the coroutines
    /// stopped. Time.timeScale is set back to 1 in case the battle was won while time was scaled.
    /// </summary>
    public void ShowWinPanel()
    {
        DoingDoneMission();
        Gamemanager.Instance.TurnOffHitAttackAllMap();
        Time.timeScale = 1;
        PauseButton.interactable = false;
        PauseButton.GetComponentInChildren<Button>().interactable = false;
        MainGamePlay.RestartAnimation("HideGameplay");
        Top.RestartAnimation("HideTop");
        MEC.Timing.KillCoroutines();
        CoroutineHelper.Instance.StopAllCoroutines();
        Camera.main.GetComponent<CameraShake>().ShakeCamera();
        // Only while the tutorial is in its Begining state and has not been skipped does the
        // battle tutorial get the chance to change step.
        if (TutorialController.Instance.StateTutorial == TutorialController.TutorialState.Begining && !Gamemanager.Instance.InitialData.IsSkipTutorial)
        {
            tutorial.CheckStepChange();
        }
        // In the tutorial's first battle the win panel is not shown at all; the IntroEnemy2 dialog
        // starts instead.
        if (TutorialController.Instance.Step == TutorialController.StepProgress.Battle && !Gamemanager.Instance.InitialData.IsSkipTutorial && TutorialController.Instance.StateTutorial == TutorialController.TutorialState.Begining)
        {
            tutorial.ChangeStateIntroDialog(BattleTutorialController.DataDilogIndex.IntroEnemy2);
            tutorial.InitIntroduce();
        }
        else
        {
            MEC.Timing.CallDelayed(TimeDelayWin, delegate ()
            {
                CanvasBG.SetActive(true);
                WinPanel.gameObject.SetActive(true);
            });
        }
    }
    /// <summary>
    /// Collects the enemy units as defenses and the player units as attackers from every lane in
    /// StaticDatagame.Target. Towers on the losing side play their death animation and every other
    /// unit goes idle. Each collected transform needs an AnimationController.
    /// </summary>
    private static void DoingDoneMission(bool IsWin = true)
    {
        #region Save code

        List<Transform> defenses = new List<Transform>();
        List<Transform> attackers = new List<Transform>();

        foreach (var lane in StaticDatagame.Target)
        {
            // Each lane in StaticDatagame.Target must be a valid key or index in both position
            // maps.
            var trans = Gamemanager.Instance.EnemyDataPosition[lane];
            foreach (var UnitTransform in trans)
            {
                defenses.Add(UnitTransform);
            }

        }
        foreach (var lane in StaticDatagame.Target)
        {
            var trans = Gamemanager.Instance.PlayerDataPosition[lane];
            foreach (var UnitTransform in trans)
            {
                attackers.Add(UnitTransform);
            }
        }

        if (IsWin)
        {
            foreach (var unit in defenses)
            {
                if (unit.gameObject.tag == StaticDatagame.TowerTag)
                {
                    // In the unskipped first tutorial battle, enemy towers call PlayDeath(false)
                    // instead of the default PlayDeath().
                    if (TutorialController.Instance.Step == TutorialController.StepProgress.Battle && !Gamemanager.Instance.InitialData.IsSkipTutorial && TutorialController.Instance.StateTutorial == TutorialController.TutorialState.Begining)
                    {
                        unit.GetComponent<AnimationController>().PlayDeath(false);
                    }
                    else
                        unit.GetComponent<AnimationController>().PlayDeath();
                }
                else
                {
                    unit.GetComponent<AnimationController>().Idle();
                }
            }
            foreach (var unit in attackers)
            {
                unit.GetComponent<AnimationController>().Idle();
            }
        }
        else
        {
            foreach (var unit in defenses)
            {
                unit.GetComponent<AnimationController>().Idle();
            }
            foreach (var unit in attackers)
            {
                if (unit.gameObject.tag == StaticDatagame.TowerTag)
                {
                    unit.GetComponent<AnimationController>().PlayDeath();
                }
                else
                {
                    unit.GetComponent<AnimationController>().Idle();
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Same end-of-battle sequence as ShowWinPanel, but the player's towers die. It leaves
    /// Time.timeScale as it is and has no tutorial branch, so the defeat panel always appears after
    /// TimeDelayDefeat.
    /// </summary>
    public void ShowDefeatPanel()
    {
        DoingDoneMission(false);
        Gamemanager.Instance.TurnOffHitAttackAllMap();
        PauseButton.interactable = false;
        PauseButton.GetComponentInChildren<Button>().interactable = false;
        MainGamePlay.RestartAnimation("HideGameplay");
        Top.RestartAnimation("HideTop");
        CoroutineHelper.Instance.StopAllCoroutines();
        MEC.Timing.KillCoroutines();
        Camera.main.GetComponent<CameraShake>().ShakeCamera();
        MEC.Timing.CallDelayed(TimeDelayDefeat, delegate ()
        {
            CanvasBG.SetActive(true);
            DefeatPanel.gameObject.SetActive(true);
        });

    }
    /// <summary>
    /// A time scale of 0 halts everything driven by scaled time. IsPause is the shared flag that
    /// other code can check.
    /// </summary>
    public void ShowPausePanel()
    {
        CanvasBG.SetActive(true);
        Time.timeScale = 0;
        StaticDatagame.IsPause = true;
        PausePanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Undoes every change ShowPausePanel made, in the same order.
    /// </summary>
    public void HidePausePanel()
    {
        CanvasBG.SetActive(false);
        Time.timeScale = 1;
        StaticDatagame.IsPause = false;
        PausePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// WinPanel must carry a RewardChest component. The card, coin and experience rewards and the
    /// chest data are all looked up by the current level.
    /// </summary>
    public void InitRewardChest()
    {
        RewardChest rewardChest = WinPanel.GetComponent<RewardChest>();
        Gamemanager.Instance.LoadCardRewardData(Gamemanager.Instance.UserData.CurrentLevel, rewardChest.KindOfChests,rewardChest.KindOfChest5Level,rewardChest.KindOfChest10Level);

        Gamemanager.Instance.LoadCoinAndExpRewardData(Gamemanager.Instance.UserData.CurrentLevel);
        rewardChest.DataChest = Gamemanager.Instance.InitialData.GetDataChestReward(Gamemanager.Instance.UserData.CurrentLevel);
    }

    /// <summary>
    /// type picks what is stored under CallbackBackMenu: 1 and 2 are stored as they are, and any
    /// other value stores 0. Type 1 also unlocks island flags.
    /// </summary>
    public void BackMenu(int type = 0)
    {
        GuiLevelController.Instance.WinPanel.gameObject.SetActive(false);

        // In Gameplay, new-card display is turned off only after a win; after a defeat the map is
        // just frozen.
        if (SceneManager.GetActiveScene().name == "Gameplay" && !Gamemanager.Instance.IsDefeat)
        {
            turnOffNewCard.TurnOff();
            Gamemanager.Instance.FrozenAllMap();
        }

        else if (SceneManager.GetActiveScene().name == "Gameplay" && Gamemanager.Instance.IsDefeat)
        {
            Gamemanager.Instance.FrozenAllMap();
        }
        if (SceneManager.GetActiveScene().name == "GameplayTutorial")
        {
            turnOffNewCard.TurnOff();
            Gamemanager.Instance.FrozenAllMap();
            // Leaving a tutorial battle moves the tutorial on: Battle to Map1, Battle2 to Map2,
            // Battle3 to Card. The new step is saved as a string under Tutorials + "Step". Any
            // other step is left unchanged.
            switch (TutorialController.Instance.Step)
            {
                case TutorialController.StepProgress.Battle:
                    {
                        TutorialController.Instance.Step = TutorialController.StepProgress.Map1;
                        PlayerPrefs.SetString(StaticDatagame.Tutorials + "Step", "Map1");
                        break;
                    }
                case TutorialController.StepProgress.Map1:
                    {
                        break;
                    }
                case TutorialController.StepProgress.Battle2:
                    {
                        TutorialController.Instance.Step = TutorialController.StepProgress.Map2;
                        PlayerPrefs.SetString(StaticDatagame.Tutorials + "Step", "Map2");
                        break;
                    }
                case TutorialController.StepProgress.Map2:
                    {
                        break;
                    }
                case TutorialController.StepProgress.Battle3:
                    {
                        TutorialController.Instance.Step = TutorialController.StepProgress.Card;
                        PlayerPrefs.SetString(StaticDatagame.Tutorials + "Step", "Card");
                        break;
                    }
                case TutorialController.StepProgress.Card:
                    {
                        break;
                    }
                case TutorialController.StepProgress.Shop:
                    {
                        break;
                    }

            }
        }

        // Game state is cleared before the menu's map indexes are worked out from user data.
        Gamemanager.Instance.Clear();

        // Integer division: level 25 gives map index 2, and level 9 gives 0.
        StaticDatagame.CurrentMapIndex = Gamemanager.Instance.UserData.CurrentLevel / 10;
        StaticDatagame.MaxMapIndex = Gamemanager.Instance.UserData.MaxLevelMap / 10;
        // Restores normal time and clears the pause flag, so leaving from the pause panel does not
        // carry a frozen time scale into the menu.
        Time.timeScale = 1;
        StaticDatagame.IsPause = false;
        switch (type)
        {
            case 1:
                {
                    PlayerPrefs.SetInt(StaticDatagame.CallbackBackMenu, 1);
                    // With 20 levels per region, a saved MaxLevelMap of 21 marks island 2 and 41
                    // marks island 3. HasKey makes sure each flag is written only once.
                    if (PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap) == StaticDatagame.CountLevelForOneRegion + 1)
                    {
                        if (!PlayerPrefs.HasKey(StaticDatagame.StateIsland2))
                        {
                            PlayerPrefs.SetInt(StaticDatagame.StateIsland2, 1);
                        }
                    }
                    else if (PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap) == StaticDatagame.CountLevelForOneRegion * 2 + 1)
                    {
                        if (!PlayerPrefs.HasKey(StaticDatagame.StateIsland3))
                        {
                            PlayerPrefs.SetInt(StaticDatagame.StateIsland3, 1);
                        }
                    }
                    break;
                }
            case 2:
                {
                    PlayerPrefs.SetInt(StaticDatagame.CallbackBackMenu, 2);
                    break;
                }
            default:
                {
                    PlayerPrefs.SetInt(StaticDatagame.CallbackBackMenu, 0);
                    break;
                }
        }
        // The scene change goes through Gamemanager.CheckTutorial with this scene's loader rather
        // than through a direct load.
        Gamemanager.Instance.CheckTutorial("Gameplay", "Menu", Loader);

    }

    /// <summary>
    /// Same exit steps as BackMenu, but it writes no CallbackBackMenu value and unlocks no island;
    /// it loads "Menu" directly through LoaderSceneByNameEvent.
    /// </summary>
    public void BackMenu2(int Index)
    {
        GuiLevelController.Instance.WinPanel.gameObject.SetActive(false);

        if (SceneManager.GetActiveScene().name == "Gameplay" && !Gamemanager.Instance.IsDefeat)
        {
            turnOffNewCard.TurnOff();
            Gamemanager.Instance.FrozenAllMap();
        }

        else if (SceneManager.GetActiveScene().name == "Gameplay" && Gamemanager.Instance.IsDefeat)
        {
            Gamemanager.Instance.FrozenAllMap();
        }
        if (SceneManager.GetActiveScene().name == "GameplayTutorial")
        {
            turnOffNewCard.TurnOff();
            Gamemanager.Instance.FrozenAllMap();
            switch (TutorialController.Instance.Step)
            {
                case TutorialController.StepProgress.Battle:
                    {
                        TutorialController.Instance.Step = TutorialController.StepProgress.Map1;
                        PlayerPrefs.SetString(StaticDatagame.Tutorials + "Step", "Map1");
                        break;
                    }
                case TutorialController.StepProgress.Map1:
                    {
                        break;
                    }
                case TutorialController.StepProgress.Battle2:
                    {
                        TutorialController.Instance.Step = TutorialController.StepProgress.Map2;
                        PlayerPrefs.SetString(StaticDatagame.Tutorials + "Step", "Map2");
                        break;
                    }
                case TutorialController.StepProgress.Map2:
                    {
                        break;
                    }
                case TutorialController.StepProgress.Battle3:
                    {
                        TutorialController.Instance.Step = TutorialController.StepProgress.Card;
                        PlayerPrefs.SetString(StaticDatagame.Tutorials + "Step", "Card");
                        break;
                    }
                case TutorialController.StepProgress.Card:
                    {
                        break;
                    }
                case TutorialController.StepProgress.Shop:
                    {
                        break;
                    }

            }
        }

        Gamemanager.Instance.Clear();

        StaticDatagame.CurrentMapIndex = Gamemanager.Instance.UserData.CurrentLevel / 10;
        StaticDatagame.MaxMapIndex = Gamemanager.Instance.UserData.MaxLevelMap / 10;
        Time.timeScale = 1;
        StaticDatagame.IsPause = false;
        Gamemanager.Instance.LoaderSceneByNameEvent("Menu", Loader, true);
    }

    /// <summary>
    /// Shows the health gained from the previous tower level to the current one. For example, level
    /// 3 with healths 500 and 450 gives 50. LevelUserInfomation must be at least 1 and a valid
    /// index into DataTowers.
    /// </summary>
    public void UpgradeRequitment()
    {

        ViewLevelUpController.SetUpView(Gamemanager.Instance.DataTowers[Gamemanager.Instance.UserData.LevelUserInfomation].Health - Gamemanager.Instance.DataTowers[Gamemanager.Instance.UserData.LevelUserInfomation - 1].Health, 10);
        ViewLevelUpController.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows a one-button popup. All three callbacks restart the "popup1anim" tween, which sits on
    /// the first child of the popup's first child.
    /// </summary>
    public void ShowMessage(string title, string message)
    {
        PopupController.instance.ShowMessage(
            title,
            message,
            PopupImagniationController.TypePopup.OneButtonOkWithDescription,
        delegate ()
        {
            PopupController.instance.PopupImagniation.transform.GetChild(0).transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("popup1anim");
        },
        delegate ()
        {
            PopupController.instance.PopupImagniation.transform.GetChild(0).transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("popup1anim");
        },
        delegate ()
        {
            PopupController.instance.PopupImagniation.transform.GetChild(0).transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("popup1anim");
        },

        btn1Str: "BtnCommonYes", btn2Str: "BtnCommonNo"
        );
    }

    /// <summary>
    /// hiển thị vùng spell theo chiều rộng hiển thị. 
    /// width = 1 chiều rộng tương ứng 1 ô
    /// positionX ~ vị trí rect transform trong vùng spell tương ứng với card type
    /// </summary>
    public void SettingPositionGuideinSpellArea(float width, float positionX)
    {
        // A null SpellArea is skipped here, but ShowGuideSpellArea and HideGuideSpellArea need it
        // assigned.
        if (SpellArea != null)
        {
            ShowGuideSpellArea();
            // The guide is SpellArea's first child. Only its width in sizeDelta and its local x
            // change; its height and other coordinates are kept.
            var rt = SpellArea.GetChild(0).GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
            rt.localPosition = new Vector3(positionX, rt.localPosition.y, rt.localPosition.z);
        }
    }

    public void ShowGuideSpellArea()
    {
        // Calls SetActive only when the guide is inactive, so repeated calls while it is already
        // shown do nothing.
        if (!SpellArea.GetChild(0).gameObject.activeSelf)
        {
            SpellArea.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void HideGuideSpellArea()
    {
        SpellArea.GetChild(0).gameObject.SetActive(false);
    }

    #endregion
}
