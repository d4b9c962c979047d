/*
 * Gives a character a timed window in which hits from opposing attack boxes may be reflected at
 * the attacker. Active opens the window and registers the ANTIDAMAGE status. Update ends the
 * window when time runs out, removing the status. It also ends the window as soon as it finds the
 * status cleared elsewhere, and then destroys the child named "Anti" as well. While IsStillAnti is
 * set, trigger contacts pass a tag and side filter before GetAntiAtack rolls the chance and deals
 * a share of the attacker's damage.
 */
using MEC;
using UnityEngine;
public class AntiDamageSkillController : MonoBehaviour
{
    
    private bool _isRunning;

    private float _activeTime;
    
    private float AntiRateActive; //ti le anti dame
    private Vector2 _direction;

    /// <summary>
    /// Seconds elapsed in the window; reset only when the window ends, never by Active.
    /// </summary>
    private float t;

    private float RatioDamageAnti;

    [HideInInspector]public bool IsStillAnti;

    CharacterData.KindOfEnemy _kindOfEnemy;

    private void Update()
    {
        if (_isRunning)
        {
            if (t < _activeTime)
            {
                t += Time.deltaTime;

                if (!Gamemanager.Instance.CheckStatus(EnemyStates.CharacterStatus.ANTIDAMAGE, this.GetComponent<Character>()))
                {
                    _isRunning = false;
                    IsStillAnti = false;
                    t = 0;
                    var antiEffect = transform.Find("Anti");
                    if (antiEffect != null)
                    {
                        Destroy(antiEffect.gameObject);
                    }
                }

            }
            else
            {
                _isRunning = false;
                IsStillAnti = false;
                Gamemanager.Instance.RemoveStatus(EnemyStates.CharacterStatus.ANTIDAMAGE, this.GetComponent<Character>());
                t = 0;
            }
        }
    }
    
    /// <summary>
    /// Calling this during a running window keeps the elapsed t, so the new activeTime counts from
    /// the first start.
    /// </summary>
    public void Active(float activeTime, float antiRateActive, float RatioDamageAnti, CharacterData.KindOfEnemy kindOfEnemy)
    {
        _isRunning = true;
        IsStillAnti = true;
        _activeTime = activeTime;
        this.AntiRateActive = antiRateActive;
        this.RatioDamageAnti = RatioDamageAnti;
        this._kindOfEnemy = kindOfEnemy;
        Gamemanager.Instance.AddStatus(EnemyStates.CharacterStatus.ANTIDAMAGE, this.GetComponent<Character>());
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (IsStillAnti)
        {
            if (collision.gameObject.tag != StaticDatagame.BoxAttackTag)
            {
                return;
            }

            // Sides are compared through the attacker's Character found on the attack box's
            // parents, so friendly hits never reflect.
            if (collision.gameObject.GetComponentInParent<Character>().Data.KindofEnemy == this.gameObject.GetComponent<Character>().Data.KindofEnemy )
            {
                return;
            }
            GetAntiAtack(collision);
        
        
        }
        
    }

    private void GetAntiAtack(Collider2D collision)
    {
        if (!collision.GetComponent<DamageOnTouch>().IsAttacked)
        {
            if (UltiGenerics.RandomMinTwice(AntiRateActive))
            {
                // Example: RatioDamageAnti 30 and attacker AttackDamge 45 give 13.5; Damage takes
                // 13 after the int cast, while the floating text is given 13.5.
                float reflectedDamage = (RatioDamageAnti/100f) * collision.gameObject.GetComponent<DamageOnTouch>().Character.Data.AttackDamge;
                    if (collision.gameObject.GetComponentInParent<Character>().Data.CurrentHealth>0)
                    {
                        collision.gameObject.GetComponentInParent<Health>().Damage((int)reflectedDamage, _kindOfEnemy,null,false);
                       
                        if (collision.gameObject.GetComponentInParent<DamageFloatingController>())
                        {
                            collision.gameObject.GetComponentInParent<DamageFloatingController>().CreateDamageText(reflectedDamage,_kindOfEnemy,DamageFloatingController.StateDamage.POISON);
                        }
                    }
                

            }
        }
    }
}
