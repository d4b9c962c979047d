/*
 * Fills a gameplay info panel with a level label, a tower health and an icon, for either the enemy
 * or the player. Enemy values go through the level plan for the current level, and player values
 * use the player's own level. The tutorial variant differs only in reading enemy health from the
 * tutorial tower table.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIGamePlayController : MonoBehaviour
{
    public TextMeshProUGUI Health;
    public Image Icon;
    public TextMeshProUGUI Level;
    [SerializeField] Sprite Sprite_Icon;

    public UIGamePlayController(string health,string level,Sprite icon=null)
    {
        Health.text = health;
        Icon.sprite = icon;
        Level.text = level;
    }

    public UIGamePlayController()
    {
    }

    public void Load(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            // Example: if CurrentLevel maps to a plan entry with GSLevelTower 3, the label shows
            // DisplayLevel followed by 3 and the health comes from DataTowers[3].
            int towerLevel = Gamemanager.Instance.LevelTowerEnemyGameplan[Gamemanager.Instance.UserData.CurrentLevel].GSLevelTower;
            Level.text = StaticDatagame.DisplayLevel+ towerLevel;
            // Concatenating with string.Empty turns the health number into text.
            Health.text =string.Empty+ Gamemanager.Instance.DataTowers[towerLevel].Health;
            Icon.sprite = Sprite_Icon;
        }
        else
        {
            // The player's level indexes DataTowers directly, with no plan lookup.
            Level.text =StaticDatagame.DisplayLevel+ Gamemanager.Instance.UserData.LevelUserInfomation;
            Health.text = Gamemanager.Instance.DataTowers[Gamemanager.Instance.UserData.LevelUserInfomation].Health.ToString();
            Icon.sprite = Sprite_Icon;
        }
    }

    /// <summary>
    /// sử dụng riêng cho tutorial
    /// </summary>
    /// <param name="kindOfEnemy"></param>
    public void LoadForTutorial(CharacterData.KindOfEnemy kindOfEnemy)
    {
        if (kindOfEnemy == CharacterData.KindOfEnemy.Enemy)
        {
            int towerLevel = Gamemanager.Instance.LevelTowerEnemyGameplan[Gamemanager.Instance.UserData.CurrentLevel].GSLevelTower;
            Level.text =StaticDatagame.DisplayLevel+ towerLevel;
            Health.text = string.Empty + Gamemanager.Instance.DataTowersTutorial[towerLevel].Health;
            Icon.sprite = Sprite_Icon;
        }
        else
        {
            Level.text = StaticDatagame.DisplayLevel+ Gamemanager.Instance.UserData.LevelUserInfomation;
            Health.text = Gamemanager.Instance.DataTowers[Gamemanager.Instance.UserData.LevelUserInfomation].Health.ToString();
            Icon.sprite = Sprite_Icon;
        }
    }
}
