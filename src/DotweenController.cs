using DG.Tweening;
using UnityEngine;

/// <summary>
/// Plays the DOTweenAnimation tweens set up on a panel, by id, and removes objects shown by them.
/// </summary>
public class DotweenController : MonoBehaviour
{
    public void PlayAnimation(string id)
    {
        DOTween.Play(id);
    }

    public void RestartAnimation(string id)
    {
        DOTween.Restart(id);
    }

    public void DestroyObject(GameObject target)
    {
        Destroy(target);
    }
}
