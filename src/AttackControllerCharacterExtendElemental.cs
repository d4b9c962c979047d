/*
 * Implements the attack for a unit that is destroyed once its attack animation finishes. Attack
 * sets the aim point and attack flags, switches to Attack, plays the clip and fires the unit's
 * skill at once. A delayed call, timed by Gamemanager's duration for the "Attack" animation, then
 * removes the unit from its side's position list on the current ground and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MEC;

public class AttackControllerCharacterExtendElemental : AttackControllerCharacter
{
    public override void Attack(float x = 0, float y = 0, float speed = 0)
    {
        if (Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Attack)
        {
            return;
        }
        // The aim leads a moving target: x 10, AttackTime 0.5 and speed 2 give 10 - 1.5 × 2 = 7.
        _aimPosition = new Vector3(x - (1f + AttackTime) * speed, y, 0);
        _isFire = true;
        _isCreatAttackEffect = true;
        _isRun = true;
        int n = _animation.AnimationName.Length;
        Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Attack);
        _animation.Attack();
        PlayAbilityStartSfx();

        // If no AnimationName matches AttackName, _countdownTime keeps its earlier value.
        for (int i = 0; i < n; i++)
        {
            if (_animation.AttackName.Equals(_animation.AnimationName[i]))
            {
                _countdownTime = _animation.AnimationDuration[i];
                break;
            }
        }
        // The list key is StaticDatagame.GroundName, the current ground, rather than the unit's
        // own land.
        Timing.CallDelayed(Singleton<Gamemanager>.Instance.GetDurationAnimation("Attack", _animation), () => {
            switch (Character.Data.KindofEnemy)
            {
                case CharacterData.KindOfEnemy.Player:
                    Singleton<Gamemanager>.Instance.PlayerDataPosition[StaticDatagame.GroundName].Remove(transform);
                    break;
                case CharacterData.KindOfEnemy.Enemy:
                    Singleton<Gamemanager>.Instance.EnemyDataPosition[StaticDatagame.GroundName].Remove(transform);
                    break;
            }
            Destroy(gameObject);
        });

        Character.EnemySkillController.ActiveSkill(Character.Data.KindofEnemy);
    }
}
