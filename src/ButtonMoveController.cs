using UnityEngine;

/// <summary>
/// The move control of a card in the collection, shown while the card sits in the battle deck.
/// </summary>
public class ButtonMoveController : MonoBehaviour
{
    public GameObject ButtonMove;

    public void SetActive(bool isActive)
    {
        ButtonMove.SetActive(isActive);
    }
}
