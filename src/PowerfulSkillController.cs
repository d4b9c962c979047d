/*
 * Applies and reverts a timed stat buff on one character. Start caches the base damage, speed,
 * Spine timeScale and cooldown. Active raises the flagged stats from those cached bases and
 * registers POWERFUL with Gamemanager. Update ends the buff when activeTime passes or the status
 * is cleared elsewhere, and ending restores only the stats whose flags were set.
 */
using UnityEngine;
using Spine.Unity;
public class PowerfulSkillController : MonoBehaviour
{
    //current stats
    bool _isRunning = false;
    float _activeTime;
    float IncreaseRate;
    private Vector2 _direction;
    float t = 0.0f;
    CharacterData.KindOfEnemy _kindOfEnemy;
    float defaultDamage;
    float defaultMoveSpeed;
    float defaultAttackAnimationSpeed;
    float defaultCooldownAttackSpeed;
    bool isIncreaseDame = false;
    bool isIncreaseMoveSpeed = false;
    bool isIncreaseAttackSpeed = false;
    bool isDecreaseCooldownAttackSpeed = false;
    Character _character;
    /// <summary>
    /// The bases are read once here: every buff scales from them and every end writes them back.
    /// Active needs _character, which this method sets.
    /// </summary>
    private void Start()
    {
        _character = GetComponent<Character>();
        defaultDamage = _character.Data.AttackDamge;
        defaultMoveSpeed = _character.Data.Speed;
        defaultAttackAnimationSpeed = GetComponent<SkeletonAnimation>().timeScale;
        defaultCooldownAttackSpeed = _character.Data.CountDowntime;
    }
    private void Update()
    {
        if (_isRunning)
        {
            if (t < _activeTime)
            {
                t += Time.deltaTime;
                // If other code clears the status, the buff ends early and the "powerful" child is
                // removed; the timeout path leaves that child alone.
                if (!Gamemanager.Instance.CheckStatus(EnemyStates.CharacterStatus.POWERFUL, GetComponent<Character>()))
                {
                    Transform effect = transform.Find("powerful");
                    if (effect != null)
                    {
                        Destroy(effect.gameObject);
                    }
                    ResetDataEndPowerful();
                }

            }
            else
            {
                ResetDataEndPowerful();
            }
        }
    }
    void ResetDataEndPowerful()
    {
        Gamemanager.Instance.RemoveStatus(EnemyStates.CharacterStatus.POWERFUL, _character);
        _isRunning = false;
        t = 0.0f;
        // The flags still hold the values of the buff that is ending, so only the stats it raised
        // are restored.
        if (isIncreaseDame)
        {
            _character.Data.AttackDamge = defaultDamage;
        }
        if (isIncreaseMoveSpeed)
        {
            _character.Data.Speed = defaultMoveSpeed;
        }
        if (isIncreaseAttackSpeed)
        {
            GetComponent<SkeletonAnimation>().timeScale = defaultAttackAnimationSpeed;
            GetComponent<AnimationController>().UpdateAnimationDuration();
        }
        if (isDecreaseCooldownAttackSpeed)
        {
            _character.Data.CountDowntime = defaultCooldownAttackSpeed;
        }
    }    
    public void Active(float activeTime, float increaseRate, CharacterData.KindOfEnemy kind, float increaseMoveSpeed,float increaseAttackSpeed,bool isIncreaseDame,bool isIncreaseMoveSpeed,bool isIncreaseAttackSpeed,bool isDecreaseCooldownAttackSpeed,float decreaseCooldown)
    {
        // Reapplication first ends the running buff, so POWERFUL is removed and then added again
        // below.
        if (_isRunning)
        {
            Transform effect = transform.Find("powerful");
            if (effect != null)
            {
                Destroy(effect.gameObject);
            }
            // The buff running ends here: its raised stats go back before the new one's flags replace its own.
            ResetDataEndPowerful();
        }
        _isRunning = true;
        _activeTime = activeTime;
        IncreaseRate = increaseRate;
        _kindOfEnemy = kind;
        this.isIncreaseDame = isIncreaseDame;
        this.isIncreaseMoveSpeed = isIncreaseMoveSpeed;
        this.isIncreaseAttackSpeed = isIncreaseAttackSpeed;
        this.isDecreaseCooldownAttackSpeed = isDecreaseCooldownAttackSpeed;
        Gamemanager.Instance.AddStatus(EnemyStates.CharacterStatus.POWERFUL, GetComponent<Character>());
        if (isIncreaseDame)
        {
            // Multipliers apply to the bases, not to current stats, so buffs never compound. For
            // example, base 40 with increaseRate 25 gives 50 however often the buff is reapplied.
            _character.Data.AttackDamge = defaultDamage * (1 + increaseRate/100);
        }
        if (isIncreaseMoveSpeed)
        {
            _character.Data.Speed = defaultMoveSpeed * (1 + increaseMoveSpeed / 100);
        }
        if (isIncreaseAttackSpeed)
        {
            GetComponent<SkeletonAnimation>().timeScale = defaultAttackAnimationSpeed * (1 + increaseAttackSpeed / 100);
            GetComponent<AnimationController>().UpdateAnimationDuration();
        }
        if (isDecreaseCooldownAttackSpeed)
        {
            // The cooldown shrinks instead of growing: base 2 with decreaseCooldown 30 gives 2 ×
            // 0.7 = 1.4.
            _character.Data.CountDowntime = defaultCooldownAttackSpeed * (1 - decreaseCooldown / 100);
        }        
    }
}
