/*
 * Marks opposing ranged units near this unit with the OVERRANGE status while it runs. In Start, if
 * the unit's EnemyLevel reaches LevelRquiment, FasterUpdate runs through
 * UltiGenerics._EmulateUpdate in a coroutine cancelled with the GameObject. Each tick within
 * _activeTime starts CheckTarget unless one is waiting. CheckTarget gathers in-range units, keeps
 * only new ones through AddRange, gives each the status and an effect, then waits
 * timeCheckOverRanger. When _activeTime has passed, the status is removed from every tracked unit
 * and the loop stops.
 */
using MEC;
using System.Collections.Generic;
using UnityEngine;

public class OverRangerSkillController : MonoBehaviour
{
    private bool _isRunning;
    [Range(0, 100)]
    public float RateActiveSkill;
    public float RangeActiveSkill;
    [Range(0, 1)]
    public float timeCheckOverRanger;
    public GameObject EffectSkill;
    public float TimeDelayShowEffectSkill;
    public Vector3 OffsetShowEffect;
    /// <summary>
    /// Fixed at 1000 s; t counts up to it.
    /// </summary>
    private float _activeTime = 1000;
    private float t;
    [HideInInspector]
    public List<Transform> targets = new List<Transform>();

    [Header("Level Requiment To Unlock")]
    public IELevelRequiment LevelRquiment = IELevelRequiment.Level1;
    private bool IsDoneCheck;
    private void FasterUpdate()
    {
        if (_isRunning)
        {
            if (t < _activeTime)
            {
                t += Time.deltaTime;
                // CheckTarget sets IsDoneCheck itself and clears it after its wait, so checks are
                // spaced by timeCheckOverRanger; 0.25 gives about four a second.
                if (!IsDoneCheck)
                {
                    Timing.RunCoroutine(CheckTarget(timeCheckOverRanger), "OR");
                }
            }
            else
            {
                _isRunning = false;
                foreach (var item in targets)
                {
                    Singleton<Gamemanager>.Instance.RemoveStatus(EnemyStates.CharacterStatus.OVERRANGE, item.GetComponent<Character>());
                }
                t = 0;
            }
        }
    }

    IEnumerator<float> CheckTarget(float timeDelay)
    {
        IsDoneCheck = true;
        List<Transform> found = GetListTarGet(StaticDatagame.Target, this.GetComponent<Character>().Data.KindofEnemy);
        // AddRange leaves in found only the units not already in targets, so each unit gets its
        // status and effect once.
        AddRange(ref targets, ref found);
        if (found.Count > 0)
        {

            foreach (var item in found)
            {
                if (item)
                {
                    Singleton<Gamemanager>.Instance.AddStatus(EnemyStates.CharacterStatus.OVERRANGE, item.GetComponent<Character>());
                    // The effect appears TimeDelayShowEffectSkill later above the health bar and
                    // is parented to the unit so it follows it; nothing here destroys it.
                    Timing.CallDelayed(TimeDelayShowEffectSkill, () =>
                    {
                        GameObject go = Instantiate(EffectSkill, item.GetComponent<HealthBar>().HealthBarOffset + item.position + OffsetShowEffect, Quaternion.identity);
                        go.transform.SetParent(item, true);
                        go.name = "OverRanger";
                    });
                }
            }
        }
        yield return Timing.WaitForSeconds(timeDelay);
        IsDoneCheck = false;
    }

    protected List<Transform> GetListTarGet(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> returnList = new List<Transform>();
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (string lane in target)
            {
                foreach (var unit in Singleton<Gamemanager>.Instance.EnemyDataPosition[lane])
                {
                    // Only units whose AttackControllerCharacter has a Bullet count, and towers
                    // are excluded; the range test includes the boundary.
                    if ((Value(unit.position, transform.position) <= RangeActiveSkill) && unit.gameObject.tag != StaticDatagame.TowerTag && unit.GetComponent<AttackControllerCharacter>().Bullet != null)
                    {
                        returnList.Add(unit);
                    }
                }
            }
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (string lane in target)
            {
                foreach (var unit in Singleton<Gamemanager>.Instance.PlayerDataPosition[lane])
                {
                    if (Value(unit.position, transform.position) <= RangeActiveSkill && unit.gameObject.tag != StaticDatagame.TowerTag && unit.GetComponent<AttackControllerCharacter>().Bullet != null)
                    {
                        returnList.Add(unit);
                    }
                }
            }
        }
        return returnList;
    }

    /// <summary>
    /// Distance in the XY plane, ignoring z: points 3 apart on X and 4 apart on Y give 5.
    /// </summary>
    float Value(Vector2 target, Vector2 position)
    {
        return (target - position).magnitude;
    }

    private void Start()
    {

        if (this.GetComponent<Character>().Data.EnemyLevel >= (int)LevelRquiment)
        {
            _isRunning = true;
            t = 0;
            targets = new List<Transform>();
            Timing.RunCoroutine(UltiGenerics._EmulateUpdate(FasterUpdate, this).CancelWith(gameObject));
        }
    }

    /// <summary>
    /// Drops destroyed entries from A. Each new non-null item of B is then added to A, and items A
    /// already holds are removed from B. With A = [X] and B = [X, Y], A becomes [X, Y] and B
    /// becomes [Y].
    /// </summary>
    public void AddRange(ref List<Transform> A, ref List<Transform> B)
    {
        foreach (var item in A.ToArray())
        {
            if (item == null)
            {
                A.Remove(item);
            }
        }
        foreach (var item in B.ToArray())
        {
            if (item != null)
            {
                if (!UltiGenerics.ExistInList(item, A))
                {
                    A.Add(item);
                }
                else
                {
                    B.Remove(item);
                }
            }
        }
    }
}
