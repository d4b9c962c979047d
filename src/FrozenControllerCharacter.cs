/*
 * Freezes a character for a set time. Active stores the duration, adds the FROZEN status in
 * Gamemanager, sets the Frozen state and stops the Spine animation. Update counts T up and
 * unfreezes the character when the time runs out or when the status is removed elsewhere. If
 * health reaches zero while frozen, it removes the "frozen" child, hides the health bar and runs
 * the unit's death.
 */
using UnityEngine;
using Spine.Unity;

public class FrozenControllerCharacter : MonoBehaviour
{
    private float _frozenTime;
    private bool _isRunning;
    /// <summary>
    /// Seconds spent frozen so far; it resets to 0 whenever the freeze ends.
    /// </summary>
    private float t;
    public float T
    {
        get { return t; }
        set { t = value; }
    }

    public Vector3 OffsetFrozenSkill;

    public bool IsRunning
    {
        get { return _isRunning;}
        set { _isRunning = value; }
    }

    private void Update()
    {
        if (IsRunning)
        {
            if (T < _frozenTime)
            {
                T += Time.deltaTime;
                // Death while frozen ends the freeze without restoring the previous state.
                if (GetComponent<Character>().Data.CurrentHealth <= 0)
                {
                    { 
                        var frozen = transform.Find("frozen");
                        if (frozen != null)
                        {
                            Destroy(frozen.gameObject);
                        }
                    }
                        
                    IsRunning = false;
                    T = 0;
                    // The animation speed stays 0, so the skeleton stays still through death.
                    GetComponent<SkeletonAnimation>().timeScale = 0;
                    GetComponent<HealthBar>().HideHeathBar();
                    Singleton<Gamemanager>.Instance.RemoveStatus(EnemyStates.CharacterStatus.FROZEN, GetComponent<Character>());
                    // A tower has no death of a unit: Health ends the battle when it falls.
                    if (gameObject.tag != StaticDatagame.TowerTag)
                        GetComponent<DeathControllerCharacter>().Death();
                }
                else if (!Singleton<Gamemanager>.Instance.CheckStatus(EnemyStates.CharacterStatus.FROZEN, GetComponent<Character>()))
                {
                    // Another caller removed the FROZEN status, so the freeze ends early.
                    IsRunning = false;
                    T = 0;
                    Singleton<Gamemanager>.Instance.RemoveStatus(EnemyStates.CharacterStatus.FROZEN, GetComponent<Character>());
                    GetComponent<Character>().Data.State.RestorePreviousState();
                    GetComponent<SkeletonAnimation>().timeScale = 1;
                }
            }
            else
            {
                IsRunning = false;
                T = 0;
                Singleton<Gamemanager>.Instance.RemoveStatus(EnemyStates.CharacterStatus.FROZEN, GetComponent<Character>());
                GetComponent<Character>().Data.State.RestorePreviousState();
                GetComponent<SkeletonAnimation>().timeScale = 1;
                
            }
        }
    }

    /// <summary>
    /// A repeat call while frozen replaces the duration but keeps T. For example, 1 s into a 2 s
    /// freeze, Active(3) leaves 2 more seconds.
    /// </summary>
    public void Active(float frozenTime)
    {
        IsRunning = true;
        _frozenTime = frozenTime;
        Singleton<Gamemanager>.Instance.AddStatus(EnemyStates.CharacterStatus.FROZEN, GetComponent<Character>());
        if(GetComponent<Character>().Data.State.CurrentState != EnemyStates.CharacterConditions.Frozen)
        GetComponent<Character>().Data.State.ChangeState(EnemyStates.CharacterConditions.Frozen);
        GetComponent<SkeletonAnimation>().timeScale = 0;
    }
}
