/*
 * Enemy controller that removes its AiEnemyController on Start and drives movement itself every
 * frame.
 */
using UnityEngine;

public class TempFix : EnemyBaseController {
    protected override void Start ()
    {
        base.Start();
        Destroy(gameObject.GetComponent<AiEnemyController>());
    }
    private void Update()
    {      
        // A Normal character starts its move animation and is switched to Moving; in any state it
        // still moves each frame.
        if (GetComponent<Character>().Data.State.CurrentState == EnemyStates.CharacterConditions.Normal)
        {
            PlayMove();
            Move();
            _attackControllerCharacter.Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Moving);
        }
        else
        {
            Move();
        }
    }
}
