/*
 * Makes its button select battle deck ButtonId: the choice goes to user data and PlayerPrefs, then
 * the parent deck controller and the card collection refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleSelectButton : MonoBehaviour
{
    public GameObject Lock;
    public int ButtonId;
    private Button btn;

    // Use this for initialization
    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);
    }

    private void TaskOnClick()
    {
        // Clicking the deck that is already current returns early, skipping the save and refresh.
        if (Gamemanager.Instance.UserData.CurrentBattleDeck == ButtonId)
            return;
        Gamemanager.Instance.UserData.CurrentBattleDeck = ButtonId;
        PlayerPrefs.SetInt(StaticDatagame.BattleDeck, ButtonId);
        GetComponentInParent<BattleDeckController>().SetUpButton(ButtonId);
        GuiMenuController.Instance.Card.CardCollectionController.Initialization();
    }
}
