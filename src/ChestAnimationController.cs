/*
 * Drives a Spine chest: PlayOpen plays the open clip at TimeScale and, once that clip's duration
 * has passed, switches to the looping idle clip at TimeScaleIdle. _skeleton is fetched in Start,
 * so neither play method works before Start has run.
 */
using MEC;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

public class ChestAnimationController : MonoBehaviour
{
    public float TimeScale;
    
    public float TimeScaleIdle;
    
    public string Idle = "Idle";

    public string OpenAniamtion = "animation2";
    private SkeletonAnimation _skeleton;
    private void Start()
    {
        _skeleton = GetComponent<SkeletonAnimation>();
    }

    public void PlayOpen(bool IsLoop = false)
    {
        _skeleton.loop = IsLoop;
        _skeleton.timeScale = TimeScale;
        _skeleton.AnimationName = OpenAniamtion;

        // The delay is the open clip's length as reported by Gamemanager, so idle starts right as
        // the open clip ends.
        Timing.CallDelayed(Singleton<Gamemanager>.Instance.GetDurationAnimation(OpenAniamtion, _skeleton), () =>
        {
            PlayIdle();
        });
    }

    public void PlayIdle(bool IsLoop = true)
    {
        _skeleton.loop = IsLoop;
        _skeleton.timeScale = TimeScaleIdle;
        _skeleton.AnimationName = Idle;
    }
}
