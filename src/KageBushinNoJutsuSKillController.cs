/*
 * Spawns weakened, tinted copies of the character it sits on, with a timer that blocks new spawns
 * while a run lasts. Active stores the settings and calls InitEnemyCoppy at once; Update counts t
 * up to the active time and then clears _isRunning, after which Active is accepted again. Copies
 * take the source's id and level, with attack and health reduced by percent.
 */
using System.Collections.Generic;
using Spine.Unity;
using MEC;
using UnityEngine;

public class KageBushinNoJutsuSKillController : MonoBehaviour
{
    bool _isRunning = false;
    float _activeTime = 0f;
    float _dameReduction;
    float _healthReduction;
    float _numberKageBushin;
    Vector2 _direction;
    float t = 0f;
    CharacterData.KindOfEnemy _kindOfEnemy;
    GameObject EffectDeactive;
    List<GameObject> enemyCoppies;

    Vector3 Offset;
    float tempOffsetYA;
    float tempOffsetYB;
    Color colorKagebushin;
    /// <summary>
    /// Times the lockout only; the copies already made are left as they are when the run ends.
    /// </summary>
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

    public void Active(float timeActiveKageBushin, float dameReduction, float healthReduction, CharacterData.KindOfEnemy kindEnemy, GameObject effectDeactive, float numberKageBushin, Vector3 _offset, float _tempOffsetYA, float _tempOffsetB, Color _color)
    {
        // A call during a run is dropped whole: nothing is stored and no copies are made.
        if (_isRunning)
        {
            return;
        }
        _isRunning = true;
        _activeTime = timeActiveKageBushin;
        _dameReduction = dameReduction;
        _healthReduction = healthReduction;
        _kindOfEnemy = kindEnemy;
        EffectDeactive = effectDeactive;
        _numberKageBushin = numberKageBushin;

        tempOffsetYA = _tempOffsetYA;
        tempOffsetYB = _tempOffsetB;
        Offset = _offset;
        colorKagebushin = _color;
        InitEnemyCoppy();
    }

    /// <summary>
    /// The count is a float, so the loop runs once for each whole i below it: 3 and 2.5 both make
    /// three copies, and 0 makes none.
    /// </summary>
    public void InitEnemyCoppy()
    {
        enemyCoppies = new List<GameObject>();
        for (int i = 0; i < _numberKageBushin; i++)
        {
            Transform copy;
            if (_kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
            {
                Character _character = GetComponent<Character>();

                // Enemy-side copies spawn Offset.x to the left, at the player start y lowered by a
                // random amount between tempOffsetYA and tempOffsetYB, and move right. Stats drop
                // by percent: attack 100 with reduction 30 gives (int)(100 * 0.7) = 70.
                copy = Singleton<Gamemanager>.Instance.CreatGameObjectKageBushin(new Vector3(transform.localPosition.x - Offset.x, Singleton<Gamemanager>.Instance.StartPointPlayer.y - UnityEngine.Random.Range(tempOffsetYA, tempOffsetYB), 0), _character.Data.IdEnemy, _character.Data.EnemyLevel, (int)(_character.Data.AttackDamge * (1 - (_dameReduction / 100))), (int)(_character.Data.Health * (1 - (_healthReduction / 100))), CharacterData.MovingDirection.Right, CharacterData.KindOfEnemy.Enemy);
                SkeletonExtensions.SetColor(copy.GetComponent<SkeletonAnimation>().skeleton, colorKagebushin);
                if (copy.GetComponent<DamageFloatingController>())
                {
                    Transform _transformHUD = copy.GetComponent<DamageFloatingController>().Root.transform;
                    // An x scale of exactly 1 gives the HUD a positive x scale, and any other
                    // value gives it a negative one.
                    if (copy.transform.localScale.x == 1f)
                    {
                        _transformHUD.localScale = new Vector3(Mathf.Abs(_transformHUD.localScale.x), _transformHUD.localScale.y, _transformHUD.localScale.z);
                    }
                    else
                    {
                        _transformHUD.localScale = new Vector3(-Mathf.Abs(_transformHUD.localScale.x), _transformHUD.localScale.y, _transformHUD.localScale.z);
                    }
                }

            }
            else
            {
                Character _character = GetComponent<Character>();
                // Player-side copies spawn Offset.x to the right, 0.2 to 0.5 above the player
                // start y, and move left with the same stat cut.
                copy = Singleton<Gamemanager>.Instance.CreatGameObjectKageBushin(new Vector3(transform.localPosition.x + Offset.x, Singleton<Gamemanager>.Instance.StartPointPlayer.y + UnityEngine.Random.Range(0.2f, 0.5f), 0), _character.Data.IdEnemy, _character.Data.EnemyLevel, (int)(_character.Data.AttackDamge * (1 - (_dameReduction / 100))), (int)(_character.Data.Health * (1 - (_healthReduction / 100))), CharacterData.MovingDirection.Left, CharacterData.KindOfEnemy.Player);
                SkeletonExtensions.SetColor(copy.GetComponent<SkeletonAnimation>().skeleton, colorKagebushin);
                if (copy.GetComponent<DamageFloatingController>())
                {
                    Transform _transformHUD = copy.GetComponent<DamageFloatingController>().Root.transform;
                    if (copy.transform.localScale.x == 1f)
                    {
                        _transformHUD.localScale = new Vector3(Mathf.Abs(_transformHUD.localScale.x), _transformHUD.localScale.y, _transformHUD.localScale.z);
                    }
                    else
                    {
                        _transformHUD.localScale = new Vector3(-Mathf.Abs(_transformHUD.localScale.x), _transformHUD.localScale.y, _transformHUD.localScale.z);
                    }
                }
            }


            // Copies sort above the source and above earlier copies: a source order of 5 gives 6,
            // 7, 8.
            copy.GetComponent<MeshRenderer>().sortingOrder = GetComponent<MeshRenderer>().sortingOrder + i + 1;

        }

    }
}
