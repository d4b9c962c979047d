/*
 * Shows an experience amount as plain text on one label.
 */
using MEC;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;

public class ExpCardData : MonoBehaviour
{
    public TextMeshProUGUI ExText;
    public void SetData(int data)
    {
        ExText.text = string.Empty + data ;
    }
}
