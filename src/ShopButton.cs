/*
 * Opens the shop under menu index 0 and can snap it to a chosen view. A click passes the touch
 * gate and index check, then hides the current canvas and world map and replays the shared tweens.
 * After timeDelayShow seconds it hides the main background, activates Shop, and snaps to indexView
 * when isInfoOpenView is true.
 */
using DG.Tweening;
using MEC;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour
{
    public TextMeshProUGUI AmountNotification;
    public TextController TextShop;
    public float timeDelayShow;
    public Button btn;
    public DOTweenAnimation DotAnim;



    private void Start()
    {
        Init();
    }

    public void Init()
    {
        btn.onClick.RemoveAllListeners();
        // TaskOnClick takes parameters, so it is wrapped in a parameterless lambda; button clicks
        // always use the defaults and open the shop without snapping.
        btn.onClick.AddListener(() => { TaskOnClick(); });
    }

    /// <summary>
    /// Other callers can pass true and a view index; for example, TaskOnClick(true, 2) opens the
    /// shop and snaps to view 2 after the delay.
    /// </summary>
    public void TaskOnClick(bool isInfoOpenView = false, int indexView = 0)
    {
        if (StaticDatagame.IsFinishTouch == false)
        {
            return;
        }
        if (Singleton<GuiMenuController>.Instance.CurrentIndex == 0) return;
        DotAnim.DORestart(false);
        Singleton<GuiMenuController>.Instance.DisableCanvas(Singleton<GuiMenuController>.Instance.CurrentIndex);
        Singleton<GuiMenuController>.Instance.WorldMapScrollview.SetActive(false);
        Singleton<GuiMenuController>.Instance.ButtonControllerArea.GetComponent<DOTweenAnimation>().DORestartById("punpunposbtncontroller");
        Singleton<GuiMenuController>.Instance.InfomationUserController.GetComponent<DOTweenAnimation>()
            .DORestartById("puninfomationdata");
        Timing.CallDelayed(timeDelayShow, () =>
        {
            Singleton<GuiMenuController>.Instance.CanvasMainBackground.SetActive(false);
            Singleton<GuiMenuController>.Instance.Shop.gameObject.SetActive(true);
            if (isInfoOpenView)
            {
                // Snapping happens inside the callback, after Shop is activated.
                Singleton<GuiMenuController>.Instance.Shop.SnapTo(indexView);
            }
        });
        // Index 0 is set before the delay, so calls during the wait return early, including calls
        // that ask for a different view.
        Singleton<GuiMenuController>.Instance.CurrentIndex = 0;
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
        DG.Tweening.DOTween.Restart(IdAnimation);
    }
}
