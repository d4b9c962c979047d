/*
 * Flies a projectile along a quadratic Bezier curve from its own local position to a target
 * transform, driven by a MEC routine instead of Update. Fire sets the lifetime, derives the
 * control point from start and end with Value, and DoBezierCurve advances the curve parameter _t
 * every frame for TimeActive seconds, through either the parametric curve type or
 * Gamemanager.MBezier2. Touching a wall or an opposing Character kills that routine and leaves the
 * projectile in place until the base timed destroy; a Character hit also spawns an optional Spine
 * effect.
 */
using UnityEngine;
using MEC;
using BezierCurves;
using NaughtyAttributes;
using Spine.Unity;
public class BallisticsBulletController : BulletController
{
    [Header("Bezier")]
    public float Speed = 1.5f;
    [ShowIf("UsingMBezier")]
    public BEZIER_DEGREE type = BEZIER_DEGREE.QUADRATIC;
    [Tooltip("Effect need is spine effect")]
    public GameObject EffectAttack;
    public float TimeActive;
    public Vector2 coeffictionHeight;
    public Vector3 OffsetForTargetPosition;
    public bool IsUsingMBezier;
    /// <summary>
    /// Inspector condition: the curve degree is shown only when the parametric curve is used.
    /// </summary>
    bool UsingMBezier() {return !IsUsingMBezier;}
    public bool isLookAt;
    public bool IsDebug;
    [ShowIf("IsDebuging")]
    public Vector2 StartPosition;
    [ShowIf("IsDebuging")]
    public Vector2 EndPosition;
    bool IsDebuging() { return IsDebug; }
    Vector2 Control;
    /// <summary>
    /// Curve parameter; zeroed in Fire, in ResetTime and on a Character hit.
    /// </summary>
    float _t;

    BezierCurves.ParametricBezier2 bez;
    CoroutineHandle handle;
    Transform _transform;
    private Vector3 _lastPosition;
    void Start()
    {
        _transform = transform;
    }
    public void DoBezierCurve(float timeActive)
    {
        
        _lastPosition = transform.position;
        if (!IsUsingMBezier)
        {
            bez = new BezierCurves.ParametricBezier2(type);
            bez.Control = new Vector2[] { StartPosition, Control, EndPosition};

            handle = Timing.CallContinuously(transform.localPosition, timeActive, delegate (Vector2 localPosition)
            {

                // _t grows by Speed × timeActive per second for timeActive seconds, so it ends
                // near Speed × timeActive², e.g. 0.96 for Speed 1.5 and TimeActive 0.8.
                _t += Time.deltaTime * Speed * timeActive;
                transform.localPosition = bez.Position(_t);
                
                LookAt();
            });
        }else
        {
            handle = Timing.CallContinuously(transform.localPosition, timeActive, delegate (Vector2 localPosition)
            {

                _t += Time.deltaTime * Speed * timeActive;
                transform.localPosition = Gamemanager.Instance.MBezier2(StartPosition, Control, EndPosition, _t);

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
    /// <summary>
    /// Stops the current path and rewinds _t so DoBezierCurve can restart from the start point.
    /// </summary>
    public void ResetTime()
    {
        Timing.KillCoroutines(handle);
        _t = 0;
    }

    public override void Fire(CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindofEnemy,
        Transform root, Vector3 target, bool isFlyFire = false, Transform transformTarget = null)
    {
        // Set before base.Fire so the base auto-destroy waits TimeActive seconds instead of its
        // default.
        _time = TimeActive;
        _t = 0;
        base.Fire(direction, kindofEnemy, root, target, isFlyFire, transformTarget);
        StartPosition = transform.localPosition;
        // transformTarget is dereferenced here, so this bullet must be fired with a target
        // transform.
        EndPosition = transformTarget.localPosition + OffsetForTargetPosition;
        // Example: start (0, 0), end (10, 2) and coeffictionHeight (2, 0.5) give Control (5, 4).
        Control = Value(StartPosition, EndPosition);
        DoBezierCurve(TimeActive);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Wall")
        {
            // A wall only halts the flight; the object remains until the timed destroy.
            Timing.KillCoroutines(handle);
            return;
        }
        // Attack boxes, other touch-damage objects, non-characters and characters on the firing
        // side are ignored; only an opposing Character gets past these checks.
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
        _t = 0;
        if (EffectAttack != null)
        {
            // The effect spawns 2 units above the hit point; EffectAttack must carry a
            // SkeletonAnimation.
            GameObject go = Instantiate(EffectAttack, new Vector3(transform.position.x, transform.position.y + 2, 0), Quaternion.identity);
            go.GetComponent<SkeletonAnimation>().AnimationName = "animation";
            // The effect lasts as long as its own first Spine animation divided by its timeScale,
            // e.g. 1.2/2 = 0.6 s.
            Timing.CallDelayed(go.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).Animations.Items[0].Duration / go.GetComponent<SkeletonAnimation>().timeScale, delegate ()
            {
                Destroy(go);
            });


        }
    }
    public Vector2 Value(Vector2 target, Vector2 position)
    {
        return new Vector2( (target.x + position.x) /coeffictionHeight.x, (target.y + position.y)/coeffictionHeight.y );
    }
}
