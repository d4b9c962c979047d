/*
 * Holds the attack type that NecromancerSkillInTarget gives each helper it spawns.
 */
using UnityEngine;

public class NecromancerSkillController : MonoBehaviour
{
    NecromancerSkillInTarget.TypeAttack typeAttack;

    public void InitData(NecromancerSkillInTarget.TypeAttack typeAttack)
    {
        this.typeAttack = typeAttack;
    }
}
