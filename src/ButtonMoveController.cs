using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drags a card of the collection onto a slot of the current battle deck. Pressed, the card shows
/// on GuiMenuController.CardButtonMove, whose CardToMove follows the pointer; let go over a slot
/// (CardController.GetButtonIdInBattleDeck), the card takes that slot (BattleDeckController.SetData
/// shows and saves it) and the card it replaces leaves the deck. A card already in the deck stays
/// put.
/// </summary>
public class ButtonMoveController : MonoBehaviour
{
    private bool isInBattleDeck;

    /// <summary>
    /// Called by CardButtonController with whether the card is in the current battle deck.
    /// </summary>
    public void SetActive(bool isActive)
    {
        isInBattleDeck = isActive;
    }

    private void OnMouseDown()
    {
        if (isInBattleDeck) return;
        GuiMenuController.Instance.CardToMove.GetComponent<Image>().sprite = GetComponent<CardButtonController>().EnemyIcon.sprite;
        GuiMenuController.Instance.CardButtonMove.SetActive(true);
        OnMouseDrag();
    }

    private void OnMouseDrag()
    {
        GuiMenuController.Instance.CardToMove.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    private void OnMouseUp()
    {
        if (!GuiMenuController.Instance.CardButtonMove.activeSelf) return;
        GuiMenuController.Instance.CardButtonMove.SetActive(false);
        CardViewManager cards = GuiMenuController.Instance.Card;
        UserData user = Gamemanager.Instance.UserData;
        int enemyId = GetComponent<EnemyCardInfomation>().EnemyId;
        Vector3 drop = cards.BattleDeckController.CardControllerArray[user.CurrentBattleDeck].transform.InverseTransformPoint(GuiMenuController.Instance.CardToMove.position);
        List<int> slots = cards.BattleDeckController.GetButtonIdInBattleDeck(user.CurrentBattleDeck, enemyId, drop);
        if (slots.Count == 0) return;
        cards.CardCollectionController.UpdateBlackBg(user.GetEnemyId(slots[0]), false);
        user.UpdateCardBattleDeck(slots[0], enemyId);
        cards.BattleDeckController.SetData(user.CurrentBattleDeck, enemyId, slots[0]);
        cards.CardCollectionController.UpdateBlackBg(enemyId, true);
    }
}
