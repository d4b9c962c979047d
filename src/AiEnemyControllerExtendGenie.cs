/*
 * Runs a genie's AI, which heads for its side's tower until its skill has fired and only then
 * targets units and attacks. While activeSkillOnFirst is false, the target is the tower from
 * GetTowerTranform and no attack is made, even in range. During that time ActiveSkill is called on
 * every frame the genie is within distanceCheckTeleport of the tower. This class never sets
 * activeSkillOnFirst, so GetTarget and attacking begin only when some other component sets it
 * true.
 */
using UnityEngine;

public class AiEnemyControllerExtendGenie : AiEnemyController
{
    [HideInInspector]
    public bool activeSkillOnFirst;
    /// <summary>
    /// Compared with Distance between local positions, the same measure used for AttackRange.
    /// </summary>
    public float distanceCheckTeleport = 55;
    protected override void MyUdate()
    {
        if (StaticDatagame.IsPause)
        {
            return;
        }
        if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Dead)
        {
            return;
        }
        if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Frozen)
        {
            return;
        }
        try
        {

            // Before the skill, GetTarget is not consulted at all. Any exception here leaves the
            // tower fallback in finally to supply the target.
            if (!activeSkillOnFirst)
                _target = Singleton<Gamemanager>.Instance.GetTowerTranform(_attackControllerCharacter.Character.Data.KindofEnemy);
            else
                _target = GetTarget(_attackControllerCharacter.Character.Data.TargetLand, _attackControllerCharacter.Character.Data.KindofEnemy);
        }
        catch (System.Exception)
        {
        }
        finally
        {
            if (_target == null)
            {
                _target = Singleton<Gamemanager>.Instance.GetTowerTranform(_attackControllerCharacter.Character.Data.KindofEnemy);
            }
        }
        if (_target == null)
        {
            return;
        }
        if(!activeSkillOnFirst)
        {
            // This check repeats on every frame in range for as long as activeSkillOnFirst stays
            // false.
            if(Distance(_target.localPosition, _tranform.localPosition) < distanceCheckTeleport)
            {
                _attackControllerCharacter.Character.EnemySkillController.ActiveSkill(_attackControllerCharacter.Character.Data.KindofEnemy);
            }
        }
        if (Distance(_target.localPosition, _tranform.localPosition) < _attackControllerCharacter.Character.Data.AttackRange) 
        {
            // Inside AttackRange but before the skill, the else branch runs and the genie idles
            // instead of attacking.
            if (IsAvaiableAttack() && activeSkillOnFirst)
            {
                // The lead value passed to Attack is the target's speed while it is Moving:
                // negated for Enemy units, unchanged for the other side, and 0 when the target is
                // not moving.
                if (_attackControllerCharacter.Character.Data.KindofEnemy == CharacterData.KindOfEnemy.Enemy)
                {
                    if (_target.GetComponent<Character>().Data.State.CurrentState == EnemyStates.CharacterConditions.Moving)
                    {
                        Attack(_target.localPosition.x, _target.localPosition.y, -_target.GetComponent<Character>().Data.Speed);
                    }
                    else
                    {
                        Attack(_target.localPosition.x, _target.localPosition.y, 0);
                    }
                }
                else
                {
                    if (_target.GetComponent<Character>().Data.State.CurrentState == EnemyStates.CharacterConditions.Moving)
                    {
                        Attack(_target.localPosition.x, _target.localPosition.y, _target.GetComponent<Character>().Data.Speed);
                    }
                    else
                    {
                        Attack(_target.localPosition.x, _target.localPosition.y, 0);
                    }
                }
            }
            else
            {     
                if (_attackControllerCharacter.Character.Data.State.CurrentState != EnemyStates.CharacterConditions.Idle && _attackControllerCharacter.Character.Data.State.CurrentState != EnemyStates.CharacterConditions.Attack)
                {

                    Idle();
                    _attackControllerCharacter.Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);

                }
            }

        }
        else
        {
            // Out of range, a Moving genie keeps moving and an Idle one starts walking; other
            // states are left alone.
            if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Moving)
            {
                Move();
            }
            else
            if (_attackControllerCharacter.Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Idle)
            {
                PlayMove();
                Move();
                _attackControllerCharacter.Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Moving);
            }
        }
    }
}
