/*
 * Shared base for unit controllers. Start caches the sibling moving, attack and idle controllers
 * and the transform, and the protected Attack, Move, PlayMove and Idle methods only forward to
 * them. It also supplies target search, two distance measures and the attack cooldown gate that
 * subclasses call from their update loop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemyBaseController : MonoBehaviour
{
    protected MovingControllerCharacter _movingControllerCharacter;
    protected AttackControllerCharacter _attackControllerCharacter;
    protected IdleControllerCharacter _idleControllerCharacter;
    public Transform _target;
    protected Transform _tranform;
    #region Attack demonstration
    private float _timeAttack = 0f; //Thời gian đánh
    public bool IsFirstAttack { get => _isFirstAttack; set => _isFirstAttack = value; }
    public float TimeAttack { get => _timeAttack; set => _timeAttack = value; }

    private bool _isFirstAttack = false;
    #endregion
    /// <summary>
    /// The components are fetched once here; they must sit on the same game object, or the
    /// forwarding methods below fail.
    /// </summary>
    protected virtual void Start()
    {
        _movingControllerCharacter = GetComponent<MovingControllerCharacter>();
        _attackControllerCharacter = GetComponent<AttackControllerCharacter>();
        _idleControllerCharacter = GetComponent<IdleControllerCharacter>();
        _tranform = transform;
    }
    #region AttackController
    protected virtual void Attack(float x = 0, float y = 0, float speed = 0)
    {
        //Attack Animation
        _attackControllerCharacter.Attack(x, y, speed);
    }
    #endregion 
    #region MoveController
    protected virtual void Move()
    {
        _movingControllerCharacter.Move();

    }
    protected virtual void PlayMove()
    {
        _movingControllerCharacter.PlayMove();
    }
    #endregion 
    #region IdleController
    protected virtual void Idle()
    {
        _idleControllerCharacter.PlayIdle();
    }
    #endregion 
    #region GetTarget
    protected virtual Transform GetTarget(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        List<Transform> Result = new List<Transform>();
        if (kindOfEnemy == CharacterData.KindOfEnemy.Player)
        {
            foreach (var targetPos in target) // lấy posittion trackPos
            {
                foreach (Transform pos in Gamemanager.Instance.EnemyDataPosition[targetPos])
                {
                    // Null and destroyed entries in the position table are skipped.
                    if (pos != null)
                    if (_tranform.position.x < pos.position.x)
                    {
                        Result.Add(pos);//Những kẻ địch nằm sau bản thân
                    }
                }
            }
        }
        else if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            foreach (var targetPos in target) // lấy posittion trackPos
            {
                foreach (Transform pos in Gamemanager.Instance.PlayerDataPosition[targetPos])
                {
                    if (pos != null)
                    if (_tranform.position.x > pos.position.x)
                    {
                        Result.Add(pos);//Những kẻ địch nằm sau bản thân
                    }
                }
            }
        }
        Result = Result.OrderByDescending(foe => Value(foe.localPosition, _tranform.localPosition)).ToList();
        // Balloon units take Result[0], the farthest foe after the descending sort; all other
        // units take Last, the nearest. An empty list throws in both cases.
        if (gameObject.tag == "Balloon")
        {
            return Result[0];
        }
        else
        {
            return Result.Last();
        }

    }
    #endregion
    public float Value(Vector2 target, Vector2 position)
    {
        return Mathf.Sqrt(Mathf.Pow(target.x - position.x, 2) + Mathf.Pow(target.y - position.y, 2));
    }
    /// <summary>
    /// Horizontal gap only; Value above is the straight-line distance.
    /// </summary>
    protected float Distance(Vector2 target, Vector2 position)
    {
        return Mathf.Abs(target.x - position.x);
    }

    protected bool IsAvaiableAttack()
    {
        // NoMove units never get the free first attack: the flag is forced on every call, so they
        // always wait out the full cooldown.
        if (gameObject.tag == "NoMove") _isFirstAttack = true;
        if (IsFirstAttack == false) //1st call
        {
            IsFirstAttack = true;
            return true;
        }
        else if (TimeAttack < _attackControllerCharacter.Character.Data.CountDowntime)
        {
            // Time is added only on calls that return false. With CountDowntime 1 and 0.02 s
            // frames, about 50 calls return false before one returns true.
            TimeAttack += Time.deltaTime;
            return false;
        }
        else
        {
            // The timer resets to 0 rather than carrying over, so any time past the cooldown is
            // dropped.
            TimeAttack = 0;
            return true;
        }

    }
}
