/*
 * Moves an ice projectile along a Bezier curve whose control point is picked at random between
 * shooter and target. Fire sets the lifetime to TimeActive and computes start, end and control
 * points, then DoBezierCurve runs a MEC routine that moves the world position along the curve each
 * frame and optionally turns the sprite along its motion. On touching an opposing Character the
 * routine stops and a Spine effect is spawned and later destroyed. CheckTarget separately watches
 * a target and destroys the projectile once that target is gone.
 */
using UnityEngine;
using MEC;
using BezierCurves;
using NaughtyAttributes;
using Spine.Unity;
public class IceBrustBulletController : BulletController
{
    [Header("Bezier")]
    public float Speed = 1.5f;
    public BEZIER_DEGREE type = BEZIER_DEGREE.QUADRATIC;
    [Tooltip("Effect need is spine effect")]
    public GameObject EffectAttack;
    public float TimeActive;
    public Vector2 coeffictionHeight;
    public Vector3 OffsetForTargetPosition;
    public Vector2 OffsetMinActiveBezierCurve;
    public Vector2 OffsetLimitBezierCurve;
    public bool IsUsingMBezier;
    public bool isLookAt;
    Vector2 StartPosition;
    Vector2 EndPosition;
    Vector2 Control;
    float _t;

    BezierCurves.ParametricBezier2 bez;
    CoroutineHandle handle;
    Transform _transform;
    private Vector3 _lastPosition;
    void Start()
    {
        _transform = transform;
    }
    public override void Fire(CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindofEnemy,
        Transform root, Vector3 target, bool isFlyFire = false, Transform transformTarget = null)
    {
        _time = TimeActive;
        _t = 0;
        // The base receives null for the target; only this method uses transformTarget, which must
        // be non-null.
        base.Fire(direction, kindofEnemy, root, target, isFlyFire, null);
        StartPosition = transform.localPosition;
        EndPosition = transformTarget.localPosition + OffsetForTargetPosition;
        Control = CaculateControlPosition(StartPosition, EndPosition, OffsetMinActiveBezierCurve, kindofEnemy, OffsetLimitBezierCurve);
        DoBezierCurve(TimeActive, transformTarget);
    }

    public void DoBezierCurve(float timeActive, Transform _transformTarget )
    {
        _lastPosition = transform.position;
        if (!IsUsingMBezier)
        {
            bez = new BezierCurves.ParametricBezier2(type);
            bez.Control = new Vector2[] { StartPosition, Control, EndPosition };

            handle = Timing.CallContinuously(transform.localPosition, timeActive, delegate (Vector2 localPosition)
            {
                // _t ends near Speed × TimeActive² when the routine's TimeActive seconds run out.
                _t += Time.deltaTime * Speed * timeActive;
                // Points built from local positions are written to the world position here.
                transform.position = bez.Position(_t);
                LookAt();
            })  ; 
        }
        else
        {
            handle = Timing.CallContinuously(transform.localPosition, timeActive, delegate (Vector2 localPosition)
            {
                _t += Time.deltaTime * Speed * timeActive;
                transform.position = Gamemanager.Instance.MBezier2(StartPosition, Control, EndPosition, _t);
                LookAt();
            });
        }

    }

    void LookAt()
    {
        if (isLookAt)
        {
            Vector2 _vec = transform.position - _lastPosition;
            _transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(_vec.y, _vec.x) * Mathf.Rad2Deg);

            _lastPosition = _transform.position;
        }
    }


    public Vector2 Value(Vector2 target, Vector2 position)
    {
        return new Vector2((target.x + position.x) / coeffictionHeight.x, (target.y + position.y) / coeffictionHeight.y);
    }

    /// <summary>
    /// Picks a random x between min and the end's x, asks UltiGenerics.GetY for a y from the two
    /// built points, and retries until that y lies between offsetLimit.y (lower) and offsetLimit.x
    /// (upper).
    /// </summary>
    public Vector2 CaculateControlPosition(Vector2 _startPosition, Vector2 _endPosition,Vector2 _offsetNotActive, CharacterData.KindOfEnemy _kindOfEnemy, Vector2 offsetLimit)
    {
        Vector2 midPoint = new Vector2(_endPosition.x, _startPosition.y);
        Vector2 bezireLastPoint = new Vector2(_endPosition.y, _startPosition.x);
        float min = 0;
        float max = _endPosition.x;
        // Player shots move the lower x bound forward by _offsetNotActive.x, others backward; e.g.
        // start x 2 and offset 1.5 give min 3.5 for Player and 0.5 otherwise.
        if(_kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            min = _startPosition.x + _offsetNotActive.x;
        }else
        {
            min = _startPosition.x - _offsetNotActive.x;
        }
        float randomX = Random.Range(min, max);
        float yValue = UltiGenerics.GetY(bezireLastPoint, midPoint, randomX);
        // The loop has no attempt limit, so the limits must be reachable by some x in the range or
        // it never returns.
        while (yValue > offsetLimit.x || yValue < offsetLimit.y)
        {
            randomX = Random.Range(min, max);
            yValue = UltiGenerics.GetY(bezireLastPoint, midPoint, randomX);

        }

        return new Vector2(randomX, yValue);

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only a Character of the opposite side passes these filters; attack boxes and objects
        // with DamageOnTouch are skipped.
        if (collision.gameObject.tag == StaticDatagame.BoxAttackTag)
        {
            return;
        }
        if (collision.GetComponent<DamageOnTouch>())
        {
            return;
        }
        if (!collision.GetComponent<Character>())
        {
            return;
        }
        if (collision.GetComponent<Character>().Data.KindofEnemy == KindOfEnemy)
        {
            return;
        }
        Timing.KillCoroutines(handle);
        // EffectAttack must be set and carry a SkeletonAnimation; it appears 2 units above the
        // bullet.
        GameObject go = Instantiate(EffectAttack, new Vector3(transform.position.x, transform.position.y + 2, 0), Quaternion.identity);
        go.GetComponent<SkeletonAnimation>().AnimationName = "animation";
        // The delay is read from this bullet's own SkeletonAnimation (first animation's duration
        // over timeScale), so the bullet needs that component too.
        Timing.CallDelayed(GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).Animations.Items[0].Duration / GetComponent<SkeletonAnimation>().timeScale, delegate ()
        {
            Destroy(go);
        });
    }

    /// <summary>
    /// Each frame for TimeActive seconds, checks whether the target has been destroyed (Unity's
    /// null test on a destroyed object) and, if so, stops the flight and destroys this bullet.
    /// </summary>
    public void CheckTarget(Transform _targetTranform)
    {

        Timing.CallContinuously(_targetTranform, TimeActive, delegate (Transform a)
        {
            if (!_targetTranform)
            {
                Timing.KillCoroutines(handle);
                // Skips the destroy when this object is already gone.
                if (gameObject)
                {
                    Destroy(gameObject);
                }
                
            }
        });
    }
}
