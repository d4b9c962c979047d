/*
 * Switches the main menu to index 6 using the sequence shared by the menu buttons. Init wires the
 * click, and TaskOnClick hides the current canvas and the world map and replays the shared tweens.
 * It then waits timeDelayShow seconds before hiding the main background and activating the Arena
 * object.
 */
using DG.Tweening;
using MEC;
using UnityEngine;
using UnityEngine.UI;

public class DailyModeButton : MonoBehaviour
{
    public TextController TextDailyMode;
    public float timeDelayShow;
    public Button btn;
    public DOTweenAnimation DotAnim;



    private void Start()
    {
        Init();
    }

    public void Init()
    {
        // Clearing runtime listeners first keeps one TaskOnClick registration even if Init is
        // called again.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(TaskOnClick);
    }

    /// <summary>
    /// Ignored while StaticDatagame.IsFinishTouch is false, or when index 6 is already current.
    /// </summary>
    public void TaskOnClick()
    {
        if (StaticDatagame.IsFinishTouch == false)
        {
            return;
        }
        if (Singleton<GuiMenuController>.Instance.CurrentIndex == 6)
            return;
        // Replays this button's own tween before the menu canvases change.
        DotAnim.DORestart(false);
        // DisableCanvas receives the index that is still current, so the panel being left is the
        // one hidden.
        Singleton<GuiMenuController>.Instance.DisableCanvas(Singleton<GuiMenuController>.Instance.CurrentIndex);
        Singleton<GuiMenuController>.Instance.WorldMapScrollview.SetActive(false);
        Singleton<GuiMenuController>.Instance.ButtonControllerArea.GetComponent<DOTweenAnimation>().DORestartById("punpunposbtncontroller");
        Singleton<GuiMenuController>.Instance.InfomationUserController.GetComponent<DOTweenAnimation>()
            .DORestartById("puninfomationdata");
        Timing.CallDelayed(timeDelayShow, () =>
        {
            Singleton<GuiMenuController>.Instance.CanvasMainBackground.SetActive(false);
            Singleton<GuiMenuController>.Instance.Arena.gameObject.SetActive(true);
        });
        // Written before the delayed swap finishes, so a click during the delay already sees index
        // 6.
        Singleton<GuiMenuController>.Instance.CurrentIndex = 6;
    }

    public void ResetScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, 1);
    }

    public void SetInteracable(bool _interacable)
    {
        btn.interactable = _interacable;
    }
}
