/*
 * Keeps a unit in a transformed shape for a set time. Active, called by a skill on the target,
 * shows ObjectShapeTransform, freezes the unit for the same time, asks Gamemanager to transform it
 * and adds the TRANSFORMSHAPE status. Update then counts t up and undoes all of this when the time
 * runs out or when the status has been removed elsewhere.
 */
using MEC;
using UnityEngine;

public class TransformSkillController : MonoBehaviour
{
    public GameObject ObjectShapeTransform;

    #region PRIVATE MEMBER

    bool _isRunning;
    float _activeTime;
    CharacterData.KindOfEnemy _kindOfEnemy;
    float t;

    #endregion
    void Update()
    {
        if (_isRunning)
        {
            if (t < _activeTime)
            {
                t += Time.deltaTime;
                if (!Gamemanager.Instance.CheckStatus(EnemyStates.CharacterStatus.TRANSFORMSHAPE, GetComponent<Character>()))
                {
                    // Only an early ending removes the attached "transformshape" effect here; at
                    // timeout the effect is left to its own timer.
                    Transform shapeEffect = transform.Find("transformshape");
                    if (shapeEffect != null)
                    {
                        Destroy(shapeEffect.gameObject);
                    }
                    
                    ObjectShapeTransform.SetActive(false);
                    Gamemanager.Instance.ResetTrasformShapeCharacter(transform, _kindOfEnemy);
                    Gamemanager.Instance.RemoveStatus(EnemyStates.CharacterStatus.TRANSFORMSHAPE, GetComponent<Character>());
                    _isRunning = false;
                    t = 0;
                }
            }
            else
            {
                ObjectShapeTransform.SetActive(false);
                Gamemanager.Instance.ResetTrasformShapeCharacter(transform, _kindOfEnemy);
                Gamemanager.Instance.RemoveStatus(EnemyStates.CharacterStatus.TRANSFORMSHAPE, GetComponent<Character>());
                _isRunning = false;
                t = 0;
            }
        }
    }

    public void Active(float activeTime, CharacterData.KindOfEnemy kindOfEnemy)
    {
        // Ignored while a shape is already active, so a second transform never extends the first
        // one.
        if (_isRunning || Gamemanager.Instance.CheckStatus(EnemyStates.CharacterStatus.TRANSFORMSHAPE, GetComponent<Character>())) return;
        _isRunning = true;
        _activeTime = activeTime;
        _kindOfEnemy = kindOfEnemy;
        ObjectShapeTransform.SetActive(true);
        GetComponent<FrozenControllerCharacter>().Active(activeTime);
        Gamemanager.Instance.TrasformShapeCharacter(transform, kindOfEnemy);
        Gamemanager.Instance.AddStatus(EnemyStates.CharacterStatus.TRANSFORMSHAPE, GetComponent<Character>());
    }
}
