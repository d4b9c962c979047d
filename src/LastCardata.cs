using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Small reward card that shows the icon, rarity border and amount received.
/// </summary>
public class LastCardata : MonoBehaviour
{
    public Image ImageIcon;

    public Image Boder;
    public TextMeshProUGUI CountCard;

    public GameObject EffectPrefab;

    public Image NewCardImg;

    /// <summary>
    /// Thiết lập Thông tin Data truyền xuống Thẻ Image 
    /// </summary>
    /// <param name="enemyId">Id nhân vật của icon muốn hiển thị</param>
    /// <param name="type">Hành Hẻ Nhân Vật Đại diện</param>
    public void SetUp(int enemyId, string type, int amount, bool isNewCard = false)
    {
        // IconEnemy is indexed by id minus 1, so ids start at 1.
        ImageIcon.sprite = Singleton<Gamemanager>.Instance.IconEnemy[enemyId - 1];

        // Trimming handles padded type text. An unknown type leaves the border sprite unchanged.
        switch (type.Trim())
        {
            case "Common":
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardTall[0];
                break;
            case "Rare":
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardTall[1];
                break;
            case "Epic":
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardTall[2];
                break;
            case "Legendary":
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardTall[3];
                break;
        }
        // For example, an amount of 3 shows "X3".
        CountCard.text = "X" + amount;
        // The new-card effect and marker are only switched on here, never off.
        if (isNewCard)
        {
            EffectPrefab.SetActive(true);
            NewCardImg.gameObject.SetActive(true);
        }
    }

}
