using Xunit;

public class TutorialTests : GameTest
{
    [Fact]
    public void SavedTutorialProgressDecidesTheSceneTheGameOpens()
    {
        StartGame();
        Assert.Equal(TutorialController.StepProgress.Battle, TutorialController.Instance.Step);
        Assert.Equal(TutorialController.TutorialState.Begining, TutorialController.Instance.StateTutorial);
        Assert.Equal("GameplayTutorial", Scene);

        TutorialController.Instance.SaveStep(TutorialController.StepProgress.Map1);
        Restart();
        Assert.Equal(TutorialController.StepProgress.Map1, TutorialController.Instance.Step);
        Assert.Equal("MenuTutorial", Scene);

        TutorialController.Instance.SaveStep(TutorialController.StepProgress.Battle3);
        Restart();
        Assert.Equal("GameplayTutorial", Scene);

        TutorialController.Instance.SaveState(TutorialController.TutorialState.DONE);
        Restart();
        Assert.Equal(TutorialController.TutorialState.DONE, TutorialController.Instance.StateTutorial);
        Assert.Equal("Menu", Scene);
    }
}
