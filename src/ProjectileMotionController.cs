/*
 * Moves a projectile along closed-form motion from its launch point, stepping a curve parameter in
 * Update rather than using physics. Fire stores the fly flag, starts the base timed destroy and,
 * depending on whether the target is lower, sets the angle, the parameter rate _timeToMove and the
 * horizontal sign. Update picks one of three motions: a horizontal-launch fall for a target that
 * is not lower, a constant-rate descent for a fly shot, and a horizontal-launch fall otherwise;
 * each stops and destroys a touch component once the projectile passes below a height derived from
 * the target.
 */
using UnityEngine;

public class ProjectileMotionController : BulletController
{
    private float _alpha;
    private float _x, _y;
    private float time;
    private Vector3 _lastPosition;
    private Vector3 _launchPosition;
    private Vector2 _vec;
    private Transform _transform;
    private bool _isGoStraigth;
    private float _targetY;
    private bool _isStop;
    private float _timeToMove;
    private bool IsFlyFire;

    public float Speed = 17;
    public float SpeedFly = 20f;
    public float G = 10;
    public float H = 3;
    public readonly float Pi = 3.14f;
    float _offset = 1f;
    /// <summary>
    /// No defaults here; when called through a BulletController reference, C# applies the base's
    /// defaults.
    /// </summary>
    public override void Fire(CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindofEnemy,
        Transform root, Vector3 target, bool isFlyFire, Transform transformTarget)
    {
        IsFlyFire = isFlyFire;
        base.Fire(direction, kindofEnemy, root, target);
        _transform = transform;
        _targetY = target.y;
        if (target.y < _transform.position.y)
        {
            float targetDistance = Mathf.Abs(_transform.position.x - target.x);
            float maxDistance = Speed * Mathf.Sqrt(2 * H / G);
            if (targetDistance < maxDistance)
            {
                // The angle is 0.05 rad in both cases, giving _timeToMove = 2 × 17 × sin(0.05) /
                // 10 ≈ 0.17, so the curve parameter advances about 0.17 per second.
                _alpha = 0.05f;
            }
            else
            {
                _alpha = 0.05f;
            }

            if (direction == CharacterData.MovingDirection.Right)
            {
                // Right-facing shots move toward negative x.
                _offset = -1;
            }
            _lastPosition = transform.position;
            _launchPosition = _lastPosition;
            _transform.rotation = Quaternion.Euler(0, 0, Mathf.Rad2Deg * _alpha);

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
            // Apex aimed 3 units above the target; with SpeedFly 20, h = 5 gives asin(10/20) =
            // 0.5236 rad and _timeToMove = 2 × 20 × 0.5 / 10 = 2.0. An h above 400/20 = 20 makes
            // the Asin argument exceed 1.
            _vec.y += 3;
            _alpha = Mathf.Asin(Mathf.Sqrt(2 * G * _vec.y) / SpeedFly);
            var distance = 2 * SpeedFly * SpeedFly * Mathf.Sin(_alpha) * Mathf.Cos(_alpha) / G;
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
            // This branch moves as a horizontal launch at Speed, x = Speed·t and y = −G·t²/2;
            // _alpha only enters through the rate _timeToMove.
            time += _timeToMove * Time.deltaTime;
            _x = Speed * time * _offset;
            _y = (-0.5f * G * time * time);
            _transform.position = (new Vector3(_x, _y, 0)) + _launchPosition;
            _vec = transform.position - _lastPosition;
            _transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(_vec.y, _vec.x) * Mathf.Rad2Deg);
            _lastPosition = _transform.position;
            // Stops 5 units below the target's height: e.g. target y 1 stops once y < −4.
            if (_transform.position.y + 5< _targetY)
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
        else
        {
            if (IsFlyFire)
            {
                if (_isStop)
                {
                    return;
                }
                time += _timeToMove * Time.deltaTime;
                _x = Speed * time * _offset;
                // The fly shot descends at a constant G per unit of t instead of accelerating,
                // e.g. t = 0.5 gives y = −5 with G 10.
                _y = -(G * time);
                _transform.position = new Vector3(_x, _y, 0) + _launchPosition;
                _vec = transform.position - _lastPosition;
                _transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(_vec.y, _vec.x) * Mathf.Rad2Deg);
                _lastPosition = _transform.position;
                // Same 5-unit margin below the target height as the branch above.
                if (_transform.position.y + 5f < _targetY)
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
            else
            {

                if (_isStop)
                {
                    return;
                }
                time += _timeToMove * Time.deltaTime;
                _x = Speed * time * _offset;
                _y = (-0.5f * G * time * time);
                _transform.position = new Vector3(_x, _y, 0) + _launchPosition;
                _vec = transform.position - _lastPosition;
                _transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(_vec.y, _vec.x) * Mathf.Rad2Deg);
                _lastPosition = _transform.position;
                // This branch stops exactly at the target height and only removes DamageOnTouch,
                // whatever the tag.
                if (_transform.position.y < _targetY)
                {
                    Destroy(GetComponent<DamageOnTouch>());
                    _isStop = true;
                    return;
                }
            }
        }
        
    }
}
