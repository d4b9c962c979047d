/*
 * Casts a wind that, after a countdown, sweeps along the lane, freezing and carrying characters of
 * the other kind. Active sets the direction and target point from the caster's side and starts the
 * run. Update waits out the caster's CountDowntime, then moves one step per frame and drags every
 * caught character by the same step through RunEffect. Once the target is reached or passed, a
 * single delayed call releases them in EndlessWindSpell and destroys the spell.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using MEC;

public class WindSpell : BaseSpell
{
    [HideInInspector]
    public Vector2 Target;
    /// <summary>
    /// Set by Active to Vector3.right for a Player caster and Vector3.left for an Enemy caster;
    /// Update compares its x with exactly 1 and -1.
    /// </summary>
    public Vector3 _direction;

    private bool _isActive;
    private Transform _transform;
    private BoxCollider2D _box;
    public float TimeBettwenTwiceAttack;

    private float _runTime;
    private Run Runable;
    private List<Transform> attach = new List<Transform>();
    protected const int ID_ENEMY_WINDSPELL = 11;
    /// <summary>
    /// Set once the end has been scheduled, so the release is queued only once and movement stops.
    /// </summary>
    protected bool isStopMoving;
    /// <summary>
    /// Spell data Property2; the release happens TimeKeep minus defaultTimeMove seconds after
    /// stopping, for example 5 - 3 = 2 s.
    /// </summary>
    private float TimeKeep;
    private const int defaultTimeMove = 3;

    public float OffsetX = 10.0f;
    protected void Update()
    {
        if (_isRunning)
        {
            _runTime += Time.deltaTime;
            if (!_isActive)
            {
                _time += Time.deltaTime;
                // The hit box stays off until the countdown ends, so nothing is caught before the
                // wind starts to move.
                if (_time > _character.Data.CountDowntime)
                {
                    _isActive = true;
                    _box.enabled = true;
                }
            }
            else
            {
                Vector3 step = _character.Data.Speed * Time.deltaTime * _direction;
                // Snaps onto the target when the remaining distance is shorter than this frame's
                // step, instead of stepping past it.
                if ((Target - (Vector2)_transform.position).magnitude < step.magnitude)
                {
                    _transform.position = Target;
                    if (!isStopMoving)
                    {
                        isStopMoving = true;
                        Timing.CallDelayed(TimeKeep - defaultTimeMove, () =>
                        {
                            EndlessWindSpell();
                            Destroy(gameObject);
                        });
                    }
                }

                // Also catches the case where the spell is already beyond the target along its
                // direction of travel.
                if (_direction.x == 1)
                {
                    if (_transform.position.x > Target.x && !isStopMoving)
                    {
                        isStopMoving = true;
                        Timing.CallDelayed(TimeKeep - defaultTimeMove, () =>
                        {
                            EndlessWindSpell();
                            Destroy(gameObject);
                        });
                    }
                }

                else if (_direction.x == -1)
                {
                    if (_transform.position.x < Target.x && !isStopMoving)
                    {
                        isStopMoving = true;
                        Timing.CallDelayed(TimeKeep - defaultTimeMove, () =>
                        {
                            EndlessWindSpell();
                            Destroy(gameObject);
                        });
                    }
                }

                if (!isStopMoving)
                {
                    _transform.position += step;
                    RunEffect(step);
                }
            }
        }
    }

    /// <summary>
    /// Works on a copy of attach, so entries can be removed inside the loop. Living characters go
    /// back to Moving with the run animation, those at zero health or below are set Dead with the
    /// death animation, and destroyed or throwing entries are dropped.
    /// </summary>
    void EndlessWindSpell()
    {
        foreach (var c in attach.ToArray())
        {
            try
            {
                transform.gameObject.GetComponent<Character>().Data.State.RestorePreviousState();
                if (c != null)
                {
                    if (c.GetComponent<Character>().Data.CurrentHealth > 0)
                    {
                        c.gameObject.GetComponent<Character>().Data.State.ChangeState(EnemyStates.CharacterConditions.Moving);
                        c.gameObject.GetComponent<AnimationController>().PlayRun();
                    }
                    else
                    {
                        c.gameObject.GetComponent<Character>().Data.State.ChangeState(EnemyStates.CharacterConditions.Dead);
                        c.gameObject.GetComponent<AnimationController>().PlayDeath(true);
                    }
                }
                else
                {
                    attach.Remove(c);
                }
            }
            catch (System.Exception)
            {
                attach.Remove(c);
            }
        }
    }

    /// <summary>
    /// Ignores tower, attack-box and spell colliders, characters of the caster's kind and dead
    /// ones; each new one is recorded once and frozen until EndlessWindSpell releases it.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == StaticDatagame.TowerTag || other.gameObject.tag == StaticDatagame.BoxAttackTag || other.gameObject.tag == "Spell")
        {
            return;
        }

        if (_character.Data.KindofEnemy == other.gameObject.GetComponent<Character>().Data.KindofEnemy)
        {
            return;
        }
        if (other.gameObject.GetComponent<Character>().Data.State.CurrentState == EnemyStates.CharacterConditions.Dead)
        {
            return;
        }
        if (!attach.Contains(other.gameObject.transform))
        {
            attach.Add(other.gameObject.transform);
            other.gameObject.GetComponent<Character>().Data.State.ChangeState(EnemyStates.CharacterConditions.Frozen);
        }
    }

    public override void Active(Vector2 vec, CharacterData.KindOfEnemy kindOfEnemy)
    {
        base.Active(vec, kindOfEnemy);
        _box = GetComponent<BoxCollider2D>();
        _box.enabled = false;

        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            _direction = Vector3.right;
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            _direction = Vector3.left;
        }
        _transform = transform;

        TimeKeep = Singleton<Gamemanager>.Instance.DataSpellCard[ID_ENEMY_WINDSPELL][_character.Data.EnemyLevel - 1].Property2;

        if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            // Target x is OffsetX from the other side's start point, added for Enemy casts and
            // subtracted for Player casts, at this object's y, minus vec. With StartPointPlayer.x
            // = -8, OffsetX 10, y 1 and vec (0,0), an Enemy cast aims for (2, 1).
            Target = new Vector2(Singleton<Gamemanager>.Instance.StartPointPlayer.x + OffsetX, _transform.position.y) - vec;
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            Target = new Vector2(Singleton<Gamemanager>.Instance.StartPointEnemy.x - OffsetX, _transform.position.y) - vec;
        }

        _isRunning = true;

        if (sound != null)
        {
            SoundManager.Instance.PlaySound(sound, _transform.position, false);
        }
    }
    /// <summary>
    /// Moves each caught character by the spell's step; null entries are skipped and errors are
    /// ignored per character.
    /// </summary>
    private void RunEffect(Vector3 vec)
    {
        foreach (var c in attach)
        {
            try
            {
                if (c != null)
                {
                    c.position += vec;
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
