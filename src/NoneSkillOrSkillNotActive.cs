/*
 * Skill that adds no behavior of its own and leaves activation to the base class.
 */
using UnityEngine;

public class NoneSkillOrSkillNotActive : SkillBaseController
{
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        base.Active(kindOfEnemy);
    }
}
