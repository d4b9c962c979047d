/*
 * Pushes the character at a fixed velocity for a set time, starting after a delay. Active stores
 * the caster, and after TimeDelayActive it sets the velocity and turns the run on. Update then
 * moves the transform each frame and keeps x between the two tower start points.
 */
using MEC;
using UnityEngine;

public class KnockbackSkillController : MonoBehaviour
{
    float _activeTime;
    bool _isRunning = false;
    float t = 0f;
    Transform _transform;
    CharacterData.KindOfEnemy _kindOfEnemy;
    float _distanceKnockback;
    Vector2 _direction;
    Character Root;
    void Start()
    {
        _transform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (_isRunning)
        {

            // The push stops early once Root is destroyed. Example: speed 4 along (-1, 0) for 0.5
            // s moves 2 units left, or less if a tower line is reached.
            if (t < _activeTime && Root != null)
            {
                t += Time.deltaTime;
                _transform.position += (Vector3)_direction * Time.deltaTime;
                if (_transform.position.x < Singleton<Gamemanager>.Instance.TowerPlayerStart.x)
                {
                    _transform.position = new Vector3(Singleton<Gamemanager>.Instance.TowerPlayerStart.x, _transform.position.y, _transform.position.z);
                }
                else if (_transform.position.x > Singleton<Gamemanager>.Instance.TowerEnemyStart.x)
                {
                    _transform.position = new Vector3(Singleton<Gamemanager>.Instance.TowerEnemyStart.x, _transform.position.y, _transform.position.z);
                }
            }
            else
            {
                _isRunning = false;
                t = 0;
            }
        }
    }


    public void Active(float activeTime, float speedKnockback, Vector2 direction, float distanceKnockback, Character _root, float TimeDelayActive)
    {
        // _isRunning turns on only when the delay ends, so calls made during the delay are still
        // accepted, and each one schedules its own start.
        if (_isRunning)
        {
            return;
        }
        Root = _root;
        Timing.CallDelayed(TimeDelayActive, () =>
        {
            _isRunning = true;
            _activeTime = activeTime;
            _direction = speedKnockback * direction;
            _distanceKnockback = distanceKnockback;
        });
    }
    /// <summary>
    /// Straight-line distance between the two points.
    /// </summary>
    float Value(Vector2 target, Vector2 position)
    {
        return (target - position).magnitude;
    }

}
