/*
 * Switches the main menu to the panel at index 2 when this button is clicked. Start calls Init,
 * which wires the click to TaskOnClick. TaskOnClick checks the shared touch gate and
 * GuiMenuController.CurrentIndex, hides the current canvas and the world map, and replays the
 * shared tweens. After timeDelayShow seconds it swaps the main background for the Arena object.
 */
using DG.Tweening;
using MEC;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AreaButton : MonoBehaviour
{
    public TextMeshProUGUI AmountNotification;
    public TextController TextArena;
    /// <summary>
    /// Seconds between the click and the panel swap; hiding the old canvas and replaying tweens
    /// happen at once.
    /// </summary>
    public float timeDelayShow;
    public Button btn;
    public DOTweenAnimation DotAnim;



    private void Start()
    {
        Init();
    }

    public void Init()
    {
        // Clearing runtime listeners first means calling Init again still leaves one TaskOnClick
        // registration instead of stacking duplicates.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(TaskOnClick);
    }

    public void TaskOnClick()
    {
        if (StaticDatagame.IsFinishTouch == false)
        {
            return;
        }

        if (Singleton<GuiMenuController>.Instance.CurrentIndex == 2) return;
        DotAnim.DORestart(false);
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
        // CurrentIndex is set right away, not inside the delayed callback, so a second click
        // during the delay hits the index-2 check and returns.
        Singleton<GuiMenuController>.Instance.CurrentIndex = 2;
    }

    public void ResetScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, 1);
    }

    public void SetInteracable(bool _interacable)
    {
        btn.interactable = _interacable;
    }

    public void RestartAnimation(string IdAnimation)
    {
        // Restarts every DOTween tween carrying this id, not only tweens on this button.
        DG.Tweening.DOTween.Restart(IdAnimation);
    }
}
