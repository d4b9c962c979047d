/*
 * Moves an arrow along a hand-computed projectile arc from its launch point toward a target. Fire
 * stores the fly flag, starts the base timed destroy, then Caculate picks the launch angle _alpha,
 * the parameter rate _timeToMove and the horizontal sign _offset, based on whether the target is
 * lower or not. Update then advances a curve parameter each frame, places the arrow, turns it
 * along its motion and, for a lower target, freezes it once it drops past the target's height and
 * destroys its touch component.
 */
using UnityEngine;

/// <summary>
/// Moves itself along a closed-form arc each frame instead of using physics. Every position is
/// measured from _launchPosition.
/// </summary>
public class ArrowBulletController : BulletController
{
    /// <summary>
    /// Launch angle in radians; for a lower target it is also written into the z rotation at
    /// launch.
    /// </summary>
    private float _alpha;
    private float _x, _y;
    private float time;
    private Vector3 _lastPosition;
    private Vector3 _launchPosition;
    private Vector2 _vec;
    private Transform _transform;
    /// <summary>
    /// Set when the target is not below the launch point; selects the upward arc in Update, which
    /// has no stop check and flies until the base class's timed destroy.
    /// </summary>
    private bool _isGoStraigth;
    private float _targetY;
    private bool _isStop;
    private float _timeToMove;
    [HideInInspector]
    public bool IsFlyFire;
    private bool isTemp;

    public float Speed = 17;
    public float SpeedFly = 15f;
    public float G = 10;
    public readonly float Pi = 3.14f;
    /// <summary>
    /// Horizontal sign applied to every x offset: it stays 1 unless Fire gets
    /// MovingDirection.Right, which makes it -1.
    /// </summary>
    float _offset = 1f;
    public override void Fire(CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindofEnemy, Transform root, Vector3 target, bool IsFlyFire = false, Transform transformTarget = null)
    {
        this.IsFlyFire = IsFlyFire;
        // Only the first four arguments are passed, so the base call gets its own default
        // isFlyFire and transformTarget.
        base.Fire(direction, kindofEnemy, root, target);
        _transform = transform;
        // _transform must be assigned first, because Caculate reads its position.
        Caculate(direction, target);
    }


    void Caculate(CharacterData.MovingDirection direction, Vector3 target)
    {
        _targetY = target.y;
        if (target.y < _transform.position.y)
        {
            float targetDistance = Mathf.Abs(_transform.position.x - target.x);
            // Range formula v²/g for the longest flat shot: with Speed 17 and G 10, maxDistance is
            // 28.9.
            float maxDistance = Speed * Speed/ G;
            float beta = 0;
            if (targetDistance < maxDistance)
            {
                // Example: a target 14.45 away gives asin(0.5) = 0.5236, beta = 2.6164 and _alpha
                // = 1.3082 rad (about 75°), the higher of the two angles whose range equals that
                // distance; at or beyond maxDistance the 45° angle is used instead.
                beta = Pi - Mathf.Asin(targetDistance / maxDistance);
                _alpha = beta / 2;
            }
            else
            {
                _alpha = Pi / 4;
            }

            if (direction == CharacterData.MovingDirection.Right)
            {
                _offset = -1;
            }
            _lastPosition = transform.position;
            _launchPosition = _lastPosition;
            _transform.rotation = Quaternion.Euler(0, 0, Mathf.Rad2Deg * _alpha);

            // Flight time 2·v·sin(α)/g; for the 75° example 2·17·0.9657/10 ≈ 3.28, and for Pi/4
            // about 2.40.
            _timeToMove = 2 * Speed * Mathf.Sin(_alpha) / G;
        }
        else
        {

            if (direction == CharacterData.MovingDirection.Right)
            {
                _offset = -1;
            }
            _lastPosition = transform.position;
            _launchPosition = _lastPosition;

            _vec = target - _transform.position;
            _isGoStraigth = true;
            // Aims the apex 3 units above the target; since this branch runs only when the target
            // is not lower, _vec.y is at least 3 here.
            _vec.y += 3;
            // sqrt(2·G·h) is the vertical launch speed whose apex is h high, so the angle is asin
            // of that over SpeedFly. Example: h = 5 gives sqrt(100)/15 = 0.667 and _alpha ≈ 0.730
            // rad. With the defaults h must stay at or below 225/20 = 11.25, or the argument
            // exceeds 1 and Asin returns NaN.
            _alpha = Mathf.Asin(Mathf.Sqrt( 2 * G *_vec.y ) / SpeedFly);
            var distance = 2 * SpeedFly *  SpeedFly * Mathf.Sin(_alpha) * Mathf.Cos(_alpha) /G;
            // Range divided by horizontal speed reduces to 2·SpeedFly·sin(α)/G, e.g. 2.0 for the h
            // = 5 example.
            _timeToMove = distance / (SpeedFly * Mathf.Cos(_alpha));
        }
    }

