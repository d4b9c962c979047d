using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of a unit's active skill. The unit's attack calls ActiveSkill; a skill overrides Active,
/// usually firing on every TimetoActiveSkill-th call (100 / ActiveSkillPercent) and aiming with
/// GetTarget or GetListTarGet. The base skill does nothing, and its target search takes the foes
/// in the Target lanes within GetTargetListRange.
/// </summary>
public class SkillBaseController : MonoBehaviour
{
    [Header("Skill")]
    [Range(0, 100)]
    public float ActiveSkillPercent;
    public float GetTargetListRange;
    public List<string> Target = new List<string>(StaticDatagame.Target);
    public AudioClip audioClip;
    public GameObject SkillEffect;
    public Vector3 OffSetVector;
    public GameObject SkillEffectOnTarget;
    public Vector3 OffSetVectorOnTarget;

    protected int TimetoActiveSkill;
    protected int t; // calls counted toward TimetoActiveSkill

    public void ActiveSkill(CharacterData.KindOfEnemy kindOfEnemy)
    {
        Active(kindOfEnemy);
    }

    public virtual void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
    }

    /// <summary>
    /// The nearest foe within GetTargetListRange, or null when there is none.
    /// </summary>
    protected virtual Transform GetTarget(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        return GetListTarGet(target, kindOfEnemy).OrderBy(foo => Value(foo.position, transform.position)).FirstOrDefault();
    }

    /// <summary>
    /// Player skills search EnemyDataPosition and Enemy skills PlayerDataPosition, one list per lane
    /// in target; a foe exactly at GetTargetListRange counts.
    /// </summary>
    protected virtual List<Transform> GetListTarGet(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> listTransform = new List<Transform>();
        foreach (var lane in target)
        {
            var foes = kindOfEnemy == CharacterData.KindOfEnemy.Player ? Gamemanager.Instance.EnemyDataPosition[lane] : Gamemanager.Instance.PlayerDataPosition[lane];
            foreach (var foe in foes)
            {
                if (Value(foe.position, transform.position) <= GetTargetListRange)
                {
                    listTransform.Add(foe);
                }
            }
        }
        return listTransform;
    }

    /// <summary>
    /// Euclidean distance; (3,4) against (0,0) gives 5.
    /// </summary>
    protected float Value(Vector2 target, Vector2 position)
    {
        return Vector2.Distance(target, position);
    }
}
