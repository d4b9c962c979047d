using UnityEngine;

/// <summary>
/// Lets a unit of at least LevelRquiment take DameMagicReduction percent less from bullets;
/// DamageOnTouch applies it.
/// </summary>
public class DefenceAttackMagicSkillController : MonoBehaviour
{
    [Range(0, 100)]
    public float DameMagicReduction;

    [Header("Level Requiment To Unlock")]
    public IELevelRequiment LevelRquiment = IELevelRequiment.Level1;
}
