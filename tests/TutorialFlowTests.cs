using UnityEngine;
using Xunit;

public class TutorialFlowTests : GameTest
{
    private static TutorialController.StepProgress Step
    {
        get { return TutorialController.Instance.Step; }
    }

    private static string GiveUp()
    {
        return Play("click Canvas/Top/PauseButton", "click Canvas/PausePanel/HomeButton", "wait 1");
    }

    private static string Fight(string level = "click Canvas/RegionMap/Content/Region1/Levels/Level1")
    {
        return Play(level, "wait 0.5", "click Canvas/Preparation/Bottom/Fight", "wait 1");
    }

    [Fact]
    public void ANewPlayerIsLedThroughTheStepsInTheirOrder()
    {
        StartGame();
        Assert.Equal("GameplayTutorial", Scene);
        var intro = Object.FindObjectOfType<IntroBattleController>();
        Assert.True(intro.Background.activeSelf);
        Assert.False(intro.Root.activeSelf);
        Assert.Contains("IntroduceCard/Name: TxtIntroEnemy1Name", Play("show Canvas/IntroduceCard"));
        Assert.Equal(0f, Time.timeScale);
        Play("click Canvas/IntroduceCard/Close");
        Assert.Equal(1f, Time.timeScale);

        Assert.Contains("-- scene MenuTutorial", GiveUp());
        Assert.Equal(TutorialController.StepProgress.Map1, Step);
        Assert.Contains("-- scene GameplayTutorial", Play("click Canvas/WorldMap/Content/Island1", "wait 0.5") + Fight());
        Assert.Equal(TutorialController.StepProgress.Battle2, Step);
        Assert.Equal(TutorialController.TutorialState.SixMode, TutorialController.Instance.StateTutorial);
        Assert.All(GuiLevelController.Instance.tutorial.ListArrowGuide, arrow => Assert.True(arrow.activeSelf));
        intro = Object.FindObjectOfType<IntroBattleController>();
        Assert.False(intro.Background.activeSelf);
        Assert.True(intro.Root.activeSelf);

        Assert.Contains("-- scene MenuTutorial", GiveUp());
        Assert.Equal(TutorialController.StepProgress.Map2, Step);
        Assert.Equal(TutorialController.TutorialState.Begining, TutorialController.Instance.StateTutorial);
        Assert.True(Object.FindObjectOfType<MenuTutorialController>().ArrowGuideSelectMap2.activeSelf);
        Assert.Contains("-- scene GameplayTutorial", Fight());
        Assert.Equal(TutorialController.StepProgress.Battle3, Step);

        Assert.Contains("-- scene MenuTutorial", GiveUp());
        Assert.Equal(TutorialController.StepProgress.Card, Step);
        Play("click Canvas/WorldMap/Content/Island1", "wait 0.5");
        Assert.False(GuiMenuController.Instance.RegionControllers.gameObject.activeSelf);
        Assert.Contains("GuideUpgrade/Label", Play("click Canvas/BottomBar/Cards", "wait 0.5", "show MenuTutorialController"));
        Play("click MenuTutorialController/GuideUpgrade", "wait 1");
        Assert.Equal(TutorialController.StepProgress.Card2, Step);
        Assert.Contains("GuideSwipeCard/Label", Play("click Canvas/BottomBar/Cards", "wait 0.5", "show MenuTutorialController"));
        Play("click MenuTutorialController/GuideSwipeCard", "wait 1");
        Assert.Equal(TutorialController.StepProgress.Shop, Step);

        Assert.Contains("-- scene GameplayTutorial", Fight());
        Assert.Equal(TutorialController.StepProgress.Shop, Step);
        Assert.Contains("-- scene MenuTutorial", GiveUp());
        Assert.Equal(TutorialController.StepProgress.Shop, Step);
    }

    [Fact]
    public void ASkippedTutorialOpensTheMenu()
    {
        StartGame().InitialData.IsSkipTutorial = true;

        Play("click Canvas/IntroduceCard/Close");
        GiveUp();
        Assert.Equal("Menu", Scene);
    }
}
