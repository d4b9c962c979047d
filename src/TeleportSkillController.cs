/*
 * Carries out a unit's teleport move over a timed delay. Active records the destination and clamps
 * it against the opposing tower. It then takes the unit out of its land's position list and hides
 * the renderer, collider, shadow, health bar and attack boxes. Update counts up to the active
 * time. Once that time is reached, it moves the unit, shows an optional effect, puts the unit back
 * in the list for the land, shows everything again and sets the AI flag activeSkillOnFirst. Update
 * does nothing until Active has set _isRunning.
 */
using System.Collections.Generic;
using UnityEngine;


public class TeleportSkillController : MonoBehaviour
{
    /// <summary>
    /// Set by Active and cleared when the move finishes; Update does nothing while it is false.
    /// </summary>
    bool _isRunning = false;
    float _activeTime;
    Vector2 _direction;
    float t = 0;
    CharacterData.KindOfEnemy _kindOfEnemy;
    /// <summary>
    /// Destination applied when the timer ends; Active may replace it with DefaultPosition or a
    /// tower-based point.
    /// </summary>
    Vector3 NewPosition;
    string targetLand;
    GameObject EffectVisible;
    Vector3 PositionShowEffect;
    bool isSuperTeleport;
    public GameObject ShadowObject;
    public GameObject HealthBarObject;

    public List<GameObject> ListBoxAttack;
    Vector3 DefaultPosition;
    private void Update()
    {
        if (_isRunning)
        {
            // If t is still less than the target time
            if (t < _activeTime)
            {
                // Add to t based on time
                t += Time.deltaTime;
            }
            else
            {
                // The move happens only after the full active time, so for that whole span the
                // unit is hidden and absent from the position list.
                transform.position = NewPosition;
                if (EffectVisible != null)
                {
                    // Enemy effects are rotated 180 degrees about Y. Both kinds are parented to
                    // the unit and destroyed 0.1 s short of another active time after they appear.
                    if (_kindOfEnemy == CharacterData.KindOfEnemy.Player)
                    {
                        GameObject effect1 = Instantiate(EffectVisible, transform.position + PositionShowEffect, Quaternion.identity);
                        effect1.transform.SetParent(transform, true);
                        MEC.Timing.CallDelayed(_activeTime - .1f, () =>
                        {
                            Destroy(effect1);
                        });
                    }
                    else
                    {
                        GameObject effect1 = Instantiate(EffectVisible, transform.position + PositionShowEffect, Quaternion.Euler(0, 180, 0));
                        effect1.transform.SetParent(transform, true);
                        MEC.Timing.CallDelayed(_activeTime - .1f, () =>
                        {
                            Destroy(effect1);
                        });
                    }
                }

                if (_kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
                {
                    // Re-registers under the same land key it was removed from in Active, in the
                    // list for its own side.
                    Gamemanager.Instance.EnemyDataPosition[targetLand].Add(this.transform);
                }
                else
                {
                    Gamemanager.Instance.PlayerDataPosition[targetLand].Add(this.transform);
                }

                GetComponent<Renderer>().enabled = true;
                GetComponent<BoxCollider2D>().enabled = true;
                ShadowObject.SetActive(true);
                if (HealthBarObject != null)
                {
                    HealthBarObject.SetActive(true);
                }
                if (ListBoxAttack.Count > 0)
                {
                    foreach (var box in ListBoxAttack)
                    {
                        box.SetActive(true);
                    }
                }

                // Requires an AiEnemyControllerExtendGenie on the same object.
                GetComponent<AiEnemyControllerExtendGenie>().activeSkillOnFirst = true;
                _isRunning = false;
                // Resetting t lets a later Active start a fresh countdown.
                t = 0;
            }
        }
    }

    public void Active(float activeTime, CharacterData.KindOfEnemy kindOfEnemy, Vector3 TargetPosisiton, string _targetLand, GameObject Effect, Vector3 _position,Vector3 _DistanceAvableTeleportTower, bool isSupperTeleport)
    {
        // Kept as the fallback destination when the requested point is too close to the opposing
        // tower.
        DefaultPosition = transform.position;
        _isRunning = true;
        _activeTime = activeTime;
        _kindOfEnemy = kindOfEnemy;
        NewPosition = TargetPosisiton;
        targetLand = _targetLand;
        EffectVisible = Effect;
        PositionShowEffect = _position;
        this.isSuperTeleport = isSupperTeleport;
        // Super teleport ignores TargetPosisiton and lands at a fixed offset from the opposing
        // tower start, at y -5 and z 0.
        if (isSupperTeleport)
        {
            if (_kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
            {
                NewPosition = new Vector3(Gamemanager.Instance.TowerPlayerStart.x + _DistanceAvableTeleportTower.x, -5);
            }
            else
            {
                NewPosition = new Vector3(Gamemanager.Instance.TowerEnemyStart.x - _DistanceAvableTeleportTower.x, -5);
            }
        }
        else
        {
            if (_kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
            {
                // An enemy may not land left of TowerPlayerStart.x plus the allowed distance. With
                // tower x -10 and distance 3, a target at x -8 is below -7, so the unit stays in
                // place.
                if (NewPosition.x < Gamemanager.Instance.TowerPlayerStart.x + _DistanceAvableTeleportTower.x)
                {
                    NewPosition = DefaultPosition;
                }
            }
            else
            {
                // Mirror rule for players: with TowerEnemyStart.x 10 and distance 3, any target
                // beyond x 7 keeps the unit where it was.
                if (NewPosition.x > Gamemanager.Instance.TowerEnemyStart.x - _DistanceAvableTeleportTower.x)
                {
                    NewPosition = DefaultPosition;
                }
            }
        }

        // Uses the kind argument and the given land key; Update uses the same key to add the unit
        // back.
        if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            Gamemanager.Instance.EnemyDataPosition[targetLand].Remove(this.transform);
        }
        else
        {
            Gamemanager.Instance.PlayerDataPosition[targetLand].Remove(this.transform);
        }

        // With the renderer and collider off, the unit stays invisible and out of collisions until
        // Update restores them.
        GetComponent<Renderer>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
        ShadowObject.SetActive(false);
        if (HealthBarObject != null)
        {
            HealthBarObject.SetActive(false);
        }
        if (ListBoxAttack.Count > 0)
        {
            foreach (var box in ListBoxAttack)
            {
                box.SetActive(false);
            }
        }
    }
}
