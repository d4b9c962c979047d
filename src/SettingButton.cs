/*
 * Opens the Setting panel under menu index 4 and sets the Facebook logout control from the login
 * state. A click passes the touch gate and index check. It then shows or hides LogoutFacebook and
 * loads FB profiles when logged in without any. After hiding the current canvas and world map and
 * replaying the shared tweens, it waits timeDelayShow seconds before swapping the main background
 * for Setting.
 */
using DG.Tweening;
using Facebook.Unity;
using FeatureFB;
using MEC;
using UnityEngine;
using UnityEngine.UI;

public class SettingButton : MonoBehaviour
{
    public TextController TextSetting;
    public SettingController settingController;
    public float timeDelayShow;
    public Button btn;
    public DOTweenAnimation DotAnim;



    private void Start()
    {
        Init();
    }

    public void Init()
    {
        // Clearing runtime listeners first keeps repeated Init calls from adding TaskOnClick
        // twice.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(TaskOnClick);
    }

    public void TaskOnClick()
    {
        if (StaticDatagame.IsFinishTouch == false)
        {
            return;
        }
        if (Singleton<GuiMenuController>.Instance.CurrentIndex == 4) return;
        // When the card screen at index 1 is being left, the user info object is turned back on.
        if (Singleton<GuiMenuController>.Instance.CurrentIndex == 1)
            Singleton<GuiMenuController>.Instance.InfomationUserController.gameObject.SetActive(true);
        DotAnim.DORestart(false);
        // The logout control is visible only while logged in to Facebook.
        if (!FB.IsLoggedIn) settingController.LogoutFacebook.SetActive(false);
        else
        {
            settingController.LogoutFacebook.SetActive(true);
            // Profiles are loaded only when none are cached yet, so reopening settings does not
            // reload them.
            if (FBManager.Instance.profiles == null)
            {
                FBManager.Instance._Load();
            }
        }

        Singleton<GuiMenuController>.Instance.DisableCanvas(Singleton<GuiMenuController>.Instance.CurrentIndex);
        Singleton<GuiMenuController>.Instance.WorldMapScrollview.SetActive(false);
        Singleton<GuiMenuController>.Instance.ButtonControllerArea.GetComponent<DOTweenAnimation>().DORestartById("punpunposbtncontroller");
        Singleton<GuiMenuController>.Instance.InfomationUserController.GetComponent<DOTweenAnimation>()
            .DORestartById("puninfomationdata");
        Timing.CallDelayed(timeDelayShow, () =>
        {
            Singleton<GuiMenuController>.Instance.CanvasMainBackground.SetActive(false);
            Singleton<GuiMenuController>.Instance.Setting.gameObject.SetActive(true);
        });
        // Set before the delayed swap, so clicks during the wait hit the index-4 check.
        Singleton<GuiMenuController>.Instance.CurrentIndex = 4;
    }

    public void ResetScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, 0);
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
