using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Guides the tutorial steps played in MenuTutorial. The scene's FightButton is in tutorial mode
/// and wires nothing, so the battle button starts the next tutorial battle from here. Each guide,
/// once tapped, saves the next step and opens MenuTutorial again on it.
/// </summary>
public class MenuTutorialController : MonoBehaviour
{
    public GameObject ArrowGuideSelectMap2;
    public Button GuideUpgrade;
    public Button GuideSwipeCard;
    public bl_SceneLoader Loader;

    private void Start()
    {
        // A guided battle's SixMode ends with the battle.
        TutorialController.Instance.StateTutorial = TutorialController.TutorialState.Begining;
        Singleton<GuiMenuController>.Instance.PreparationPlaySceneController.BattleButton.GetComponent<Button>().onClick.AddListener(StartBattle);
        GuideUpgrade.onClick.AddListener(() => NextStep(TutorialController.StepProgress.Card2));
        GuideSwipeCard.onClick.AddListener(() => NextStep(TutorialController.StepProgress.Shop));
    }

    public void DisplayUpgrade()
    {
        GuideUpgrade.gameObject.SetActive(true);
    }

    public void DisplaySwipeCard()
    {
        GuideSwipeCard.gameObject.SetActive(true);
    }

    /// <summary>
    /// A level picked on Map1 or Map2 is the second or third tutorial battle; other steps keep
    /// their step into the battle.
    /// </summary>
    private void StartBattle()
    {
        switch (TutorialController.Instance.Step)
        {
            case TutorialController.StepProgress.Map1:
                TutorialController.Instance.SaveStep(TutorialController.StepProgress.Battle2);
                break;
            case TutorialController.StepProgress.Map2:
                TutorialController.Instance.SaveStep(TutorialController.StepProgress.Battle3);
                break;
        }
        Loader.LoadLevel("GameplayTutorial");
    }

    private void NextStep(TutorialController.StepProgress step)
    {
        TutorialController.Instance.SaveStep(step);
        Loader.LoadLevel("MenuTutorial");
    }
}
