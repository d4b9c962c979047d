/*
 * Opens the daily bonus canvas, recording menu index 7. The click is ignored while the touch gate
 * is closed or index 7 is already current. Otherwise it hides the current canvas and world map,
 * replays the shared tweens, and after timeDelayShow seconds swaps the main background for
 * CanvasDailyBonus.
 */
using DG.Tweening;
using MEC;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusButton : MonoBehaviour
{
    public TextController TextDailyBonus;
    public float timeDelayShow;
    public Button btn;
    public DOTweenAnimation DotAnim;



    private void Start()
    {
        Init();
    }

    public void Init()
    {
        // RemoveAllListeners clears only runtime listeners, so Init can run again without doubling
        // the click handler.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(TaskOnClick);
    }

    public void TaskOnClick()
    {
        if (StaticDatagame.IsFinishTouch == false)
        {
            return;
        }
        if (Singleton<GuiMenuController>.Instance.CurrentIndex == 7)
            return;
        DotAnim.DORestart(false);
        Singleton<GuiMenuController>.Instance.DisableCanvas(Singleton<GuiMenuController>.Instance.CurrentIndex);
        Singleton<GuiMenuController>.Instance.WorldMapScrollview.SetActive(false);
        Singleton<GuiMenuController>.Instance.ButtonControllerArea.GetComponent<DOTweenAnimation>().DORestartById("punpunposbtncontroller");
        Singleton<GuiMenuController>.Instance.InfomationUserController.GetComponent<DOTweenAnimation>()
            .DORestartById("puninfomationdata");
        // The delayed callback runs timeDelayShow seconds later; with 0.3, the bonus canvas
        // appears 0.3 seconds after the tweens start.
        Timing.CallDelayed(timeDelayShow, () =>
        {
            Singleton<GuiMenuController>.Instance.CanvasMainBackground.SetActive(false);
            Singleton<GuiMenuController>.Instance.CanvasDailyBonus.SetActive(true);
        });
        // Set synchronously so that a repeat click before the callback fires returns at the
        // index-7 check.
        Singleton<GuiMenuController>.Instance.CurrentIndex = 7;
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
