using UnityEngine;

/// <summary>
/// Base of a unit's abilities (moving, attacking, idling, dying): finds the unit's Character and
/// AnimationController in Start and plays the ability's start sound.
/// </summary>
public class CharaterAbility : MonoBehaviour
{
    public AudioClip AbilityStartSfx;

    protected AnimationController _animation;

    public Character Character { get; protected set; }

    protected virtual void Start()
    {
        Character = GetComponent<Character>();
        _animation = GetComponent<AnimationController>();
    }

    protected void PlayAbilityStartSfx()
    {
        if (AbilityStartSfx != null)
        {
            Singleton<SoundManager>.Instance.PlaySound(AbilityStartSfx, transform.position);
        }
    }
}
