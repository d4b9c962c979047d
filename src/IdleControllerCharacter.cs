/*
 * Plays the idle animation on request through the inherited animation controller.
 */
using UnityEngine;

public class IdleControllerCharacter : CharaterAbility
{
    protected override void Start()
    {
        base.Start();
    }

    public void PlayIdle()
    {
        _animation.Idle();
    }
}
