/*
 * Inspector context-menu action that tints the Spine skeleton on this object with the chosen
 * color.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using AnimationState = Spine.AnimationState;

public class ChangeColorSpineRuntime : MonoBehaviour
{
    
    public Color color;

    [ContextMenu("Change")]
    public void ChangeColor()
    {
        var _sp = GetComponent<SkeletonAnimation>();
        _sp.skeleton.SetColor(color);
    }
}
