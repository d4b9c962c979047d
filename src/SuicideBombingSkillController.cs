/*
 * Applies a bomber's damage to one target. Active hits it at once with the base damage and opens a
 * timed window, during which Update adds a fixed hit every TimeBetween2Cause seconds while
 * IsCaused is set.
 */
using MEC;
using UnityEngine;
public class SuicideBombingSkillController : MonoBehaviour {

    private bool _isRunning;

    private float _activeTime;
   
    private Vector2 _direction;

    private float t;

    private Transform _transform;

    private int DamageCaused;

    private bool IsCaused;

    CharacterData.KindOfEnemy KinOfEnemy;

    private int TimeBetween2Cause;

    private float _timeCause;
    // Use this for initialization
    void Start ()
    {
        _transform = transform;
    }

    private Transform _target;

    // Update is called once per frame
    void Update()
    {
        if (_isRunning)
        {
            if (t < _activeTime)
            {
                t += Time.deltaTime;
                _timeCause += Time.deltaTime;
                // A hit every TimeBetween2Cause seconds of the window, every frame for 0.
                if (IsCaused&&_timeCause>=TimeBetween2Cause)
                {
                    // Subtracting keeps any overshoot, so frame timing does not make the schedule
                    // drift.
                    _timeCause -= TimeBetween2Cause;
                    _target.GetComponent<Health>().Damage(DamageCaused, KinOfEnemy, null, false);
                }
            }
            else
            {
                IsCaused = false;
                _isRunning = false;
                t = 0;
                _timeCause = 0;
            }
        }
    }

    /// <summary>
    /// A new call re-points _target and resets no timer, so a window already running continues with
    /// the new target. Example: activeTime 2 and interval 1 give the base hit plus two periodic
    /// hits, the last on the frame that carries t past 2.
    /// </summary>
    public void Active(float activeTime, int _damageCaused, float _baseDame, int _timeBetween2Cause, CharacterData.KindOfEnemy kindOfEnemy,Transform target, bool _isCausedDamage=true)
    {
        _isRunning = true;
        _activeTime = activeTime;
        
        DamageCaused = _damageCaused;

        KinOfEnemy = kindOfEnemy;

        TimeBetween2Cause = _timeBetween2Cause;

        IsCaused = _isCausedDamage;

        _target = target;
        _target.GetComponent<Health>().Damage((int)_baseDame, kindOfEnemy, null, false);

    }
}
