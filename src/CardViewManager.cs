/*
 * Refreshes the card screens: UpdateCard reinitialises the collection and not-found lists, then
 * rebuilds the battle deck slots, and enabling the object hides the menu's card move object.
 */
using UnityEngine;

public class CardViewManager : MonoBehaviour
{
    public BattleDeckController BattleDeckController;
    public CardController CardCollectionController;
    public CardNotFoundController CardNotFoundController;

    public void UpdateCard()
    {
        CardCollectionController.Initialization();
        CardNotFoundController.Initialization();
        BattleDeckController.SetUpCard();
    }

    private void OnEnable()
    {
        Singleton<GuiMenuController>.Instance.CardButtonMove.SetActive(false);
    }
}
