using UnityEngine;

/// <summary>
/// A unit's health bar, which Health fills and shows on a hit, and the offsets from the unit's
/// position to its head, where effects are placed: HealthBarOffset for a Player unit,
/// HealthBarOffsetEnemy for an Enemy one.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public ProgressBar Bar;
    public Vector3 HealthBarOffset;
    public Vector3 HealthBarOffsetEnemy;

    public void HideHeathBar()
    {
        Bar.gameObject.SetActive(false);
    }
}
