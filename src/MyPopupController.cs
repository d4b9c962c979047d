using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The scene's message popup, reached from GuiMenuController or GuiLevelController. It shows
/// messages on PopupImagniation.
/// </summary>
public class MyPopupController : MonoBehaviour
{
    public PopupImagniationController PopupImagniation;

    public MyPopupController instance
    {
        get { return this; }
    }

    /// <summary>
    /// title, message, btn1Str and btn2Str are localization terms; each action runs from its
    /// button (yes or OK, no, close), which then hides the popup.
    /// </summary>
    public void ShowMessage(string title, string message, PopupImagniationController.TypePopup type, UnityAction yesAction,
        UnityAction noAction, UnityAction closeAction, string btn1Str = "", string btn2Str = "", bool reserved = false,
        bool isLocalized = false)
    {
        PopupImagniation.ShowMessage(title, message, type, yesAction, noAction, closeAction, btn1Str, btn2Str, reserved, isLocalized);
    }
}
