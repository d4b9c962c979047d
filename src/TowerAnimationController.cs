/*
 * Returns a tower's Spine animation to idle once an attack clip has had time to play. Start caches
 * the attack length from Gamemanager; EndlessAttack then waits that long, calls Idle and resets
 * the playback speed.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Spine.Unity;
using MEC;
using UnityEngine;

public class TowerAnimationController : MonoBehaviour
{
    private SkeletonAnimation _animation;

    private const string AttackName = "Attack";
    private const string IdleName = "Idle";

    private Run Runable;

    /// <summary>
    /// Stays at 1 s until Start reads the real attack length, and is not recalculated when
    /// IncreaseTimeScale changes the speed.
    /// </summary>
    private float TimeShowAniamtion = 1f;
    void Start()
    {
        _animation = GetComponent<SkeletonAnimation>();
        TimeShowAniamtion = Singleton<Gamemanager>.Instance.GetDurationAnimation(AttackName, _animation);
    }

    public void EndlessAttack()
    {
        // CancelWith stops the wait if this object is destroyed or deactivated.
        Timing.RunCoroutine(EndAttack().CancelWith(gameObject));
    }
    public IEnumerator<float> EndAttack()
    {
        yield return Timing.WaitForSeconds(TimeShowAniamtion);
        try
        {
            if (GetComponent<AnimationController>())
            {
                GetComponent<AnimationController>().Idle();
                _animation.timeScale = 1f;
                Timing.KillCoroutines(gameObject);
            }
        }
        catch (System.Exception e)
        {
            Timing.KillCoroutines(gameObject);
            print(e.Message);
        }

    }

    public void IncreaseTimeScale(float newTimeScale)
    {
        _animation.timeScale = newTimeScale;
    }

}
