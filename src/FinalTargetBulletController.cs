using System.Collections.Generic;
using MEC;
using UnityEngine;

/// <summary>
/// A shot that flies at Speed straight to the unit it was fired at, following it; with
/// DamageOnTouchFinalBullet only that unit takes the hit. The shot is removed if its target is
/// gone first.
/// </summary>
public class FinalTargetBulletController : BulletController
{
    public float Speed = 10f;
    [HideInInspector]
    public Transform targetAttack;

    public override void Fire(CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindofEnemy, Transform root, Vector3 target, bool isFlyFire = false, Transform transformTarget = null)
    {
        targetAttack = transformTarget;
        base.Fire(direction, kindofEnemy, root, target, isFlyFire, transformTarget);
        Timing.RunCoroutine(FollowTarget().CancelWith(gameObject));
    }

    IEnumerator<float> FollowTarget()
    {
        while (targetAttack != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetAttack.position, Speed * Time.deltaTime);
            yield return Timing.WaitForOneFrame;
        }
        Destroy(gameObject);
    }
}
