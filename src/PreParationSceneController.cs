using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen before a battle: the player's battle decks against the level's enemy cards, the
/// battle button, and XButton back to the region map. The top bar stays hidden while it is open.
/// </summary>
public class PreParationSceneController : MonoBehaviour
{
    public Button XButton;
    public FightButton BattleButton;
    /// <summary>
    /// Index 0 holds the player's battle decks, index 1 the level's enemies.
    /// </summary>
    public BattleDeckController[] _battleDeckControllerArray;
    public DOTweenAnimation TopPrebattle;
    public DOTweenAnimation MidPrebattle;

    private void Start()
    {
        XButton.onClick.AddListener(TaskOnClickX);
    }

    /// <summary>
    /// Fills the decks from the user's battle decks and the loaded level's game plan.
    /// </summary>
    public void Setup()
    {
        BattleButton.gameObject.SetActive(true);
        _battleDeckControllerArray[0].SetUpCard();
        _battleDeckControllerArray[1].SetUpEnemyFormGamePlan(Singleton<Gamemanager>.Instance.Gameplan);
    }

    public void PayBackTopPrebattle()
    {
        TopPrebattle.DORestart();
    }

    public void PayBackMidPrebattle()
    {
        MidPrebattle.DORestart();
    }

    private void TaskOnClickX()
    {
        gameObject.SetActive(false);
        BattleButton.gameObject.SetActive(false);
        Singleton<GuiMenuController>.Instance.RegionControllers.gameObject.SetActive(true);
        Singleton<GuiMenuController>.Instance.InfomationUserController.AddNormalBackFormSelectMap();
        Singleton<GuiMenuController>.Instance.PayBackInfomationTopBar(0f);
    }
}
