/*
 * Shows a coin amount as plain text on one label.
 */
using MEC;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;

public class CoinCardData : MonoBehaviour
{
    public TextMeshProUGUI CoinText;
    public void SetData(int data)
    {
        CoinText.text = string.Empty + data;
    }

}
