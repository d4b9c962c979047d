using UnityEngine;

/// <summary>
/// Slows the unit's walk by a percent for a while, then gives back the speed it had. A new slow
/// while slowed replaces the old one and starts its time again.
/// </summary>
public class SlowSkillController : MonoBehaviour
{
    private bool _isRunning;
    private float _t;
    private float _activeTime;
    private float _defaultSpeed;

    private void Update()
    {
        if (_isRunning)
        {
            if (_t < _activeTime)
            {
                _t += Time.deltaTime;
            }
            else
            {
                _isRunning = false;
                _t = 0;
                GetComponent<Character>().Data.Speed = _defaultSpeed;
            }
        }
    }

    /// <summary>
    /// Speed 2 slowed by 25 percent walks at 1.5.
    /// </summary>
    public void Active(float percentSpeedReduction, float activeTime)
    {
        if (!_isRunning)
        {
            _defaultSpeed = GetComponent<Character>().Data.Speed;
        }
        _isRunning = true;
        _t = 0;
        _activeTime = activeTime;
        GetComponent<Character>().Data.Speed = _defaultSpeed * (1 - percentSpeedReduction / 100);
    }
}