    void Update()
    {
        if (_isGoStraigth)
        {
            if (_isStop)
            {
                return;
            }
            // The curve parameter grows by _timeToMove per real second. Position is recomputed
            // from _launchPosition each frame, so frame errors do not build up.
            time += _timeToMove *  Time.deltaTime;
            _x = SpeedFly * Mathf.Cos(_alpha) * time * _offset;
            _y = (SpeedFly * Mathf.Sin(_alpha) * time) - (0.5f * G * time * time);
            _transform.position = new Vector3(_x, _y, 0) + _launchPosition;
            // Rotation follows the displacement since the last frame, so the sprite points along
            // the path it actually moved.
            _vec = transform.position - _lastPosition;
            _transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(_vec.y, _vec.x) * Mathf.Rad2Deg);
            _lastPosition = _transform.position;
        }
        else
        {
            if (IsFlyFire)
            {
                if (_isStop)
                {
                    return;
                }
                // Falling shot: launched horizontally, so x grows linearly at Speed and y falls by
                // G·t²/2 from the launch point.
                time += _timeToMove * Time.deltaTime;
                _x = Speed * time * _offset;
                _y = -(0.5f * G * time * time);
                _transform.position = new Vector3(_x, _y, 0) + _launchPosition;
                _vec = transform.position - _lastPosition;
                _transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(_vec.y, _vec.x) * Mathf.Rad2Deg);
                _lastPosition = _transform.position;
                // Once below the target's height the arrow stops for good: _isStop makes every
                // later Update return early, and the touch component chosen by the "Arrow" tag is
                // destroyed.
                if (_transform.position.y < _targetY)
                {
                    if(gameObject.tag == "Arrow")
                    {
                        Destroy(GetComponent<MutaneOnTouch>());
                    }
                    else
                    {
                        Destroy(GetComponent<DamageOnTouch>());
                    }
                    
                    _isStop = true;
                    return;
                }


            }
            else
            {

                if (_isStop)
                {
                    return;
                }
                time += _timeToMove * Time.deltaTime;
                // Arc at angle _alpha from Caculate, with y = v·sin(α)·t − G·t²/2 measured from
                // the launch point.
                _x = Speed * Mathf.Cos(_alpha) * time * _offset;
                _y = (Speed * Mathf.Sin(_alpha) * time) - (0.5f * G * time * time);
                _transform.position = new Vector3(_x, _y, 0) + _launchPosition;
                _vec = transform.position - _lastPosition;
                _transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(_vec.y, _vec.x) * Mathf.Rad2Deg);
                _lastPosition = _transform.position;
                if (_transform.position.y < _targetY)
                {
                    if (gameObject.tag == "Arrow")
                    {
                        Destroy(GetComponent<MutaneOnTouch>());
                    }
                    else
                    {
                        Destroy(GetComponent<DamageOnTouch>());
                    }
                    _isStop = true;
                    return;
                }
            }
        } 
    }
}
