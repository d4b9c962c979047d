/*
 * Opens the card panel under menu index 1. The click passes the touch gate and the index check. It
 * then hides the current canvas and world map, replays the button-area tween, and configures the
 * user info controller: profile off, back button on, FreeGem and SaleOff hidden when present.
 * After timeDelayShow seconds it swaps the main background for Card and refreshes it with
 * UpdateCard.
 */
using DG.Tweening;
using MEC;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButton : MonoBehaviour
{
    public TextMeshProUGUI AmountNotification;
    public TextController TextCard;
    public float timeDelayShow;
    public Button Btn;
    public DOTweenAnimation DotAnim;



    private void Start()
    {
        Init();
    }

    public void Init()
    {
        // Clearing runtime listeners first keeps repeated Init calls from adding TaskOnClick
        // twice.
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(TaskOnClick);
    }

    public void TaskOnClick()
    {
        if (StaticDatagame.IsFinishTouch == false)
        {
            return;
        }
        if (Singleton<GuiMenuController>.Instance.CurrentIndex == 1) return;
        DotAnim.DORestart(false);
        Singleton<GuiMenuController>.Instance.DisableCanvas(Singleton<GuiMenuController>.Instance.CurrentIndex);
        Singleton<GuiMenuController>.Instance.WorldMapScrollview.SetActive(false);
        Singleton<GuiMenuController>.Instance.ButtonControllerArea.GetComponent<DOTweenAnimation>().DORestartById("punpunposbtncontroller");
        // Unlike the other menu buttons, this does not replay the user info tween; the controller
        // is reconfigured for the card screen instead.
        var infomationUserController = Singleton<GuiMenuController>.Instance.InfomationUserController;
        infomationUserController.DeActiveProfile();
        infomationUserController.AddNormalBackButton(true);
        // FreeGem and SaleOff may be unassigned, so each one is hidden only when it exists.
        if (infomationUserController.FreeGem != null)
            infomationUserController.FreeGem.SetActive(false);
        if (infomationUserController.SaleOff != null)
            infomationUserController.SaleOff.SetActive(false);
        Timing.CallDelayed(timeDelayShow, () =>
        {
            Singleton<GuiMenuController>.Instance.CanvasMainBackground.SetActive(false);
            Singleton<GuiMenuController>.Instance.Card.gameObject.SetActive(true);
            // UpdateCard runs after Card is activated, inside the delayed callback.
            Singleton<GuiMenuController>.Instance.Card.UpdateCard();
        });
        // Set before the delay, so repeat clicks return at the index-1 check while the panel is
        // still appearing.
        Singleton<GuiMenuController>.Instance.CurrentIndex = 1;
    }

    public void ResetScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, 1);
    }

    public void SetInteracable(bool _interacable)
    {
        Btn.interactable = _interacable;
    }

    public void RestartAnimation(string IdAnimation)
    {
        DG.Tweening.DOTween.Restart(IdAnimation);
    }
}
