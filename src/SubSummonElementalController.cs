using UnityEngine;

/// <summary>
/// Sits on a summoned elemental. When the elemental is gone, its summoner (Root) stops counting
/// it, so a summoner with IsOnlyElementalLife can summon again.
/// </summary>
public class SubSummonElementalController : MonoBehaviour
{
    [HideInInspector]
    public Character Root;

    private void OnDestroy()
    {
        // The summoner may have died first.
        if (Root != null)
        {
            Root.GetComponentInChildren<SummonElementalSkillController>().Elementals1.Remove(transform);
        }
    }
}
