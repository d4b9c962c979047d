using System;
using UnityEngine;

/// <summary>
/// The first-play tutorial's progress, kept across scenes. The step is saved by name under
/// Tutorials + "Step" (as GuiLevelController writes it) and the state under Tutorial, so the
/// tutorial resumes where it was left after a restart.
/// </summary>
public class TutorialController : Singleton<TutorialController>
{
    /// <summary>
    /// Begining while the tutorial runs, SixMode during a tutorial battle that guides the player
    /// to the unit buttons, DONE once it is finished.
    /// </summary>
    public enum TutorialState
    {
        Begining,
        SixMode,
        DONE,
    }

    /// <summary>
    /// The steps in the order they are played: battles in GameplayTutorial, the others in
    /// MenuTutorial.
    /// </summary>
    public enum StepProgress
    {
        Battle,
        Map1,
        Battle2,
        Map2,
        Battle3,
        Card,
        Card2,
        Shop,
        OpenChest,
        Complete,
    }

    [HideInInspector] public StepProgress Step;
    [HideInInspector] public TutorialState StateTutorial;

    protected override void Awake()
    {
        if (!KeepAcrossScenes())
        {
            return;
        }
        Step = (StepProgress)Enum.Parse(typeof(StepProgress), PlayerPrefs.GetString(StaticDatagame.Tutorials + "Step", StepProgress.Battle.ToString()));
        StateTutorial = (TutorialState)Enum.Parse(typeof(TutorialState), PlayerPrefs.GetString(StaticDatagame.Tutorial, TutorialState.Begining.ToString()));
    }

    public void SaveStep(StepProgress step)
    {
        Step = step;
        PlayerPrefs.SetString(StaticDatagame.Tutorials + "Step", step.ToString());
    }

    public void SaveState(TutorialState state)
    {
        StateTutorial = state;
        PlayerPrefs.SetString(StaticDatagame.Tutorial, state.ToString());
    }
}
