/*
 * Fills a locked enemy card view from string data. It stores the id and energy text, picks a
 * border by rarity and shows the locked icon. Then it either passes the data to the sibling
 * EnemyCardLockInfomation for preview or disables the card's button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyNotFoundViewController : MonoBehaviour
{
    public Image Icon;
    public Image Boder;
    public int EnemyId;
    public TextMeshProUGUI EnergyText;
    [Header("Setup")]
    public bool IsAvailablePreview;

    /// <summary>
    /// The rarity kinds Common, Rare, Epic and Legendary map to TypeBoderCardTall[0] to [3]. Any
    /// other parsed kind leaves the border sprite unchanged. enemyId is one-based, so enemyId 1
    /// reads IconEnemyLock[0].
    /// </summary>
    public void SetUp(string type, int enemyId, string energyNumber, string characterType)
    {
        EnemyId = enemyId;
        EnergyText.text = energyNumber;
        switch (UltiGenerics.ParseKind(type))
        {
            case Gamemanager.KindCard.Common:
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardTall[0];
                break;
            case Gamemanager.KindCard.Rare:
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardTall[1];
                break;
            case Gamemanager.KindCard.Epic:
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardTall[2];
                break;
            case Gamemanager.KindCard.Legendary:
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardTall[3];
                break;
        }
        Icon.sprite = Singleton<Gamemanager>.Instance.IconEnemyLock[enemyId-1];
        if (IsAvailablePreview) 
        {
            // Here the type string is trimmed before it is passed on, while ParseKind above
            // receives it as given.
            GetComponent<EnemyCardLockInfomation>().SetupData(1, EnemyId, 1, 5, type.Trim(), characterType);
        }
        else
        {
            GetComponent<Button>().interactable = false;
        }
    }
   
}
