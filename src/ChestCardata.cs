/*
 * Fills a chest reward card with the enemy icon, rarity border and back, level, localized rarity
 * label, bonus multiplier and a collection progress bar. SetUp drives everything; SetUpCardBar
 * uses Setup to pick either the normal bar or the full bar, and only the normal bar is scaled.
 */
using I2.Loc;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChestCardata : MonoBehaviour
{
    public Image ImageIcon;

    public TextMeshProUGUI Name;
    
    public TextMeshProUGUI InfomationCardCollection;
    public TextMeshProUGUI Level;
    public TextMeshProUGUI Type;
    public Image Boder;
    public Image BackImage;
    public TextMeshProUGUI BonusText;

    public GameObject EffectNew;

    public Image NewCard;

    public GameObject FullArrow;
    public Transform FullImage;

    public GameObject NormalArrow;
    public Transform NormalImage;
    public void SetUp(int enemyId, string type, int level, int bonus, int currentcard, int cardUpgrade, bool isNewCard = false)
    {
        // Icons are looked up with enemyId - 1 while names index by enemyId directly, so id 3 uses
        // icon 2 and name entry 3.
        ImageIcon.sprite = Singleton<Gamemanager>.Instance.IconEnemy[enemyId - 1];
        // The trimmed rarity picks index 0 to 3 in both sprite arrays; any other string leaves the
        // previous sprites in place.
        switch (type.Trim())
        {
            case "Common":
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardTall[0];
                BackImage.sprite = Singleton<Gamemanager>.Instance.BackOfCard[0];
                break;
            case "Rare":
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardTall[1];
                BackImage.sprite = Singleton<Gamemanager>.Instance.BackOfCard[1];
                break;
            case "Epic":
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardTall[2];
                BackImage.sprite = Singleton<Gamemanager>.Instance.BackOfCard[2];
                break;
            case "Legendary":
                Boder.sprite = Singleton<Gamemanager>.Instance.TypeBoderCardTall[3];
                BackImage.sprite = Singleton<Gamemanager>.Instance.BackOfCard[3];
                break;
        }
        Level.text = "<color=yellow>" + level + "</color>";
        Name.text = Singleton<Gamemanager>.Instance.NameEnemydata[enemyId].nameEnemy;
        SetUpCardBar(currentcard, cardUpgrade);
        // The raw rarity string is used as the localization term, so the label shows its
        // translation.
        Type.GetComponent<Localize>().SetTerm(type);
        this.BonusText.text = "X" + bonus;
        // Only turns the new-card marks on; passing false leaves them as an earlier call set them.
        if (isNewCard)
        {
            EffectNew.SetActive(true);
            this.NewCard.gameObject.SetActive(true);
        }
    }
    private void SetUpCardBar(int currentCard, int targetCard)
    {
        // Progress maps current over 0..target onto 0..1: 3 of 10 gives 0.3 on the normal bar,
        // while 12 of 10 gives 1.2, switches to the full bar and clamps to 1.
        var scale = MMMaths.Remap(currentCard, 0, targetCard, 0, 1);
        if(scale>=1)
        {
            Setup(false);
            scale = 1;
        }
        else
        {
            Setup(true);
        }
        NormalImage.localScale = new Vector3(scale, 1, 1);      
        InfomationCardCollection.text = currentCard + "/" + targetCard;
    }

    /// <summary>
    /// true shows the normal bar and arrow and hides the full pair; false does the reverse.
    /// </summary>
    public void Setup(bool isNormal)
    {
        NormalImage.gameObject.SetActive(isNormal);
        FullImage.gameObject.SetActive(!isNormal);
        NormalArrow.SetActive(isNormal);
        FullArrow.SetActive(!isNormal);
    }
}
