/*
 * Shows the enemies the player has not found yet on a set of EnemyNotFoundViewController slots
 * under RootFindCardNotFound. Initialization fills slots in order from UserData.CardNotBeFound,
 * passing each enemy's type, id, mana as text and hero type, then hides the unused slots;
 * RemoveCard later hides the slot of an enemy that is found.
 */
using UnityEngine;

public class CardNotFoundController : MonoBehaviour
{
    public GameObject RootFindCardNotFound;
    private EnemyNotFoundViewController[] _enemyNotFoundViewControllerArray;
    
    private void Awake()
    {
        if (RootFindCardNotFound)
        {
            _enemyNotFoundViewControllerArray = RootFindCardNotFound.GetComponentsInChildren<EnemyNotFoundViewController>();
        }
    }

    private int _shownCount;
    public void Initialization()
    {
        _shownCount = 0;
        foreach (var cardNotBeFound in Gamemanager.Instance.UserData.CardNotBeFound)
        {
            // Ids for which ExistIdInList finds a match in StaticDatagame.EnemyHide take no slot,
            // so slot positions can differ from list positions.
            if (cardNotBeFound.ExistIdInList(StaticDatagame.EnemyHide))  continue;
            _enemyNotFoundViewControllerArray[_shownCount].SetUp(Gamemanager.Instance.Enemydata[cardNotBeFound].Type, cardNotBeFound, $"{Gamemanager.Instance.Enemydata[cardNotBeFound].Mana}", Gamemanager.Instance.Enemydata[cardNotBeFound].TypeHero);
            _shownCount++;
        }

        for (int i = _shownCount; i < _enemyNotFoundViewControllerArray.Length; i++)
        {
            _enemyNotFoundViewControllerArray[i].gameObject.SetActive(false);
        }
    }

    public void RemoveCard(int enemyId)
    {
        // Every view with this id is hidden, and _shownCount drops once per match. Hidden views
        // keep their slots, so every slot is checked.
        for (int i = 0; i < _enemyNotFoundViewControllerArray.Length; i++)
        {
            if (_enemyNotFoundViewControllerArray[i].EnemyId == enemyId)
            {
                _enemyNotFoundViewControllerArray[i].gameObject.SetActive(false);
                _shownCount--;
            }
        }
    }
}
