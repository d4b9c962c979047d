using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the tutorial battles in GameplayTutorial. The first battle opens on a card introduction
/// and, once won, shows a second one in place of the win panel. The second and third battles
/// (TutorialState.SixMode) put an arrow over the unit buttons the player can use. Later battles
/// move the tutorial on when won: Shop to OpenChest, whose chest restarts the levels, then
/// OpenChest to Complete, which ends the tutorial.
/// </summary>
public class BattleTutorialController : MonoBehaviour
{
    public enum DataDilogIndex
    {
        IntroEnemy1,
        IntroEnemy2,
    }

    [System.Serializable]
    public class DataDilog
    {
        public Sprite ImageCard;
        public Sprite ImageBg;
        public string KeyTermName;
        public string KeyTermDescription;
    }

    public EnemySixModeButtonController SixModeController;
    /// <summary>
    /// One arrow per unit button of SixModeController, in the same order.
    /// </summary>
    public List<GameObject> ListArrowGuide;
    public IntroduceCardController IntroduceCard;
    /// <summary>
    /// One dialog per DataDilogIndex, in its order.
    /// </summary>
    public List<DataDilog> ListDataDilogs;
    public Button CloseIntroduceButton;

    private DataDilogIndex _dialogIndex;

    private void Start()
    {
        CloseIntroduceButton.onClick.AddListener(CloseIntroduce);
        switch (TutorialController.Instance.Step)
        {
            case TutorialController.StepProgress.Battle:
                ChangeStateIntroDialog(DataDilogIndex.IntroEnemy1);
                InitIntroduce();
                break;
            case TutorialController.StepProgress.Battle2:
            case TutorialController.StepProgress.Battle3:
                // EnergybarController hides the arrows of the buttons that cannot be used.
                TutorialController.Instance.StateTutorial = TutorialController.TutorialState.SixMode;
                foreach (var arrow in ListArrowGuide)
                {
                    arrow.SetActive(true);
                }
                break;
        }
    }

    public void ChangeStateIntroDialog(DataDilogIndex index)
    {
        _dialogIndex = index;
    }

    /// <summary>
    /// Shows the current dialog's card; the battle waits while it is open.
    /// </summary>
    public void InitIntroduce()
    {
        DataDilog dialog = ListDataDilogs[(int)_dialogIndex];
        IntroduceCard.SetUp(dialog.ImageCard, dialog.KeyTermName, dialog.KeyTermDescription, dialog.ImageBg);
        IntroduceCard.gameObject.SetActive(true);
        Time.timeScale = 0;
    }

    private void CloseIntroduce()
    {
        IntroduceCard.gameObject.SetActive(false);
        Time.timeScale = 1;
        if (_dialogIndex == DataDilogIndex.IntroEnemy2)
        {
            GuiLevelController.Instance.BackMenu(UIType.Menu);
        }
    }

    /// <summary>
    /// Runs when a tutorial battle is won, before its chest opens. The battle steps that
    /// GuiLevelController.BackMenu leaves as they are move on here.
    /// </summary>
    public void CheckStepChange()
    {
        switch (TutorialController.Instance.Step)
        {
            case TutorialController.StepProgress.Shop:
                TutorialController.Instance.SaveStep(TutorialController.StepProgress.OpenChest);
                break;
            case TutorialController.StepProgress.OpenChest:
                TutorialController.Instance.SaveStep(TutorialController.StepProgress.Complete);
                TutorialController.Instance.SaveState(TutorialController.TutorialState.DONE);
                break;
        }
    }
}
