using UnityEngine;

/// <summary>
/// A unit on the battlefield (towers and spells included): its data, the one-shot attack bonus and
/// its skill.
/// </summary>
public class Character : MonoBehaviour
{
    public CharacterData Data;

    /// <summary>
    /// Extra damage for the next hit only, as a fraction: 0.5 makes 40 into 60. The hit resets it.
    /// </summary>
    [HideInInspector]
    public float IncreaseAttackDamgePercent;

    /// <summary>
    /// The unit's skill; units without one carry NoneSkillOrSkillNotActive.
    /// </summary>
    public SkillBaseController EnemySkillController
    {
        get { return GetComponent<SkillBaseController>(); }
    }
}
