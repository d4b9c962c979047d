/*
 * Moves the miner unit with its speed scaled by SpeedMoveinGround while underground, and plays a
 * step sound at a fixed interval while Moving.
 */
using UnityEngine;

public class MovingControllerCharacterExtendMiner : MovingControllerCharacter
{
    public float SpeedMoveinGround;
    public string animationMove2 = "Move2";
    protected override void Update()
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
                // Subtracting keeps the overshoot, so the sounds stay spaced TimeToPlayAudio apart
                // on average.
                _time -= TimeToPlayAudio;
            }
        }
    }

    public override void Move()
    {
        // Once the unit has surfaced the multiplier is overwritten with 1 and stays 1. Example:
        // Speed 2, multiplier 3 and deltaTime 0.02 move the unit 0.12 per frame.
        if (!GetComponent<AiEnemyControllerExtenMiner>().IsInGround)
        {
            SpeedMoveinGround = 1;
        }
        if (Character.Data.Direction == CharacterData.MovingDirection.Left)
        {
            _transform.localPosition += Character.Data.Speed * Vector3.right * Time.deltaTime* SpeedMoveinGround;
        }
        else
        {
            _transform.localPosition += Character.Data.Speed * Vector3.left * Time.deltaTime* SpeedMoveinGround;

        }
    }

    public override void PlayMove2()
    {
        _animation.PlayAnimationWithName(animationMove2);
    }
}
