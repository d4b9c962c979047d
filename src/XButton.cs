/*
 * Closes the card detail view opened by ViewButton or ViewCardLock and restores the screen for the
 * current menu index. Start records _transform's local position so that ResetPosition can move it
 * back at the end of every close.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class XButton : MonoBehaviour
{
    private Button btn;
    public RectTransform _transform;

    private Vector3 DefaultPosition;

    // Start is called before the first frame update
    void Start()
    {
        DefaultPosition = _transform.localPosition;
    }

    public void TaskOnClick()
    {
        // Re-enables the profile button that the view openers disabled.
        GuiMenuController.Instance.ViewCardController.gameObject.SetActive(false);
        if (GuiMenuController.Instance.ViewUserController.GetComponent<Button>())
            GuiMenuController.Instance.ViewUserController.GetComponent<Button>().interactable = true;
        switch (GuiMenuController.Instance.CurrentIndex)
        {
            case 1:
                GuiMenuController.Instance.InteracableAll(true);
                GuiMenuController.Instance.Card.UpdateCard();
                // The button area and coin/gem buttons return only once the tutorial is DONE or
                // skipped. Otherwise interaction is switched back off right after the
                // InteracableAll(true) above.
                if (TutorialController.Instance.StateTutorial == TutorialController.TutorialState.DONE
                    || Gamemanager.Instance.InitialData.IsSkipTutorial)
                {
                   
                    GuiMenuController.Instance.ButtonControllerArea.gameObject.SetActive(true);
                    GuiMenuController.Instance.InfomationUserController.ActiveButtonCoinGem();
                }
                else
                {
                    GuiMenuController.Instance.ButtonControllerArea.gameObject.SetActive(false);
                    GuiMenuController.Instance.InteracableAll(false);
                }

                GuiMenuController.Instance.InfomationUserController.gameObject.SetActive(true);
                break;
            case 3:
                // Index 3 shows the preparation screen again and reruns its Setup. Unlike index 1,
                // it keeps the button area and InfomationUserController hidden.
                GuiMenuController.Instance.PreparationPlaySceneController.gameObject.SetActive(true);
                GuiMenuController.Instance.InfomationUserController.ActiveAll();
                GuiMenuController.Instance.ButtonControllerArea.gameObject.SetActive(false);
                GuiMenuController.Instance.InfomationUserController.gameObject.SetActive(false);
                GuiMenuController.Instance.PreparationPlaySceneController.Setup();
                break;
        }

        ResetPosition();
    }

    public void ResetPosition()
    {
        _transform.localPosition = DefaultPosition;
    }

    public void turnOnInteracable()
    {
        GetComponent<Button>().interactable = true;
    }
}
