/*
 * GetTarget walks every lane named in the list through the Gamemanager position table of the given
 * side. It keeps units not tagged BuffSupporter or tower whose Value from this unit is below
 * MinLengthtoActive, and returns the one with the smallest Value, or null. Active uses
 * StaticDatagame.Target as the lane list and does nothing on null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Active heals the ally GetTarget finds within MinLengthtoActive by the unit's attack damage.
/// </summary>
public class HealingHealSkillPassiveController : SkillPassiveBaseController
{
    [Tooltip("Same value properti MinLenghtActive Of Skill HealthTarget")]
    public float MinLengthtoActive;

    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        Transform target = GetTarget(StaticDatagame.Target, kindOfEnemy);
        if (target != null)
        {
            // The heal amount is this unit's own AttackDamge.
            target.GetComponent<Health>().Revive(GetComponent<Character>().Data.AttackDamge, kindOfEnemy);
        }
    }

    public Transform GetTarget(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> candidates = new List<Transform>();
        // A side other than Enemy or Player leaves the list empty, so the result is null.
        if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (var lane in target)
            {
                foreach (Transform item in Singleton<Gamemanager>.Instance.EnemyDataPosition[lane])
                {
                    if (item.gameObject.tag != "BuffSupporter" &&
                        item.gameObject.tag != StaticDatagame.TowerTag && 
                        (Value(transform.position, item.position) < MinLengthtoActive))
                    {
                        candidates.Add(item);
                    }
                }
            }
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (var lane in target)
            {
                foreach (Transform item in Singleton<Gamemanager>.Instance.PlayerDataPosition[lane])
                {
                    if (item.gameObject.tag != "BuffSupporter" &&
                        item.gameObject.tag != StaticDatagame.TowerTag && 
                        (Value(transform.position, item.position) < MinLengthtoActive))
                    {
                        candidates.Add(item);
                    }
                }
            }
        }

        if (candidates.Count == 0)
        {
            return null;
        }

        // Sorting by descending Value and then taking Last gives the smallest: Values 3, 1, 2 sort
        // to 3, 2, 1 and the unit at 1 is chosen. The filter uses world positions, but this sort
        // uses local ones.
        candidates = candidates.OrderByDescending(unit => Value(unit.localPosition, transform.localPosition)).ToList();
        return candidates.Last();
    }
}
