using UnityEngine;

/// <summary>
/// Base of a unit's passive skill: ActivePassive rolls RateSkillPassive, Active is what the skill
/// does, and PlayAnimPassive plays the skill's clip.
/// </summary>
public class SkillPassiveBaseController : MonoBehaviour
{
    [Header("Passive")]
    [Range(0, 100)]
    public float RateSkillPassive;
    public string AnimationPassive;
    public AudioClip audioClip;

    protected CharacterData.KindOfEnemy KindOfEnemy;

    public virtual void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
    }

    public bool ActivePassive()
    {
        return UltiGenerics.RandomMinTwice(RateSkillPassive);
    }

    protected void PlayAnimPassive()
    {
        GetComponent<AnimationController>().PlayAnimationWithName(AnimationPassive);
    }

    /// <summary>
    /// Euclidean distance; (3,4) against (0,0) gives 5.
    /// </summary>
    protected float Value(Vector2 target, Vector2 position)
    {
        return Vector2.Distance(target, position);
    }
}
