/*
 * Keeps a pool of preset Character objects, each tagged with an id, and shows at most one of them
 * at a time. Start hides them all. CoppyCharacter hides them again, then gives the first entry
 * whose id matches fresh data, a position and a destroy callback, and activates it.
 * GetIDCharacterActive returns the transform of the first active entry, so callers can read back
 * the copy just shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterCoppyController : MonoBehaviour
{
    public List<CharacterCoppy> ListCoppies;
    void Start()
    {
        HideAll();
    }
    /// <summary>
    /// If no entry has the given id, every entry stays hidden and GetIDCharacterActive will then
    /// return null.
    /// </summary>
    public void CoppyCharacter(Vector3 position, int id, int level, int maxLevelCommon, int maxLevelRare, int maxLevelEpic, int maxLevelLegend, CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindOfEnemy, Action action)
    {
        HideAll();
        foreach (var item in ListCoppies)
        {
            if (item.id == id)
            {
                item.characterPrefab.Data = InitDataForCharacterCoppy(id, level, maxLevelCommon, maxLevelRare, maxLevelEpic, maxLevelLegend, direction, kindOfEnemy);
                item.characterPrefab.transform.position = position;
                // The callback is added with +=, so handlers attached by earlier calls on the same
                // entry stay attached.
                item.characterPrefab.GetComponent<ActionCallbackOnDestroy>()._Action += action;
                item.characterPrefab.gameObject.SetActive(true);
                break;
            }
        }
    }
    public void HideAll()
    {
        foreach (var item in ListCoppies)
        {
            if (item.characterPrefab.gameObject.activeSelf)
                item.characterPrefab.gameObject.SetActive(false);
        }
    }

    public CharacterData InitDataForCharacterCoppy(int idEnemy, int level, int maxLevelCommon, int maxLevelRare, int maxLevelEpic, int maxLevelLegend, CharacterData.MovingDirection direction, CharacterData.KindOfEnemy kindOfEnemy)
    {
        return Gamemanager.Instance.GetCharacterData(idEnemy, level, maxLevelCommon, maxLevelRare, maxLevelEpic, maxLevelLegend, direction, kindOfEnemy);
    }

    public Transform GetIDCharacterActive()
    {
        foreach (var item in ListCoppies)
        {
            if (item.characterPrefab.gameObject.activeSelf)
                return item.characterPrefab.transform;
        }
        return null;
    }
}
[Serializable]
public class CharacterCoppy
{
    public int id;
    public Character characterPrefab;
}
