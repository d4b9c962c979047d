/*
 * Maps attack and idle calls to Spine animation names. Attack plays "Dead", and idle plays "Move"
 * unless ChangeNameIdle has set another name.
 */
using UnityEngine;

public class SuicideAnimationController : AnimationController
{
    private string _nameAttack = "Dead";
    private string _nameIdle = "Move";
    public bool IsStopMoving;
    private bool IsHasAttack;
    public override void Attack()
    {
        _animation.AnimationName = _nameAttack;
    }

    public override void Idle()
    {
        _animation.AnimationName = _nameIdle;
    }

    public void ChangeNameIdle(string _newNameIdle)
    {
        _nameIdle = _newNameIdle;
    }
}
