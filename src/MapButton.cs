/*
 * Switches the main menu to index 3 at once, with no delay. Init takes the Button and
 * DOTweenAnimation from this object. A click shows the user info object, hides the current canvas,
 * and activates the region controllers.
 */
using DG.Tweening;
using MEC;
using UnityEngine;
using UnityEngine.UI;

public class MapButton : MonoBehaviour
{
    public TextController TextMap;
    public float timeDelayShow;
    private Button btn;
    private DOTweenAnimation DotAnim;



    private void Start()
    {
        Init();
    }

    public void Init()
    {
        // Both components come from this object rather than the inspector, so it must carry a
        // Button and a DOTweenAnimation.
        btn = GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);
        DotAnim = GetComponent<DOTweenAnimation>();
    }

    public void TaskOnClick()
    {
        if (StaticDatagame.IsFinishTouch == false)
        {
            return;
        }
        if (Singleton<GuiMenuController>.Instance.CurrentIndex == 3) return;
        DotAnim.DORestart(false);
        // Shown before DisableCanvas runs, since other screens can leave the user info object
        // hidden.
        Singleton<GuiMenuController>.Instance.InfomationUserController.gameObject.SetActive(true);
        Singleton<GuiMenuController>.Instance.DisableCanvas(Singleton<GuiMenuController>.Instance.CurrentIndex);
        Singleton<GuiMenuController>.Instance.RegionControllers.gameObject.SetActive(true);
        // Set last; a repeat click returns at the index-3 check.
        Singleton<GuiMenuController>.Instance.CurrentIndex = 3;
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
