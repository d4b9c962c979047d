/*
 * Keeps one chest from a list visible and opens it: ActiveChest hides every chest and then shows
 * the one at index, and OpenChest plays the open animation on the self-active chests.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChestImageAnimationController : MonoBehaviour
{
    public List<ChestAnimationController> ListChestAnimations;

    public void ActiveChest(int index)
    {
        DeActiveChest();
        ListChestAnimations[index].gameObject.SetActive(true);
    }

    public void OpenChest()
    {
        foreach (var chestAnimationController in ListChestAnimations)
        {
            // activeSelf ignores parents, so a chest under an inactive parent still plays.
            if (chestAnimationController.gameObject.activeSelf == true)
            {
                chestAnimationController.PlayOpen();
            }
        }
    }

    public void DeActiveChest()
    {
        foreach (var chestAnimationController in ListChestAnimations)
        {
            chestAnimationController.gameObject.SetActive(false);
        }
        
    }
}
