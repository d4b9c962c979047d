using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The content of the world map's scroll view; its children are the islands, one
/// WorldMapScrollViewElement each, in order.
/// </summary>
public class WorldMapScrollView : MonoBehaviour
{
    public float ScrollDuration = 0.5f;

    /// <summary>
    /// Scrolls until the island at index is in the middle of the view, then runs onSelected.
    /// </summary>
    public void UpdateSelection(int index, Action onSelected)
    {
        float target = -transform.GetChild(index).localPosition.x;
        DOTween.To(() => transform.localPosition.x,
                x => transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z),
                target, ScrollDuration)
            .OnComplete(() => onSelected());
    }
}
