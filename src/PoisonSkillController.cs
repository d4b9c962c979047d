/*
 * Runs a timed poison on one character: Active stores damage, interval and side, registers POISON
 * with Gamemanager and starts a repeating Damage tick, and Update counts time. Update ends the
 * effect when activeTime runs out or when the status is cleared elsewhere. Both endings cancel the
 * tick and reset _isRunning and t.
 */
using UnityEngine;

public class PoisonSkillController : MonoBehaviour
{
    //current stats
    bool _isRunning = false;
    float _activeTime;
    private Vector2 _direction;
    float t = 0.0f;
    float DamagePoison;
    float TimeBettwenAttackPoison;
    CharacterData.KindOfEnemy _kindOfEnemy;
    private void Update()
    {
        if (_isRunning)
        {
            if (t < _activeTime)
            {
                t += Time.deltaTime;
                // If other code removes the status, the poison ends early. Only this path destroys
                // the "Poison" child; the timeout path leaves it to the skill's delayed Destroy.
                if (!Gamemanager.Instance.CheckStatus(EnemyStates.CharacterStatus.POISON, GetComponent<Character>()))
                { 
                    Transform poison = transform.Find("Poison");
                    if (poison != null)
                    {
                        Destroy(poison.gameObject);
                    }
                    StopInvokeRepeating();
                    _isRunning = false;
                    t = 0.0f;
                }

            }
            else
            {
                Gamemanager.Instance.RemoveStatus(EnemyStates.CharacterStatus.POISON, GetComponent<Character>());
                StopInvokeRepeating();
                _isRunning = false;
                t = 0.0f;
            }
        }
    }
    public void Active(float activeTime,float damage,CharacterData.KindOfEnemy kindOfEnemy,float timeBettwen)
    {
        // Reapplying restarts the poison instead of stacking it: the old tick is cancelled so only
        // one InvokeRepeating runs. Callers spawn their new "Poison" effect after this call, so
        // only the old effect is found here.
        if (_isRunning)
        {
            Transform poison = transform.Find("Poison");
            if (poison != null)
            {
                Destroy(poison.gameObject);
            }
            StopInvokeRepeating();
        }
        _isRunning = true;
        this.t = 0.0f;
        _activeTime = activeTime;
        DamagePoison = damage;
        _kindOfEnemy = kindOfEnemy;
        TimeBettwenAttackPoison = timeBettwen;
        Gamemanager.Instance.AddStatus(EnemyStates.CharacterStatus.POISON, GetComponent<Character>());
        InvokeRepeating("StartInvokeRepeating", TimeBettwenAttackPoison, TimeBettwenAttackPoison);
    }

    public void StartInvokeRepeating()
    {
        // A dead character takes no tick, and the cast truncates the damage, so 22.8 deals 22.
        if (GetComponent<Character>().Data.CurrentHealth>0)
        {
            GetComponent<Health>().Damage((int)DamagePoison, _kindOfEnemy,null,true);
        }
    }
    public void StopInvokeRepeating()
    {
        CancelInvoke("StartInvokeRepeating");
    }
} 
