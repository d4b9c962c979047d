/*
 * Launches one ice crystal from a caster at this target after a delay, and marks the target as
 * affected for a time. Active stores the kind, prefab and time, starts the Update timer that
 * clears _isRunning after activeTime, and schedules the launch. The crystal's damage is set from
 * the caster's attack, and it is fired at this transform.
 */
using MEC;
using UnityEngine;

public class WinterIcreCreamSkillController : MonoBehaviour
{
    bool _isRunning = false;
    float _activeTime = 0f;
    CharacterData.KindOfEnemy _kindOfEnemy;
    float t = 0f;
    GameObject _iceCrystal;

    void Update()
    {
        if (_isRunning)
        {
            if (t < _activeTime)
            {
                t += Time.deltaTime;
            }
            else
            {
                _isRunning = false;
                t = 0;
            }

        }
    }
    public void Active(float activeTime, CharacterData.KindOfEnemy kindOfEnemy, GameObject iceCrystal, float timeDelayCreateCrystal, Vector3 offset, Character root)
    {

        // There is no running check: each call restarts the timer and schedules another launch.
        _isRunning = true;
        _activeTime = activeTime;
        _kindOfEnemy = kindOfEnemy;
        _iceCrystal = iceCrystal;
        Timing.CallDelayed(timeDelayCreateCrystal, () =>
        {
            // Nothing is fired once this target or the caster is gone.
            if (this == null || root == null)
            {
                return;
            }
            // The kind and prefab are read from fields when the delay ends, so a newer Active
            // within that window also decides them for earlier pending launches. Enemy casters
            // spawn the crystal at +offset.x, turned 180 degrees on y; others spawn it at
            // -offset.x, unrotated.
            if (_kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
            {
                var crystal = Instantiate(_iceCrystal, root.transform.localPosition + new Vector3(offset.x, offset.y, offset.z), Quaternion.Euler(0, 180, 0));
                crystal.name = ("crystal");
                crystal.GetComponent<DamageOnTouch>().Character = root;
                crystal.GetComponent<DamageOnTouch>().DamageCaused = (int)root.Data.AttackDamge;
                // The crystal carries root as its owner and is aimed at this transform; root's
                // AiEnemyController target is passed along as well.
                crystal.GetComponent<BulletController>().Fire(root.Data.Direction, root.Data.KindofEnemy, transform, Vector3.zero, false, root.GetComponent<AiEnemyController>()._target);
            }
            else
            {
                var crystal = Instantiate(_iceCrystal, root.transform.localPosition + new Vector3(-offset.x, offset.y, offset.z), Quaternion.identity);
                crystal.name = ("crystal");
                crystal.GetComponent<DamageOnTouch>().Character = root;
                crystal.GetComponent<DamageOnTouch>().DamageCaused = (int)root.Data.AttackDamge;
                crystal.GetComponent<BulletController>().Fire(root.Data.Direction, root.Data.KindofEnemy, transform, Vector3.zero, false, root.GetComponent<AiEnemyController>()._target);
            }
        });
    }
}
