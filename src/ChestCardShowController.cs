using UnityEngine;

/// <summary>
/// On a card, coin or summary row that a chest (RewardChest, RewardChestInShop, its parent) shows.
/// TimeShow seconds after it appears its show is done: a revealed item then lets the chest's
/// buttons be tapped again and has the chest check whether all are out (CheckDoneOpenChest, "called
/// when one card is done showing"); when a tap has it removed, the chest reveals the next one. A
/// summary row has the chest add the next row (NextPlay2).
/// </summary>
public class ChestCardShowController : MonoBehaviour
{
    public float TimeShow = 0.5f;
    public bool IsSummary;

    private RewardChest _chest;

    private void Start()
    {
        Invoke("DoneShow", TimeShow);
    }

    private void DoneShow()
    {
        RewardChest chest = GetComponentInParent<RewardChest>();
        if (IsSummary)
        {
            chest.NextPlay2();
            return;
        }
        _chest = chest;
        _chest.IsDoneShow = true;
        _chest.ChestAnimation.interactable = true;
        _chest.btn.interactable = true;
        _chest.CheckDoneOpenChest();
    }

    private void OnDestroy()
    {
        if (_chest != null && _chest.gameObject.activeInHierarchy && !_chest.Content.activeSelf)
        {
            _chest.NextPlay();
        }
    }
}
