/*
 * Sends a character back toward its own side's start point for a fixed time. Active marks it with
 * the TIMEGATE status, passes the time to FrozenControllerCharacter, calls HideCharacter and
 * starts the timer. Update then slides it along x each frame. When the time runs out, or when the
 * status has been removed elsewhere, the run stops and Gamemanager is asked to release the
 * character again.
 */
using UnityEngine;

public class TimeGateSkillController : MonoBehaviour
{
    private bool _isRunning;
    private float _activeTime;
    private Vector2 _direction;
    private float t;
    private CharacterData.KindOfEnemy _kindOfEnemy;
    private float _speedMove;
    void Update()
    {
        if (_isRunning)
        {
            if (t < _activeTime)
            {
                t += Time.deltaTime;
                // If the status was cleared early, the TimeGate effect child is destroyed here
                // rather than waiting for its own timed removal.
                if (!Gamemanager.Instance.CheckStatus(EnemyStates.CharacterStatus.TIMEGATE, GetComponent<Character>()))
                {
                    Transform gateEffect = transform.Find("TimeGate");
                    if (gateEffect != null)
                        Destroy(gateEffect.gameObject);
                    _isRunning = false;
                    t = 0;
                    Gamemanager.Instance.RealseAgainCharacter(transform, _kindOfEnemy);
                    return;
                }
                if (_kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
                {
                    // Only x moves. The step per frame is deltaTime times speed times active time,
                    // so speed 2 and active time 3 at 0.02 s per frame moves up to 0.12 units.
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(Gamemanager.Instance.StartPointEnemy.x, transform.position.y, transform.position.z), Time.deltaTime * _speedMove * _activeTime);
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(Gamemanager.Instance.StartPointPlayer.x, transform.position.y, transform.position.z), Time.deltaTime * _speedMove * _activeTime);
                }
            }
            else
            {
                Gamemanager.Instance.RemoveStatus(EnemyStates.CharacterStatus.TIMEGATE, GetComponent<Character>());
                _isRunning = false;
                t = 0;
                Gamemanager.Instance.RealseAgainCharacter(transform, _kindOfEnemy);
            }
        }
    }
    public void Active(float activeTime, CharacterData.KindOfEnemy kindOfEnemy, float speed)
    {
        if (_isRunning)
        {
            // A repeat activation removes the previous TimeGate effect so only the new one
            // remains.
            Transform gateEffect = transform.Find("TimeGate");
            if (gateEffect != null)
                Destroy(gateEffect.gameObject);
        }
        _isRunning = true;
        _activeTime = activeTime;
        _speedMove = speed;
        _kindOfEnemy = kindOfEnemy;
        Gamemanager.Instance.AddStatus(EnemyStates.CharacterStatus.TIMEGATE, GetComponent<Character>());
        GetComponent<FrozenControllerCharacter>().Active(activeTime);
        Gamemanager.Instance.HideCharacter(transform, kindOfEnemy);
    }
}
