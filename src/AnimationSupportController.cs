/*
 * Adds a named buff clip, set without touching the loop flag, and exposes the SkeletonAnimation.
 */
using UnityEngine;
using Spine.Unity;
public class AnimationSupportController : AnimationController
{
    public string BuffAnimation = "BootHeart";// np name
    public void PlayBuffBoot()
    {
        _animation.AnimationName = BuffAnimation;

    }
    public SkeletonAnimation Get_animation()
    {
        return _animation;
    }
}
