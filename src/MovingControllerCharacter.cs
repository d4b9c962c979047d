/*
 * Moves a character along its facing direction on each call to Move. While the state is Moving, it
 * plays the movement sound every TimeToPlayAudio seconds, and Reset restarts that timer.
 */
using UnityEngine;

public class MovingControllerCharacter : CharaterAbility
{
    public float TimeToPlayAudio;
    protected float _time;
    protected Transform _transform;
    [HideInInspector] public float Speed = 1f;
    
    protected override void Start()
    {
        _transform = transform;
        base.Start();
    }

    protected virtual void Update()
    {
        if (Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Frozen)
        {
            return;
        }
        if (Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Moving)
        {
            if (_time < TimeToPlayAudio)
            {
                _time += Time.deltaTime;
            }
            else
            {
                PlayAbilityStartSfx();
                // Subtracting keeps the overshoot: TimeToPlayAudio 0.5 and _time 0.52 leave 0.02.
                _time -= TimeToPlayAudio;
            }
        }
    }

    public virtual void Move()
    {
        // Direction 0 moves right and any other value moves left. The step is scaled by deltaTime,
        // so distance per second does not depend on frame rate.
        if(Character.Data.Direction==0)
        _transform.localPosition += Character.Data.Speed * Vector3.right * Time.deltaTime;
        else
        _transform.localPosition += Character.Data.Speed * Vector3.left * Time.deltaTime;
    }

    public virtual void PlayMove()
    {
        _animation.PlayRun();
    }
    public virtual void PlayMove2()
    {
        GetComponent<AnimationBallonController>().PlayRun2();
    }

    public void Reset()
    {
        _time = 0;
    }
}
