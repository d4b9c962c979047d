using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's message popup (the shop's errorWindow, MyPopupController's PopupImagniation).
/// TypePopup1 is the panel with one OK button, TypePopup2 the panel with Yes and No. ShowMessage
/// opens the popup on the panel of the type asked for, writes the title and message terms on it,
/// and wires its buttons: each one runs the action given, then hides the popup.
/// </summary>
public class PopupImagniationController : MonoBehaviour
{
    public enum TypePopup
    {
        OneButtonOkWithDescription,
        YesNoButtonWithDescription
    }

    /// <summary>One panel of the popup. NoButton and NoText are only on the Yes/No panel.</summary>
    public class Panel : MonoBehaviour
    {
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Description;
        public Button YesButton;
        public TextMeshProUGUI YesText;
        public Button NoButton;
        public TextMeshProUGUI NoText;
    }

    public Panel TypePopup1;
    public Panel TypePopup2;
    public Button CloseButton;

    /// <summary>
    /// A message whose buttons only close the popup.
    /// </summary>
    public void ShowMessage(string title, string message, TypePopup type, bool reserved = false, bool isLocalized = false)
    {
        ShowMessage(title, message, type, null, null, null, string.Empty, string.Empty, reserved, isLocalized);
    }

    /// <summary>
    /// title and message are localization terms; the text shown is the term itself, which is what
    /// I2 shows with no translation loaded, so isLocalized changes nothing here. btn1Str and
    /// btn2Str are the terms of the Yes (or OK) and No labels; an empty one keeps the label as it
    /// is. reserved is false in every call and nothing reads it. A null action only closes.
    /// </summary>
    public void ShowMessage(string title, string message, TypePopup type, UnityAction yesAction, UnityAction noAction,
        UnityAction closeAction, string btn1Str = "", string btn2Str = "", bool reserved = false, bool isLocalized = false)
    {
        Panel panel = type == TypePopup.OneButtonOkWithDescription ? TypePopup1 : TypePopup2;
        TypePopup1.gameObject.SetActive(panel == TypePopup1);
        TypePopup2.gameObject.SetActive(panel == TypePopup2);
        panel.Title.text = title;
        panel.Description.text = message;
        SetLabel(panel.YesText, btn1Str);
        SetLabel(panel.NoText, btn2Str);
        Wire(panel.YesButton, yesAction);
        Wire(panel.NoButton, noAction);
        Wire(CloseButton, closeAction);
        gameObject.SetActive(true);
    }

    private void SetLabel(TextMeshProUGUI label, string term)
    {
        if (label != null && !string.IsNullOrEmpty(term))
        {
            label.text = term;
        }
    }

    /// <summary>
    /// The button's earlier listeners are cleared, so a click runs only this message's action.
    /// </summary>
    private void Wire(Button button, UnityAction action)
    {
        if (button == null)
        {
            return;
        }
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            if (action != null)
            {
                action();
            }
            gameObject.SetActive(false);
        });
    }
}
