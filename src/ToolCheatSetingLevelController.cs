/*
 * Editor context-menu helper that writes a card count into PlayerPrefs, either for one chosen
 * enemy ID or for every ID in a list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class ToolCheatSetingLevelController : MonoBehaviour
{
  public List<int> IDCardCollection;
 
  /// <summary>
  /// Value stored for each key; the same count goes to every card written.
  /// </summary>
  public int NumberCardHave = 500;
  
  public IDCard IdEnemy = IDCard.Enemy1;
  public enum IDCard
  {
    Enemy1 = 1,
    Enemy2 = 2,
    Enemy3 = 3,
    Enemy4 = 4,
    Enemy5 = 5,
    Enemy6 = 6,
    Enemy7 = 7,
    Enemy8 = 8,
    Enemy9 = 9,
    Enemy10 = 10,
    Enemy11 = 11,
    Enemy12 = 12,
    Enemy13 = 13,
    Enemy14 = 14,
    Enemy15 = 15,
    Enemy16 = 16,
    Enemy17 = 17,
    Enemy18 = 18,
    Enemy19 = 19,
    Enemy20 = 20,
    Enemy21 = 21,
    Enemy22 = 22,
    Enemy23 = 23,
    Enemy24 = 24,
    Enemy25 = 25,
    Enemy26 = 26,
    Enemy27 = 27,
    Enemy28 = 28,
    Enemy29 = 29,
    Enemy30 = 30,
    Enemy31 = 31,
    Enemy32 = 32,
    Enemy33 = 33,
    Enemy34 = 34,
    Enemy35 = 35,
    Enemy36 = 36,
    Enemy37 = 37,
    Enemy38 = 38,
    Enemy39 = 39,
    Enemy40 = 40,
  }
  [ContextMenu("SET-UP")]
  public void SETUP()
  {
    // The key combines StaticDatagame.Enemycard with the enum's number, 1 to 40, so Enemy27 uses
    // 27.
    PlayerPrefs.SetInt(StaticDatagame.Enemycard + (int)IdEnemy, NumberCardHave);
  }

  [ContextMenu("SET-UP-FULL")]
  public void BattleDeck()
  {
    // Repeated IDs rewrite the same key, and an empty list writes nothing.
    foreach (var id in IDCardCollection)
    {
      PlayerPrefs.SetInt(StaticDatagame.Enemycard + id, NumberCardHave);
    }
  }
}
