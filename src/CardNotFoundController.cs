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

    private int t;
    public void Initialization()
    {
        t = 0;
        foreach (var cardNotBeFound in Gamemanager.Instance.UserData.CardNotBeFound)
        {
            // Hidden enemy ids are skipped without using a view slot.
            if (cardNotBeFound.ExistIdInList(StaticDatagame.EnemyHide))  continue;
            _enemyNotFoundViewControllerArray[t].SetUp(Gamemanager.Instance.Enemydata[cardNotBeFound].Type, cardNotBeFound, $"{Gamemanager.Instance.Enemydata[cardNotBeFound].Mana}", Gamemanager.Instance.Enemydata[cardNotBeFound].TypeHero);
            t++;
        }

        // Views beyond the filled count are hidden. The array must hold one view per listed card.
        for (int i = t; i < _enemyNotFoundViewControllerArray.Length; i++)
        {
            _enemyNotFoundViewControllerArray[i].gameObject.SetActive(false);
        }
    }

    public void RemoveCard(int enemyId)
    {
        // Every view with this id is hidden, and t drops once per match. Hidden views keep their
        // slots, so every slot is checked.
        for (int i = 0; i < _enemyNotFoundViewControllerArray.Length; i++)
        {
            if (_enemyNotFoundViewControllerArray[i].EnemyId == enemyId)
            {
                _enemyNotFoundViewControllerArray[i].gameObject.SetActive(false);
                t--;
            }
        }
    }
}
