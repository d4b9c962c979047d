using UnityEngine;

/// <summary>
/// Marks a shot as a bullet: its hits play the hit sound and are softened by
/// DefenceAttackMagicSkillController.
/// </summary>
public class BulletIdentifier : MonoBehaviour
{
}
