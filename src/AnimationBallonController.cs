/*
 * Adds two extra named Spine clips and exposes the SkeletonAnimation; its play methods set only
 * the clip name, so the loop flag stays as last set.
 */
using UnityEngine;
using Spine.Unity;
public class AnimationBallonController : AnimationController
{
    public string RuneName2 = "Move2";// np skeleton data name
    public string BangBall = "BangBall";
    public void PlayRun2()
    {
        _animation.AnimationName = RuneName2;

    }
    public void PlayBangBall()
    {
        _animation.AnimationName = BangBall;

    }
    public SkeletonAnimation Get_animation()
    {
        return _animation;
    }
}
