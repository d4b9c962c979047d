/*
 * These tests play the tutorial through the host's command prompt, starting each time on
 * GameTest's fresh engine and empty data folder. Fight opens a Region1 level and starts its
 * battle, Win drags cards until the enemy tower's health reaches zero, TakeTheChest taps through
 * the win panel's rewards, and GiveUp leaves through the pause panel. After each step the facts
 * check the active scene, the saved step and the tutorial state. Restart shows that saved
 * progress, not the previous run's objects, decides where the game reopens.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial played from a new player's start: its battles in "GameplayTutorial", the map, card
/// and shop steps in "MenuTutorial", until the menu opens.
/// </summary>
public class TutorialFlowTests : GameTest
{
    /// <summary>
    /// Read from the singleton each time, so after a Restart it reports the new controller's step.
    /// </summary>
    private static TutorialController.StepProgress Step
    {
        get { return TutorialController.Instance.Step; }
    }

    /// <summary>
    /// Only Region1's level buttons are used. The returned output carries scene-change lines such
    /// as "-- scene GameplayTutorial", which callers look for.
    /// </summary>
    private static string Fight(int level)
    {
        return Play("click Canvas/RegionMap/Content/Region1/Levels/Level" + level, "wait 0.5", "click Canvas/Preparation/Bottom/Fight", "wait 1");
    }

    /// <summary>Plays the cards in turn until the enemy tower falls.</summary>
    private static void Win()
    {
        // Looked up once by name; the loop re-reads its health after every round.
        Health tower = GameObject.Find("TowerEnemy").GetComponent<Health>();
        // i % 6 cycles through Card0 to Card5, so round 7 plays Card1; the 40-round cap turns a
        // battle that never ends into a test failure.
        for (int i = 0; tower.CurrentHealth > 0; i++)
        {
            Assert.True(i < 40, "the battle goes on");
            // Any "!" in the printed output of a drag fails the test at that card.
            Assert.DoesNotContain("!", Play("drag Canvas/MainGamePlay/Cards/Card" + i % 6 + " 300 500", "wait 2"));
        }
    }

    /// <summary>Opens the win panel's chest, takes its rewards one tap at a time and goes back to the map.</summary>
    private static string TakeTheChest()
    {
        // The NextMenu button becoming active is the sign that every reward has been taken; until
        // then each tap on Next advances the chest, up to 30 taps.
        GameObject ok = GuiLevelController.Instance.WinPanel.GetComponent<RewardChest>().BtnNextMenu.gameObject;
        for (int i = 0; !ok.activeInHierarchy; i++)
        {
            Assert.True(i < 30, "the chest stays shut");
            Play("wait 0.5", "click Canvas/WinPanel/Next");
        }
        // Returns the output so callers can assert which scene the map step loads.
        return Play("click Canvas/WinPanel/NextMenu", "wait 1");
    }

    private static string GiveUp()
    {
        // Leaves the battle without a win: the pause button first, then home.
        return Play("click Canvas/Top/PauseButton", "click Canvas/PausePanel/HomeButton", "wait 1");
    }

    [Fact]
    public void ANewPlayerIsLedThroughTheStepsToTheMenu()
    {
        StartGame();
        Assert.Equal("GameplayTutorial", Scene);
        var intro = Object.FindObjectOfType<IntroBattleController>();
        Assert.True(intro.Background.activeSelf && !intro.Root.activeSelf);
        Assert.Contains("IntroduceCard/Name: TxtIntroEnemy1Name", Play("show Canvas/IntroduceCard"));
        // The introduction card holds time at zero until it is closed.
        Assert.Equal(0f, Time.timeScale);
        Play("click Canvas/IntroduceCard/Close");
        Win();
        Assert.Contains("IntroduceCard/Name: TxtIntroEnemy2Name", Play("wait 2", "show Canvas/IntroduceCard"));
        // The first battle ends without the win panel; the second enemy's card leads straight to
        // MenuTutorial.
        Assert.False(GuiLevelController.Instance.WinPanel.gameObject.activeSelf);
        Assert.Contains("-- scene MenuTutorial", Play("click Canvas/IntroduceCard/Close", "wait 1"));
        Assert.Equal(TutorialController.StepProgress.Map1, Step);

        Assert.Contains("-- scene GameplayTutorial", Play("click Canvas/WorldMap/Content/Island1", "wait 0.5") + Fight(1));
        Assert.Equal(TutorialController.StepProgress.Battle2, Step);
        Assert.Equal(TutorialController.TutorialState.SixMode, TutorialController.Instance.StateTutorial);
        intro = Object.FindObjectOfType<IntroBattleController>();
        Assert.True(!intro.Background.activeSelf && intro.Root.activeSelf);
        BattleTutorialController guide = GuiLevelController.Instance.tutorial;
        // At this step every arrow starts shown, one per card button.
        Assert.All(guide.ListArrowGuide, arrow => Assert.True(arrow.activeSelf));
        // Spending energy hides the arrow of a button that cannot be used (Card5 reloads).
        Play("drag Canvas/MainGamePlay/Cards/Card5 300 500", "drag Canvas/MainGamePlay/Cards/Card0 300 500");
        Assert.False(guide.ListArrowGuide[5].activeSelf);
        Assert.True(guide.ListArrowGuide[0].activeSelf);
        Win();
        // The second battle's chest returns to the map tutorial and resets the state from SixMode
        // to Begining.
        Assert.Contains("-- scene MenuTutorial", TakeTheChest());
        Assert.Equal(TutorialController.StepProgress.Map2, Step);
        Assert.Equal(TutorialController.TutorialState.Begining, TutorialController.Instance.StateTutorial);
        Assert.True(Object.FindObjectOfType<MenuTutorialController>().ArrowGuideSelectMap2.activeSelf);
        // A restart (whose static region index starts anew) opens the region saved, with level 2.
        StaticDatagame.CurrentRegionIndex = 1;
        Restart();
        Assert.True(Host.Commands.Find("Canvas/RegionMap/Content/Region1").activeSelf);

        Assert.Contains("-- scene GameplayTutorial", Fight(2));
        Assert.Equal(TutorialController.StepProgress.Battle3, Step);
        Win();
        Assert.Contains("-- scene MenuTutorial", TakeTheChest());
        Assert.Equal(TutorialController.StepProgress.Card, Step);
        Play("click Canvas/WorldMap/Content/Island1", "wait 0.5");
        // At the card step the island no longer opens the region map; the bottom bar's guides take
        // over.
        Assert.False(GuiMenuController.Instance.RegionControllers.gameObject.activeSelf);
        Assert.Contains("GuideUpgrade/Label", Play("click Canvas/BottomBar/Cards", "wait 0.5", "show MenuTutorialController"));
        Play("click MenuTutorialController/GuideUpgrade", "wait 1");
        Assert.Equal(TutorialController.StepProgress.Card2, Step);
        Assert.Contains("GuideSwipeCard/Label", Play("click Canvas/BottomBar/Cards", "wait 0.5", "show MenuTutorialController"));
        Play("click MenuTutorialController/GuideSwipeCard", "wait 1");
        Assert.Equal(TutorialController.StepProgress.Shop, Step);

        // The shop step's battle moves on to the chest, whose opening sets the levels back to 1.
        Assert.Contains("-- scene GameplayTutorial", Fight(3));
        Win();
        Assert.Equal(TutorialController.StepProgress.OpenChest, Step);
        Assert.Contains("-- scene MenuTutorial", TakeTheChest());
        // Opening this chest sets the saved top level back to 1, so level 1 is fought again next.
        Assert.Equal(1, PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap));

        Assert.Contains("-- scene GameplayTutorial", Fight(1));
        Win();
        // The step reaches Complete on the win itself, before the chest is taken.
        Assert.Equal(TutorialController.StepProgress.Complete, Step);
        Assert.Equal(TutorialController.TutorialState.DONE, TutorialController.Instance.StateTutorial);
        TakeTheChest();
        Assert.Equal("Menu", Scene);
        // The finished state is saved, so a new start opens the menu directly.
        Restart();
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void AGivenUpBattleMovesTheTutorialOnButTheShopStepWaitsForAWinAndASkippedTutorialOpensTheMenu()
    {
        StartGame();
        Play("click Canvas/IntroduceCard/Close");
        // Giving up the first battle still moves the tutorial on to Map1.
        Assert.Contains("-- scene MenuTutorial", GiveUp());
        Assert.Equal(TutorialController.StepProgress.Map1, Step);

        Play("click Canvas/WorldMap/Content/Island1", "wait 0.5");
        // Saving a step directly skips the battles in between; the restart then opens that step's
        // scene.
        TutorialController.Instance.SaveStep(TutorialController.StepProgress.Shop);
        Restart();
        Assert.Equal("MenuTutorial", Scene);
        Assert.Contains("-- scene GameplayTutorial", Fight(1));
        Assert.Contains("-- scene MenuTutorial", GiveUp());
        // Unlike the earlier steps, the shop step stays in place after a give-up and waits for a
        // win.
        Assert.Equal(TutorialController.StepProgress.Shop, Step);

        // The saved step decides the scene the game opens (the shop step's map above, a battle step its battle); a skipped tutorial opens the menu.
        TutorialController.Instance.SaveStep(TutorialController.StepProgress.Battle3);
        Restart();
        Assert.Equal("GameplayTutorial", Scene);
        // With the skip flag set, leaving a tutorial battle goes to the menu instead of
        // MenuTutorial.
        Gamemanager.Instance.InitialData.IsSkipTutorial = true;
        GiveUp();
        Assert.Equal("Menu", Scene);
    }
}
