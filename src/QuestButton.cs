/*
 * Opens the Setting panel under menu index 4 immediately when clicked. The button and animator are
 * fetched in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class QuestButton : MonoBehaviour
{
    private Button btn;
    private Animator _animator;

    private void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);
        _animator = GetComponent<Animator>();
    }

    private void TaskOnClick()
    {
        if (StaticDatagame.IsFinishTouch == false)
        {
            return;
        }

        // SettingButton also uses index 4, so after either one runs, both ignore clicks until
        // another button changes the index.
        if (Singleton<GuiMenuController>.Instance.CurrentIndex == 4) return;
        // Leaving index 1 re-shows the user info object.
        if (Singleton<GuiMenuController>.Instance.CurrentIndex == 1)
            Singleton<GuiMenuController>.Instance.InfomationUserController.gameObject.SetActive(true);
        Singleton<GuiMenuController>.Instance.DisableCanvas(Singleton<GuiMenuController>.Instance.CurrentIndex);
        Singleton<GuiMenuController>.Instance.Setting.gameObject.SetActive(true);
        Singleton<GuiMenuController>.Instance.CurrentIndex = 4;
    }
}
