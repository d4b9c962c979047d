/*
 * Hides the last child of each of the first two children of content, which this code treats as the
 * new-card markers on the init-deck card and the battle-deck card.
 */
using UnityEngine;

public class TurnOffNewCard : MonoBehaviour
{
        public Transform content;

        public void TurnOff()
        {
                // Requires content to have at least two children, each with at least one child;
                // otherwise GetChild throws.
                var cardInInitDeckObj = content.GetChild(0);
                var cardInBattleDeckObj = content.GetChild(1);

                var cardInInitDeckToTurnOffNewCardReferenceObj = cardInInitDeckObj.GetChild(cardInInitDeckObj.childCount - 1);
                var cardInBattleDeckToTurnOffNewCardReferenceObj = cardInBattleDeckObj.GetChild(cardInBattleDeckObj.childCount - 1);

                cardInInitDeckToTurnOffNewCardReferenceObj.gameObject.SetActive(false);
                cardInBattleDeckToTurnOffNewCardReferenceObj.gameObject.SetActive(false);


        }
}
