/*
 * Flies a magic projectile along a Bezier curve from its own position to a target, and on touching
 * an opposing Character spawns an explosion effect and can widen its hit circle. Fire sets the
 * lifetime, builds the control point with Value and starts DoBezierCurve, a MEC routine that moves
 * the world position each frame and optionally turns the sprite. A hit does not stop that routine;
 * it runs until its time is up or OnDestroy kills it.
 */
using NaughtyAttributes;
using Spine.Unity;
using UnityEngine;
using MEC;
using BezierCurves;

public class MagicButtletController : BulletController
{
    [Header("[ Bezier ]")]
    public float Speed = 1.5f;
    public BEZIER_DEGREE type = BEZIER_DEGREE.QUADRATIC;
    public float TimeActive;
    public GameObject EffectAttack;
    public bool UsingSkeletonAsEffect;
    public bool IsOverlapSizeBoxWhenExplozion;
    /// <summary>
    /// Multiplier applied to the CircleCollider2D radius on each qualifying hit; with 2, a radius
    /// of 0.5 becomes 1, then 2 on a second hit.
    /// </summary>
    public float CoefficOverSizeBox = 2f;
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
        // The lifetime must be set before base.Fire starts the auto-destroy.
        _time = TimeActive;
        _t = 0;
        base.Fire(direction, kindofEnemy, root, target, isFlyFire, null);
        StartPosition = transform.localPosition;
        // transformTarget is dereferenced here, so a target transform is required even though the
        // base receives null.
        EndPosition = transformTarget.localPosition + OffsetForTargetPosition;
        // Example: start (−4, 0), end (6, 2) and coeffictionHeight (1, 0.25) give Control (2, 8).
        Control = Value(StartPosition, EndPosition);
        DoBezierCurve(TimeActive, transformTarget);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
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

        // Grows the bullet's own CircleCollider2D, which must exist when this flag is on.
        if (IsOverlapSizeBoxWhenExplozion)
        {
            GetComponent<CircleCollider2D>().radius *= CoefficOverSizeBox;
        }
        // Spine effects are destroyed after the delay read from this bullet's own
        // SkeletonAnimation; plain effects are instantiated at the bullet's position and not
        // destroyed here.
        if (UsingSkeletonAsEffect)
        {
            GameObject go = Instantiate(EffectAttack, new Vector3(transform.position.x, transform.position.y + 2, 0), Quaternion.identity);
            go.GetComponent<SkeletonAnimation>().AnimationName = "animation";
            Timing.CallDelayed(GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).Animations.Items[0].Duration / GetComponent<SkeletonAnimation>().timeScale, delegate ()
            {
                Destroy(go);
            });
        }
        else
        {
            Instantiate(EffectAttack, transform.position, Quaternion.identity);
        }
        

        
        
    }

    public void DoBezierCurve(float timeActive, Transform _transformTarget)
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
                transform.position = bez.Position(_t);
                LookAt();
            });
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
    /// Random control-point search: a random x between min and the end's x, a y from
    /// UltiGenerics.GetY, retried with no limit until y is between offsetLimit.y and offsetLimit.x;
    /// min is start x plus the offset for Player, minus it otherwise.
    /// </summary>
    public Vector2 CaculateControlPosition(Vector2 _startPosition, Vector2 _endPosition, Vector2 _offsetNotActive, CharacterData.KindOfEnemy _kindOfEnemy, Vector2 offsetLimit)
    {
        Vector2 midPoint = new Vector2(_endPosition.x, _startPosition.y);
        Vector2 bezireLastPoint = new Vector2(_endPosition.y, _startPosition.x);
        float min = 0;
        float max = _endPosition.x;
        if (_kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            min = _startPosition.x + _offsetNotActive.x;
        }
        else
        {
            min = _startPosition.x - _offsetNotActive.x;
        }
        float randomX = Random.Range(min, max);
        float yValue = UltiGenerics.GetY(bezireLastPoint, midPoint, randomX);
        while (yValue > offsetLimit.x || yValue < offsetLimit.y)
        {
            randomX = Random.Range(min, max);
            yValue = UltiGenerics.GetY(bezireLastPoint, midPoint, randomX);

        }

        return new Vector2(randomX, yValue);

    }


    /// <summary>
    /// Stops the flight routine so its delegate does not keep writing to this destroyed transform.
    /// </summary>
    private void OnDestroy()
    {
        Timing.KillCoroutines(handle);
    }
}
