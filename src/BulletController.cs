/*
 * Base for projectiles: Fire caches the Rigidbody2D, records the firing side and starts a MEC
 * coroutine that destroys the object after _time seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MEC;
public class BulletController : MonoBehaviour
{
    protected Rigidbody2D _rid;
    public CharacterData.KindOfEnemy KindOfEnemy;
    [HideInInspector]
    public float _time = 5;
    public virtual void Fire(CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindofEnemy, Transform root, Vector3 target, bool isFlyFire = false, Transform transformTarget = null)
    {
        _rid = GetComponent<Rigidbody2D>();
        KindOfEnemy = kindofEnemy;
        // CancelWith ties the timer to this GameObject; subclasses set _time before calling
        // base.Fire.
        Timing.RunCoroutine(this.AutoDestroy().CancelWith(gameObject));
    }

    IEnumerator<float> AutoDestroy()
    {
        yield return Timing.WaitForSeconds(_time);
        Destroy(gameObject);
    }
    
}
