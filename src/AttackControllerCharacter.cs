using MEC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one attack at a time. Attack() starts the clip and arms the flags. The update waits the
/// clip's duration, shows the effect at half time, spawns the bullet after AttackTime, then returns
/// to Idle.
/// </summary>
public class AttackControllerCharacter : CharaterAbility
{
    public Transform BulletPosition; // Vị trí bắn đạn
    public GameObject Bullet; // prefab của real bullet
    #region Effect Attack
    public GameObject AttackEffect;//Hiện effect attack khi đánh
    public float DelayTimeStartEffect;//Thời gian Delay khi đánh xuất hiện vệt đánh
    public float AttackTime;//Thời gian Delay khi đánh xuất hiện sát thương
    #endregion 
    protected bool IsActiveWhenAttack = true;

    protected bool _isRun; // Flag cho biết có đang tấn công hay không
    protected float _time = 0; // đếm thời gian hồi phục sau khi tấn công
    protected float _countdownTime; // khi tấn công cần đợi hồi phục, check animation attack
    protected bool _isFire; // dùng để khởi tạo đạn 
    protected bool _isCreatAttackEffect;// Kiểm tra có tạo effect đánh chưa
    protected Vector3 _aimPosition;
    protected override void Start()
    {
        base.Start();
        Timing.RunCoroutine(UltiGenerics._EmulateUpdate(MyAttackControllerUpdate, this).CancelWith(gameObject));
    }
    protected virtual void MyAttackControllerUpdate()
    {
        if (StaticDatagame.IsPause) return;
        // Pause, Frozen and Dead stop the attack timer mid-swing.
        if(Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Frozen || Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Dead) return;
        if (_isRun) //đương chạy animation đánh
        {
            //Truờng hợp các thông số bị lỗi khi data null
            if(DelayTimeStartEffect > _countdownTime)
            {
                DelayTimeStartEffect = _countdownTime;
            }
            if (AttackTime > _countdownTime)
            {
                AttackTime = _countdownTime;
            }
            //hồi phục lại vị trí ban đầu
            if (_time < _countdownTime)
            {
                _time += Time.deltaTime;
            }
            else
            {
                // End of attack: re-arm the effect, go Idle, and re-arm the single-hit
                // DamageOnTouch children of non-area attackers.
                IsActiveWhenAttack = true;
                _isRun = false;
                _time = 0f;
                Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);
                if (Character.Data.IsAttackInRange == false)// k phai la danh vung
                {
                    Reset();  //Reset Attack
                }
                _animation.Idle();
            }
            // The effect shows once per attack at half the clip; a 0.8 s clip shows it at 0.4 s.
            if (_time >= _countdownTime / 2f)
            {
                if (IsActiveWhenAttack && (AttackEffect != null))
                {
                    IsActiveWhenAttack = false;
                    AttackEffect.SetActive(true);
                    Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Idle);
                }
            }
            //kiểm tra xem có khởi tạo đạn hay không bắt đầu tạo
            if (BulletPosition != null && _time > AttackTime)
            {
                if (_isFire)
                {
                    try
                    {
                        GameObject bullet;
                        // Facing left, the bullet is turned 180° about Y to mirror it.
                        if (Character.Data.Direction == CharacterData.MovingDirection.Right)
                            bullet = Instantiate(Bullet, BulletPosition.position, Quaternion.identity);
                        else
                            bullet = Instantiate(Bullet, BulletPosition.position, Quaternion.Euler(0, 180, 0));
                        // "Arrow" bullets carry MutaneOnTouch, the rest DamageOnTouch; the bool
                        // passed to Fire matches. Damage includes the bonus: AttackDamge 40 with
                        // 0.5 gives 60. The target comes from AiEnemyController._target.
                        if (bullet.tag == "Arrow")
                        {
                            bullet.GetComponent<MutaneOnTouch>().Character = GetComponent<Character>();
                            bullet.GetComponent<MutaneOnTouch>().DamageCaused = (int)(Character.Data.AttackDamge*(1+ Character.IncreaseAttackDamgePercent));
                            bullet.GetComponent<BulletController>().Fire(Character.Data.Direction, Character.Data.KindofEnemy, transform, _aimPosition,true, GetComponent<AiEnemyController>()._target);
                        }
                        else
                        {
                            bullet.GetComponent<DamageOnTouch>().Character = GetComponent<Character>();
                            bullet.GetComponent<DamageOnTouch>().DamageCaused = (int)(Character.Data.AttackDamge * (1 + Character.IncreaseAttackDamgePercent));
                            bullet.GetComponent<BulletController>().Fire(Character.Data.Direction, Character.Data.KindofEnemy, transform, _aimPosition, false, GetComponent<AiEnemyController>()._target);
                        }
                        // The bonus is spent by this shot.
                        Character.IncreaseAttackDamgePercent = 0; //Reset
                    }
                    catch (System.Exception e)
                    {

                    }
                    finally
                    {
                        // Runs even after a failed spawn, so there is no retry within this attack.
                        _isFire = false; //chỉ bắn 1 lần
                    }
                }
            }
        }
    }

    //cách tính vec vị trí thêm tốc độ

    public virtual void Attack(float x = 0, float y = 0, float speed = 0)
    {
        // Calls while an attack runs are ignored, also once the effect at half the clip has set
        // Idle.
        if (Character.Data.State.CurrentState == EnemyStates.CharacterConditions.Attack || _isRun)
        {
            return;
        }
        GetComponent<HealthBar>().HideHeathBar();
        // Critical and poison skills trigger at every attack start.
        if (GetComponent<CriticalSkillController>())
        {
            GetComponent<CriticalSkillController>().Active(GetComponent<Character>().Data.KindofEnemy);
        } if (GetComponent<PoisonSkillIncreaseController>())
        {
            GetComponent<PoisonSkillIncreaseController>().Active(GetComponent<Character>().Data.KindofEnemy);
        }
        //for each animationn in enemy tìm xem có bao nhiêu aniamtion và thời gian từng animation
        if (gameObject.tag == "BuffSupporter")
        {
            if (GetComponent<SkillPassiveBaseController>().ActivePassive() && GetComponent<HealingHealSkillPassiveController>().GetTarget(StaticDatagame.Target, Character.Data.KindofEnemy) != null)
            {
                // Aim point moved back by target speed over (1 + AttackTime) s: x 5, speed 2,
                // AttackTime 0.5 gives 2.
                _aimPosition = new Vector3(x - (1 + AttackTime) * speed, y, 0);
                _isFire = true; //cho biết là đã bắn

                _isCreatAttackEffect = true;

                _isRun = true; //cho biết là đã bắn
                int length = _animation.AnimationName.Length;
                Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Attack); //Thay đổi trạng thái quái
                _animation.PlayAnimationWithName("Attack");
                PlayAbilityStartSfx();// play sfx
                // _countdownTime becomes the duration of AttackName. If no clip matches, the
                // previous attack's value stays.
                for (int i = 0; i < length; i++)
                {
                    if (_animation.AttackName.Equals(_animation.AnimationName[i]))
                    {
                        _countdownTime = _animation.AnimationDuration[i];
                        break;
                    }
                }
                Character.EnemySkillController.ActiveSkill(Character.Data.KindofEnemy);
                GetComponent<HealingHealSkillPassiveController>().Active(Character.Data.KindofEnemy);
            }
            else
            {
                _aimPosition = new Vector3(x - (1 + AttackTime) * speed, y, 0);
                _isFire = true; //cho biết là đã bắn

                _isCreatAttackEffect = true;

                _isRun = true; //cho biết là đã bắn
                int length = _animation.AnimationName.Length;
                Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Attack); //Thay đổi trạng thái quái
                _animation.PlayAnimationWithName("Attack");
                PlayAbilityStartSfx();
                for (int i = 0; i < length; i++)
                {
                    if (_animation.AttackName.Equals(_animation.AnimationName[i]))
                    {
                        _countdownTime = _animation.AnimationDuration[i];
                        break;
                    }
                }
            }
        }
        else
        {
            _aimPosition = new Vector3(x - (1 + AttackTime) * speed, y, 0);
            _isFire = true; //cho biết là đã bắn

            _isCreatAttackEffect = true;

            _isRun = true; //cho biết là đã bắn
            int length = _animation.AnimationName.Length;
            Character.Data.State.ChangeState(EnemyStates.CharacterConditions.Attack); //Thay đổi trạng thái quái
            // Attack() may replace AttackName with a random pick; the lookup below must come after
            // it.
            _animation.Attack();
            PlayAbilityStartSfx();
            for (int i = 0; i < length; i++)
            {
                if (_animation.AttackName.Equals(_animation.AnimationName[i]))
                {
                    _countdownTime = _animation.AnimationDuration[i];
                    break;
                }
            }
            Character.EnemySkillController.ActiveSkill(Character.Data.KindofEnemy);
        }
    
    }
    #region Reset value 
    /// <summary>
    /// Re-arms every child DamageOnTouch for the next attack.
    /// </summary>
    protected void Reset()
    {
        //Get All Damage Object in Children
        DamageOnTouch[] damageOnTouches = GetComponentsInChildren<DamageOnTouch>();
        foreach(DamageOnTouch _damage in damageOnTouches)
        {
            _damage.ResetIsAttackedValue();
        }
    }
    #endregion
    #region Get and check Animation Details
    /// <summary>
    /// Searches names filled by AnimationController.Start; nothing matches before it runs.
    /// </summary>
    protected bool CheckExistAniamtion(int enemyId,string nameAnimation)
    {
        foreach(string name in GetComponent<AnimationController>().AnimationName)
        {
            if(name == nameAnimation)
            {
                return true;
            }
        }
        return false;
    }
    protected float GetDurationAnimation(int enemyId, string AnimationName)
    {
        AnimationController _animationController = GetComponent<AnimationController>();
        for(int i=0;i< _animationController.AnimationName.Length; i++)
        {
            if (_animationController.AnimationName[i] == AnimationName)
            {
                return _animationController.AnimationDuration[i];
            }
        }
        // An unknown clip name gives a duration of 0.
        return 0f;
    }
    #endregion
}
