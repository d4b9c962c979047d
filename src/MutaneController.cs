/*
 * Turns a unit to another side for a set time and then turns it back. Start records the unit's
 * side, direction and attack damage, and Active relies on these having been recorded. Active,
 * called on a hit, stores the duration and reduction, applies the new side and direction with
 * damage cut from the recorded value, mirrors the unit, and shows an optional effect. Update
 * advances t; once t reaches the duration with the unit alive, it restores the recorded values,
 * moves the unit back into its own GroundName list and mirrors it again. The move into the
 * converting side's list is done by the caller before Active.
 */
using DG.Tweening;
using MEC;
using UnityEngine;

public class MutaneController : MonoBehaviour
{
    private float _activeTime;
    /// <summary>
    /// Seconds since the last Active; reset to 0 there and again on restore.
    /// </summary>
    private float t;
    private float DefaultDamage;
    private float DameReduction;
    private bool _isRunning;
    private GameObject Effect;
    private Character _character;
    private CharacterData.KindOfEnemy DefaultKind;
    private CharacterData.MovingDirection DefaultDirection;
    /// <summary>
    /// Defaults are taken once, so later restores and damage cuts always start from the values held
    /// at Start.
    /// </summary>
    private void Start()
    {
        _character = GetComponent<Character>();
        DefaultDamage = _character.Data.AttackDamge;
        DefaultDirection = _character.Data.Direction;
        DefaultKind = _character.Data.KindofEnemy;
    }
    private void _Reset()
    {
        _character.Data.AttackDamge = DefaultDamage;
        _character.Data.Direction = DefaultDirection;
        _character.Data.KindofEnemy = DefaultKind;
    }
    private void Update()
    {
        if(_isRunning)
        {
            if (t < _activeTime)
            {
                t += Time.deltaTime;
            }
            else
            {
                // A unit at zero health is left converted, and Update keeps checking it each
                // frame.
                if(GetComponent<Character>().Data.CurrentHealth > 0)
                {
                    // A unit struck back to its own side meanwhile is already in that side's list
                    // and facing its way, so only its data is restored.
                    bool isAway = _character.Data.KindofEnemy != DefaultKind;
                    _Reset();
                    if (isAway)
                    {
                        // _Reset has already put back the default side. So a unit whose default is
                        // Enemy moves from the Player list to the Enemy list, and the reverse for
                        // Player.
                        if(_character.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
                        {
                            Singleton<Gamemanager>.Instance.PlayerDataPosition[StaticDatagame.GroundName].Remove(transform);
                            Singleton<Gamemanager>.Instance.EnemyDataPosition[StaticDatagame.GroundName].Add(transform);
                        }
                        else
                        {
                            Singleton<Gamemanager>.Instance.EnemyDataPosition[StaticDatagame.GroundName].Remove(transform);
                            Singleton<Gamemanager>.Instance.PlayerDataPosition[StaticDatagame.GroundName].Add(transform);

                        }
                        // Mirrors the body, its last child and the bubble, undoing the flip made
                        // in MutaneEnemy; any scale x other than exactly 1 is set to 1.
                        if(transform.localScale.x == 1)
                        {
                            transform.localScale = new Vector3(-1, 1, 1);
                            _character.transform.GetChild(_character.transform.childCount - 1).localScale = new Vector3(-1, 1, 1);
                            _character.GetComponent<BubbleShowController>().Bubble.transform.localScale = new Vector3(-1, 1, 1);
                        }
                        else
                        {
                            transform.localScale = new Vector3(1, 1, 1);
                            _character.transform.GetChild(_character.transform.childCount - 1).localScale = new Vector3(1, 1, 1);
                            _character.GetComponent<BubbleShowController>().Bubble.transform.localScale = new Vector3(1, 1, 1);
                        }
                    }
                    _isRunning = false;
                    t = 0;
                }
            }
        }
    }
    void MutaneEnemy(CharacterData.KindOfEnemy kindOfEnemy, CharacterData.MovingDirection direction)
    {
        this._character.Data.KindofEnemy = kindOfEnemy;
        // DameReduction is a percent: a recorded damage of 100 with a reduction of 30 gives 70.
        this._character.Data.AttackDamge = DefaultDamage * (1-DameReduction/100);
        this._character.Data.Direction = direction;
        if(transform.localScale.x == 1)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            _character.transform.GetChild(_character.transform.childCount - 1).localScale = new Vector3(-1, 1, 1);
            _character.GetComponent<BubbleShowController>().Bubble.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
            _character.transform.GetChild(_character.transform.childCount - 1).localScale = new Vector3(1, 1, 1);
            _character.GetComponent<BubbleShowController>().Bubble.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    public void Active(float activeTime ,float damageReduction,GameObject Effect ,CharacterData.KindOfEnemy _kindOfEnemy, CharacterData.MovingDirection _direction)
    {
        // Resetting t means a new hit restarts the full duration.
        this._isRunning = true;
        this.t = 0;
        this._activeTime = activeTime;
        this.DameReduction = damageReduction;
        this.Effect = Effect;
        MutaneEnemy(_kindOfEnemy, _direction);
        // The effect sits at the health bar offset and is turned 180 degrees about Y for the Enemy
        // side. It is destroyed 0.2 s before the duration ends.
        if (Effect != null)
        {
            if (_kindOfEnemy == CharacterData.KindOfEnemy.Player)
            {
                GameObject go = Instantiate(Effect, transform.position  + this.GetComponent<HealthBar>().HealthBarOffset, Quaternion.identity);
                go.transform.SetParent(transform);
                Timing.CallDelayed(activeTime - 0.2f, () =>
                {
                    Destroy(go);
                });
            }
            else
            {
                GameObject go = Instantiate(Effect, transform.position + this.GetComponent<HealthBar>().HealthBarOffset, Quaternion.Euler(0, 180, 0));
                go.transform.SetParent(transform);
                Timing.CallDelayed(activeTime - 0.2f, () =>
                {
                    Destroy(go);
                });
            }
        }
    } 
}
