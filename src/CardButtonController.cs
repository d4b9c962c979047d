/*
 * Fills one card button's visuals from an enemy's level, id, card counts, energy and rarity, and
 * switches its dimmed, badge and progress states. SetUpDataCardInfomation is the main entry: it
 * writes the texts, picks the rarity frame from Gamemanager's sprite list, sets the icon, passes
 * the same values to the EnemyCardInfomation component, and shows or hides the badge from a
 * PlayerPrefs flag keyed by enemy id. UpdateInfomationCard and its shop variant switch between a
 * full-upgrade marker and a sliding progress bar. The ActiveBlackBG overloads dim the card, clear
 * that badge flag once it is dimmed, and pass the dimmed state to a ButtonMoveController on the
 * same object.
 */
using System;
using DG.Tweening;
using TMPro;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CardButtonController : MonoBehaviour
{
    public TextMeshProUGUI LevelEnemyText;
    public TextMeshProUGUI EnergyEnemyText;
    public TextMeshProUGUI CardDetailText;
    public UnityEngine.UI.Image EnemyIcon;
    public UnityEngine.UI.Image CardBg;
    public Image BlackBG;
    public RectTransform CardInfomationBg;
    public RectTransform CardInfomation;
    public EnemyCardInfomation Infomation;
    public Image FullCardUpgrade;
    public GameObject NormalArrow;
    public GameObject UpgradeArrow;
    
    /// <summary>
    /// NaughtyAttributes shows this field in the Inspector only while HasStatusIns returns true,
    /// that is while IsHasStatus is ticked.
    /// </summary>
    [ShowIf("HasStatusIns")]
    public Image Status;
    
    /// <summary>
    /// When true, the information panel gets fixed 1/5 counts and the progress bar is not updated.
    /// </summary>
    public bool IsEnemy;
    public bool IsHasStatus;
    
    private bool HasStatusIns()
    {
        return IsHasStatus;
    }

    public void SetUpDataCardInfomation(int enemyLevel, int enemyId, int currentCard, int targetCard, int energy, string type, string characterType, bool isGameplan = true)
    {
        // With isGameplan false the count text keeps whatever it showed before.
        if (isGameplan)
        {
            CardDetailText.text = ""+currentCard + "/" + targetCard;
        }
        
        
        EnergyEnemyText.text = ""+ energy;
        #region Color
        // Rarity maps to the first four entries of TypeBoderCardTall in the order Common, Rare,
        // Epic, Legendary; any other parsed kind leaves the current frame.
        switch (type.ParseKind())
        {
            case Gamemanager.KindCard.Common: 
                CardBg.sprite = Gamemanager.Instance.TypeBoderCardTall[0];
                break;
            case Gamemanager.KindCard.Rare: 
                CardBg.sprite = Gamemanager.Instance.TypeBoderCardTall[1];
                break;
            case Gamemanager.KindCard.Epic:
                CardBg.sprite = Gamemanager.Instance.TypeBoderCardTall[2];
                break;
            case Gamemanager.KindCard.Legendary:
                CardBg.sprite = Gamemanager.Instance.TypeBoderCardTall[3];
                break;
        }
        #endregion
        try
        {
            // Icons are indexed from zero while enemy ids start at one, so id 3 uses IconEnemy[2].
            // If this lookup throws, the catch below also skips the level text and the progress
            // update.
            EnemyIcon.sprite = Gamemanager.Instance.IconEnemy[enemyId - 1];
            if (LevelEnemyText != null)
            {
                LevelEnemyText.text = ""+enemyLevel;
            }

            if (!IsEnemy)
            {
                UpdateInfomationCard(currentCard, targetCard);
            }
        }
        catch (Exception)
        {
                    
        }

        if (!IsEnemy)
        {
            Infomation.SetupData(enemyLevel, enemyId, currentCard, targetCard, type, characterType);    
        }
        else
        {
            Infomation.SetupData(enemyLevel, enemyId, 1, 5, type, characterType);    
        }
        
        
        // A stored 1 shows the badge; 0 or a missing key hides it. ActiveBlackBG writes 0 once the
        // card is dimmed.
        if (PlayerPrefs.GetInt(StaticDatagame.EnemyCardStatus+enemyId) == 1) //Check tu trang thai chua recruit
        {
            if (Status != null)
            {
                Status.gameObject.SetActive(true);
            }
        }
        else
        {
            if (Status != null)
            {
                Status.gameObject.SetActive(false);
            }
        }
    }

    public void UpdateInfomationCard(int currentCard, int targetCard)
    {
        // A target of 0, which CardController passes at the last level, sends any non-negative
        // count here, so the division below never runs with a zero target from that path.
        if (currentCard >= targetCard)
        {
            FullCardUpgrade.gameObject.SetActive(true);
            SwitchArrow(false);
            CardInfomation.gameObject.SetActive(false);
        }
        else
        {
            CardInfomation.gameObject.SetActive(true);
            FullCardUpgrade.gameObject.SetActive(false);
            SwitchArrow(true);
            // The bar sits left of its background by the width times the missing fraction.
            // Example: width 200 and 2 of 5 cards give -300 + 0.4 × 200 = -220; 0 cards give -300,
            // and nearly full approaches -100.
            CardInfomation.localPosition =  new Vector3((-CardInfomationBg.rect.width*1.5f + (float)currentCard/ (float)targetCard  * CardInfomationBg.rect.width ),CardInfomation.localPosition.y, CardInfomation.localPosition.z);
        }
    }

    public void SwitchArrow(bool showNormal)
    {
        NormalArrow.SetActive(showNormal); 
        UpgradeArrow.SetActive(!showNormal);

    }
    public void ActiveBlackBG()
    {
        // Dims the card when its enemy is in the battle deck; the id comes from the
        // EnemyCardInfomation filled by SetUpDataCardInfomation, so that call must come first.
        BlackBG.gameObject.SetActive(Gamemanager.Instance.UserData.IsInBattleDeck(Infomation.EnemyId));
        if (BlackBG.gameObject.activeSelf && Status != null)
        {
            Status.gameObject.SetActive(false);
            PlayerPrefs.SetInt(StaticDatagame.EnemyCardStatus+Infomation.EnemyId, 0);
        }

        try
        {
            // If no ButtonMoveController is on this object, GetComponent returns null, the call
            // throws and the catch ignores it.
            GetComponent<ButtonMoveController>().SetActive(BlackBG.gameObject.activeSelf);
        }
        catch (Exception)
        {
        }
    }
    
    /// <summary>
    /// Same as the overload above, but the dimmed state comes from the caller instead of from the
    /// battle deck.
    /// </summary>
    public void ActiveBlackBG(bool active)
    {
        BlackBG.gameObject.SetActive(active);
        if (active && Status != null)
        {
            Status.gameObject.SetActive(false);
            PlayerPrefs.SetInt(StaticDatagame.EnemyCardStatus+Infomation.EnemyId, 0);
        }
        try
        {
            GetComponent<ButtonMoveController>().SetActive(BlackBG.gameObject.activeSelf);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Differs from UpdateInfomationCard only in writing the count text first, whatever isGameplan
    /// was in the last setup.
    /// </summary>
    public void UpdateInfomationCardInShop(int currentCard, int targetCard)
    {
        CardDetailText.text = "" + currentCard + "/" + targetCard;
        if (currentCard >= targetCard)
        {
            FullCardUpgrade.gameObject.SetActive(true);
            SwitchArrow(false);
            CardInfomation.gameObject.SetActive(false);
        }
        else
        {
            CardInfomation.gameObject.SetActive(true);
            FullCardUpgrade.gameObject.SetActive(false);
            SwitchArrow(true);
            CardInfomation.localPosition = new Vector3((-CardInfomationBg.rect.width * 1.5f + (float)currentCard / (float)targetCard * CardInfomationBg.rect.width), CardInfomation.localPosition.y, CardInfomation.localPosition.z);
            
        }
    }
}
