/*
 * Fills a card's detail panel: level, damage, health, type and speed rows, the card-count bar, the
 * upgrade cost and the skill icons. SetUpView is the entry point. It checks for max level, picks
 * the visible rows through SetupPropertiesView, writes or animates the values and sets the upgrade
 * button's lock and coin hint. It then calls SetUpCardBar, which empties the bonus labels through
 * ClearBonus and, once enough cards are held, refills them through SetupBonusPreUpgrade. These
 * steps share the EnemyId, Level and isMaxLevelUpgrade fields, so SetUpView must set them before
 * the bar step runs.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.Events;
using TMPro;
using System;
using MEC;

public class ViewCardController : MonoBehaviour
{
    /// <summary>
    /// Resized to the card's skill count; its children become the entries of Skill.
    /// </summary>
    public CurveControllerFollowCoutElement SkillSetUp;
    public Image UpgradeButtonLock;
    public GameObject PanelInfomation;
    /// <summary>
    /// Rows are read by casting PropertyItem to an index, so this list must follow the enum's
    /// order: 0 is type, 1 damage, 2 health, and so on.
    /// </summary>
    public List<ItemPropertyController> ListProperties;

    /// <summary>
    /// The three move-speed thresholds are passed to ConvertNumberproperty to turn a raw speed into
    /// a localization term.
    /// </summary>
    [Header("Move Speed")]
    public float LimitSlowMoveSpeed;
    public float LimitNormalMoveSpeed;
    public float LimitFastMoveSpeed;
    //Attack Speed
    [Header("Attack Speed")]
    public float LimitFastAttackSpeed;
    public float LimitNormalAttackSpeed;
    public float LimitSlowAttackSpeed;

    public TextMeshProUGUI HeroNameText;
    public TextMeshProUGUI CardInfomationText;
    public TextMeshProUGUI CoinUpgrade;
    public TextMeshProUGUI LevelText;
    public TextMeshProUGUI InfoMaxLevel;

    public RectTransform CardBar;

    /// <summary>
    /// Set by SetUpView; the bonus and bar methods read the fields instead of taking them as
    /// arguments.
    /// </summary>
    [HideInInspector]
    public int CurrentCard;
    [HideInInspector]
    public int EnemyId;
    /// <summary>
    /// Level is also used as a row index: row Level - 1 holds the current level's data and row
    /// Level the next one's.
    /// </summary>
    [HideInInspector]
    public int Level;
    [HideInInspector]
    public int TargetCard;
    /// <summary>
    /// Written by ReturnPosition as the negative bar width, which is the x of an empty bar.
    /// </summary>
    float _minX;

    public GameObject Floating;
    public GameObject NormalArrow;
    public GameObject FullArrow;

    public GameObject ViewObject;
    public Button XButton;
    public Sprite DisabaleXButtonSprite;
    public Sprite XButtonSprite;

    [Header("")]
    public GameObject Bottom;
    public GameObject Upgrade_Button;
    /// <summary>
    /// Rebuilt from SkillSetUp's children when skills are refreshed; UnLockSkill indexes it, so it
    /// must hold at least as many items as the card has skills.
    /// </summary>
    List<GameObject> Skill = new List<GameObject>();
    /// <summary>
    /// Result of SetupPropertiesView: true when the card is a spell card.
    /// </summary>
    private bool IsViewSpellCard = false;
    /// <summary>
    /// True when Level has no next row in the level table; it suppresses the bonus preview and
    /// makes the shown cost 0.
    /// </summary>
    private bool isMaxLevelUpgrade = false;
    /// <summary>
    /// Each value is an index into ListProperties. The last four are spell-only rows, which is why
    /// SetupPropertiesView shows only the first Count - 4 rows for other cards (indices 0 to 4 with
    /// nine rows).
    /// </summary>
    public enum PropertyItem
    {
        Type,
        Damage,
        Health,
        Speed,
        AttackSpeed,
        AreaAttack,
        Duration,
        Boost,
        HealingPerSecond
    }

    void OnEnable()
    {
        // Runs only when the view object was hidden. The close button stays disabled until the
        // delayed check passes.
        if (!ViewObject.activeSelf)
        {
            ViewObject.SetActive(true);
            DisableXButton();
            if (Singleton<GuiMenuController>.Instance.CurrentIndex == 1)
            {
                Singleton<GuiMenuController>.Instance.InfomationUserController.DeActiveButtonCoinGem();
            }
            
            // The tutorial state is read 0.3 seconds after enabling, not at enable time. If the
            // tutorial is neither done nor skipped, the close button stays disabled here.
            Timing.CallDelayed(0.3f, () =>
            {
                if(TutorialController.Instance.StateTutorial == TutorialController.TutorialState.DONE || Singleton<Gamemanager>.Instance.InitialData.IsSkipTutorial)
                {
                    TurnOnXButton();
                    if (Singleton<GuiMenuController>.Instance.CurrentIndex == 1)
                    {
                        Singleton<GuiMenuController>.Instance.InfomationUserController.ActiveButtonCoinGem();
                    }
                    else if(Singleton<GuiMenuController>.Instance.CurrentIndex == 3)
                    {
                        
                    }
                }

            });
        }
    }

    /// <summary>
    /// Shows each stat's gain from the current level's row (Level - 1) to the next row (Level). At
    /// max level there is no row Level, so the whole step is skipped.
    /// </summary>
    public void SetupBonusPreUpgrade()
    {
        if (!isMaxLevelUpgrade)
        {
            // Example: damage 120 in row Level and 100 in row Level - 1 gives "+20" on the damage
            // row; Level must be at least 1.
            int damagePreUpgrade = (int)Singleton<Gamemanager>.Instance.DatalevelEnemy[EnemyId][Level].damage - (int)Singleton<Gamemanager>.Instance.DatalevelEnemy[EnemyId][Level - 1].damage;
            int healthPreUpgrade = (int)Singleton<Gamemanager>.Instance.DatalevelEnemy[EnemyId][Level].health - (int)Singleton<Gamemanager>.Instance.DatalevelEnemy[EnemyId][Level - 1].health;

            ListProperties[1].BonusValue.text = "+" + damagePreUpgrade;
            ListProperties[2].BonusValue.text = "+" + healthPreUpgrade;

            // Only these spell ids have extra rows. Property1 is area, Property2 is duration, and
            // for 26 Property3 goes to the healing row, for 27 to the boost row. Values show two
            // decimals, e.g. "+0.25".
            switch (EnemyId)
            {
                case 17:
                    float areaPreUpgrade_17 = (Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level].Property1 - Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level - 1].Property1);
                    ListProperties[(int)PropertyItem.AreaAttack].BonusValue.text = "+" + areaPreUpgrade_17.ToString("F2");
                    break;
                case 11:
                    float durationPreUpgrade_11 = (Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level].Property2 - Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level - 1].Property2);
                    ListProperties[(int)PropertyItem.Duration].BonusValue.text = "+" + durationPreUpgrade_11.ToString("F2");
                    break;
                case 25:
                    float areaPreUpgrade_25 = (Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level].Property1 - Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level - 1].Property1);
                    ListProperties[(int)PropertyItem.AreaAttack].BonusValue.text = "+" + areaPreUpgrade_25.ToString("F2");
                    float Duration_25 = (Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level].Property2 - Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level - 1].Property2);
                    ListProperties[(int)PropertyItem.Duration].BonusValue.text = "+" + Duration_25.ToString("F2");
                    break;
                case 26:
                    float areaPreUpgrade_26 = (Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level].Property1 - Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level - 1].Property1);
                    ListProperties[(int)PropertyItem.AreaAttack].BonusValue.text = "+" + areaPreUpgrade_26.ToString("F2");
                    float Duration_26 = (Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level].Property2 - Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level - 1].Property2);
                    ListProperties[(int)PropertyItem.Duration].BonusValue.text = "+" + Duration_26.ToString("F2");
                    float healingPreUpgrade_26 = (Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level].Property3 - Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level - 1].Property3);
                    ListProperties[(int)PropertyItem.HealingPerSecond].BonusValue.text = "+" + healingPreUpgrade_26.ToString("F2");
                    break;
                case 27:
                    float areaPreUpgrade_27 = (Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level].Property1 - Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level - 1].Property1);
                    ListProperties[(int)PropertyItem.AreaAttack].BonusValue.text = "+" + areaPreUpgrade_27.ToString("F2");
                    float Duration_27 = (Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level].Property2 - Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level - 1].Property2);
                    ListProperties[(int)PropertyItem.Duration].BonusValue.text = "+" + Duration_27.ToString("F2");
                    float boostPreUpgrade_27 = (Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level].Property3 - Singleton<Gamemanager>.Instance.DataSpellCard[EnemyId][Level - 1].Property3);
                    ListProperties[(int)PropertyItem.Boost].BonusValue.text = "+" + boostPreUpgrade_27.ToString("F2");
                    break;
            }
        }
    }

    /// <summary>
    /// Empties the damage, health and spell bonus labels, then tints the upgrade icon. The switch
    /// reads the EnemyId field, while the coin check uses the parameters.
    /// </summary>
    public void ClearBonus(int enemyId, int level)
    {
        ListProperties[1].BonusValue.text = string.Empty;
        ListProperties[2].BonusValue.text = string.Empty;
        switch(EnemyId)
        {
            case 17:
                ListProperties[(int)PropertyItem.AreaAttack].BonusValue.text = string.Empty;
                break;
            case 11:
                ListProperties[(int)PropertyItem.Duration].BonusValue.text = string.Empty;
                break;
            case 25:
                ListProperties[(int)PropertyItem.AreaAttack].BonusValue.text = string.Empty;
                ListProperties[(int)PropertyItem.Duration].BonusValue.text = string.Empty;
                break;
            case 26:
                ListProperties[(int)PropertyItem.AreaAttack].BonusValue.text = string.Empty;
                ListProperties[(int)PropertyItem.Duration].BonusValue.text = string.Empty;
                ListProperties[(int)PropertyItem.HealingPerSecond].BonusValue.text = string.Empty;
                break;
            case 27:
                ListProperties[(int)PropertyItem.AreaAttack].BonusValue.text = string.Empty;
                ListProperties[(int)PropertyItem.Duration].BonusValue.text = string.Empty;
                ListProperties[(int)PropertyItem.Boost].BonusValue.text = string.Empty;
                break;
        }

        if (!isMaxLevelUpgrade)
        {
            // Example: 50 coins against a cost of 80 calls SetColorIcon(true); 80 or more calls
            // SetColorIcon(false).
            if (Singleton<Gamemanager>.Instance.UserData.Coin < Singleton<Gamemanager>.Instance.GetCoinTarget(enemyId, level))
            {
                Upgrade_Button.GetComponent<UpgradeEnemyButton>().SetColorIcon(true);
            }
            else
            {
                Upgrade_Button.GetComponent<UpgradeEnemyButton>().SetColorIcon(false);
            }
        }
        else
        {
            // At max level the icon is never tinted, whatever the coin count.
            Upgrade_Button.GetComponent<UpgradeEnemyButton>().SetColorIcon(false);
        }
    }

    /// <summary>
    /// Order matters: Level is set first, EnemyId before SetUpCardBar, and both before the skill
    /// steps that read them.
    /// </summary>
    public void SetUpView(int enemyId, int level, int damage, int health, string type, float speed, float attackSpeed, int currentCard, int targetCard, string heroName = "heroName", bool isUpgrade = false, bool isRefreshSkill = false, bool isNotViewLock = true)
    {
        Level = level;

        // Example: with 10 level rows, level 10 has no row 10, so the card is at max; isUpgrade is
        // forced off so nothing animates toward a missing level.
        if(Level >= Singleton<Gamemanager>.Instance.DatalevelEnemy[enemyId].Count)
        {
            isMaxLevelUpgrade = true;
            isUpgrade = false;
        }
        else
        {
            isMaxLevelUpgrade = false;
        }
            Upgrade_Button.GetComponent<UpgradeEnemyButton>().SetupDisplayMaxLevel(isMaxLevelUpgrade);

        IsViewSpellCard = SetupPropertiesView(enemyId);
        // In the upgrade path the old numbers are parsed back from the labels so SlidingNumber can
        // animate from old to new. The labels must hold plain integers, or int.Parse throws a
        // FormatException.
        if (isUpgrade)
        {
            var _coin = Singleton<Gamemanager>.Instance.GetCoinTarget(enemyId, level);
            var _currentLevel = int.Parse(LevelText.text);
            var _currentCoin = int.Parse(CoinUpgrade.text);
            var _currentdamage = int.Parse(ListProperties[(int)PropertyItem.Damage].Value.text);
            var _currentHp = int.Parse(ListProperties[(int)PropertyItem.Health].Value.text);


            //lấy giá trị chuẩn bị nâng cấp
            LevelText.GetComponent<SlidingNumber>().SetNum(level, _currentLevel);
            CoinUpgrade.GetComponent<SlidingNumber>().SetNum(_coin, _currentCoin);
            ListProperties[(int)PropertyItem.Damage].Value.GetComponent<SlidingNumber>().SetNum(damage, _currentdamage);
            ListProperties[(int)PropertyItem.Health].Value.GetComponent<SlidingNumber>().SetNum(health, _currentHp);
            // Spell rows are not animated; they are set directly from the current level's row.
            if (IsViewSpellCard)
            {
                switch (enemyId)
                {
                    case 17:
                        // Level - 1 is the current level's row, so level 1 reads row 0.
                        ListProperties[(int)PropertyItem.AreaAttack].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property1 + string.Empty;
                        break;
                    case 11:
                        ListProperties[(int)PropertyItem.Duration].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property2 + string.Empty;
                        break;
                    case 25:
                        ListProperties[(int)PropertyItem.AreaAttack].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property1 + string.Empty;
                        ListProperties[(int)PropertyItem.Duration].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property2 + string.Empty;

                        break;
                    case 26:
                        ListProperties[(int)PropertyItem.AreaAttack].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property1 + string.Empty;
                        ListProperties[(int)PropertyItem.Duration].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property2 + string.Empty;
                        ListProperties[(int)PropertyItem.HealingPerSecond].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property3 + string.Empty;
                        break;
                    case 27:
                        ListProperties[(int)PropertyItem.AreaAttack].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property1 + string.Empty;
                        ListProperties[(int)PropertyItem.Duration].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property2 + string.Empty;
                        ListProperties[(int)PropertyItem.Boost].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property3 + string.Empty;
                        break;
                }
            }
        }
        else
        {
            LevelText.text = string.Empty + level;
            ListProperties[(int)PropertyItem.Damage].Value.text = string.Empty + damage;
            ListProperties[(int)PropertyItem.Health].Value.text = string.Empty + health;
            if (IsViewSpellCard)
            {
                switch (enemyId)
                {
                    case 17:
                        ListProperties[(int)PropertyItem.AreaAttack].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property1 + string.Empty;
                        break;
                    case 11:
                        ListProperties[(int)PropertyItem.Duration].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property2 + string.Empty;
                        break;
                    case 25:
                        ListProperties[(int)PropertyItem.AreaAttack].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property1 + string.Empty;
                        ListProperties[(int)PropertyItem.Duration].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property2 + string.Empty;
                        break;
                    case 26:
                        ListProperties[(int)PropertyItem.AreaAttack].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property1 + string.Empty;
                        ListProperties[(int)PropertyItem.Duration].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property2 + string.Empty;
                        ListProperties[(int)PropertyItem.HealingPerSecond].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property3 + string.Empty;
                        break;
                    case 27:
                        ListProperties[(int)PropertyItem.AreaAttack].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property1 + string.Empty;
                        ListProperties[(int)PropertyItem.Duration].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property2 + string.Empty;
                        ListProperties[(int)PropertyItem.Boost].Value.text = Singleton<Gamemanager>.Instance.DataSpellCard[enemyId][Level - 1].Property3 + string.Empty;
                        break;
                }
            }

            if (!isMaxLevelUpgrade)
            {
                // Below max level the cost comes from GetCoinTarget for this card and level; at
                // max level it shows 0.
                CoinUpgrade.text = string.Empty + Singleton<Gamemanager>.Instance.GetCoinTarget(enemyId, level);
            }
            else
            {
                CoinUpgrade.text = "0";
            }
        }

        // Assigned only here, after the value branches but before the bar, skill and preference
        // steps that read it.
        EnemyId = enemyId;
        // Each term is set only when that row's label has a Localize component.
        if (ListProperties[(int)PropertyItem.Type].Value.GetComponent<Localize>())
        {
            ListProperties[(int)PropertyItem.Type].Value.GetComponent<Localize>().SetTerm(UltiGenerics.ParseTypeToIdTerm(type));
        }

        if (ListProperties[(int)PropertyItem.Speed].Value.GetComponent<Localize>())
        {
            // The speed becomes a localization term by comparison with the three move-speed
            // thresholds.
            ListProperties[(int)PropertyItem.Speed].Value.GetComponent<Localize>().SetTerm(UltiGenerics.ConvertNumberproperty(speed, LimitSlowMoveSpeed, LimitNormalMoveSpeed, LimitFastMoveSpeed, false));
        }

        if (ListProperties[(int)PropertyItem.AttackSpeed].Value.GetComponent<Localize>())
        {
            ListProperties[(int)PropertyItem.AttackSpeed].Value.GetComponent<Localize>().SetTerm(UltiGenerics.ConvertNumberproperty(attackSpeed, LimitSlowAttackSpeed, LimitNormalAttackSpeed, LimitFastAttackSpeed, true));
        }

        HeroNameText.text = string.Empty + heroName;
        CurrentCard = currentCard;
        TargetCard = targetCard;
        
        // The upgrade is locked while cards are short or the card is at max. Otherwise it is
        // unlocked, and the get-more-coin guide is flagged when coins fall below the cost.
        if (currentCard < targetCard || Level >= Singleton<Gamemanager>.Instance.DatalevelEnemy[enemyId].Count)
        {
            Upgrade_Button.GetComponent<UpgradeEnemyButton>().IsCanUpgrade = false;
            UpgradeButtonLock.gameObject.SetActive(true);
        }
        else
        {
            UpgradeButtonLock.gameObject.SetActive(false);
            Upgrade_Button.GetComponent<UpgradeEnemyButton>().IsCanUpgrade = true;
            if (Singleton<Gamemanager>.Instance.UserData.Coin < Singleton<Gamemanager>.Instance.GetCoinTarget(enemyId, level))
            {
                Upgrade_Button.GetComponent<UpgradeEnemyButton>().IsShowGuideGetMoreCoin = true;
            }
            else
            {
                Upgrade_Button.GetComponent<UpgradeEnemyButton>().IsShowGuideGetMoreCoin = false;
            }
        }
        // Clicking follows the lock overlay: a visible lock means the button cannot be pressed.
        Upgrade_Button.GetComponent<Button>().interactable = !UpgradeButtonLock.gameObject.activeSelf;
        // Called after EnemyId and Level are set, because SetUpCardBar passes them on to
        // ClearBonus and SetupBonusPreUpgrade.
        SetUpCardBar(currentCard, targetCard);
        // Icons are rebuilt only when a refresh is requested and the card is not in locked view;
        // Skill is then replaced by the container's current children.
        if (isRefreshSkill && isNotViewLock)
        {
            SkillSetUp.Resize(Singleton<Gamemanager>.Instance.Enemydata[EnemyId].Skill.Count);
            Skill = new List<GameObject>();
            for (int i = 0; i < SkillSetUp.transform.childCount; i++)
            {
                Skill.Add(SkillSetUp.transform.GetChild(i).gameObject);
            }
            // Skill[i] is indexed per skill, so Resize must leave at least as many children as the
            // card has skills.
            for (int i = 0; i < Singleton<Gamemanager>.Instance.Enemydata[EnemyId].Skill.Count; i++)
            {
                // Skill id 0 is an empty slot and is hidden. Other ids are 1-based into IconSkills
                // and IconSkillLocks, hence skillId - 1.
                if (Singleton<Gamemanager>.Instance.Enemydata[EnemyId].Skill[i] != 0)
                {
                    int skillId = Singleton<Gamemanager>.Instance.Enemydata[EnemyId].Skill[i];
                    Skill[i].GetComponent<ViewInformationSkill>().idSkill = skillId;
                    Skill[i].GetComponent<Image>().sprite = Singleton<GuiMenuController>.Instance.IconSkills[skillId - 1];
                    Skill[i].transform.GetChild(0).GetComponent<Image>().sprite = Singleton<GuiMenuController>.Instance.IconSkillLocks[skillId - 1];

                    // The lock label gets the unlock level as its VALUE parameter before its term
                    // is set.
                    if (Skill[i].transform.GetChild(0).GetComponentInChildren<Localize>(true))
                    {
                        Skill[i].transform.GetChild(0).GetComponentInChildren<LocalizationParamsManager>(true).SetParameterValue("VALUE", Singleton<Gamemanager>.Instance.Enemydata[EnemyId].LevelUpgradeSkill[i].ToString(), true);
                        Skill[i].transform.GetChild(0).GetComponentInChildren<Localize>(true).SetTerm("TxtCardLeveUnlock1");
                    }
                }
                else
                {
                    // Id 0 slots are hidden rather than given an icon.
                    Skill[i].gameObject.SetActive(false);
                }
            }

        }

        // UnLockSkill indexes Skill, so a refresh must have filled it for this card.
        if(isNotViewLock)
           UnLockSkill(level, Singleton<Gamemanager>.Instance.Enemydata[EnemyId].Skill.Count);

        // Example: level 3 with 10 level rows shows "3/10".
        InfoMaxLevel.text = string.Empty + level + "/" + Singleton<Gamemanager>.Instance.DatalevelEnemy[enemyId].Count;

        // The card's status key is built from StaticDatagame.EnemyCardStatus plus the id and is
        // reset to 0 once the card is viewed.
        PlayerPrefs.SetInt(StaticDatagame.EnemyCardStatus + EnemyId, 0);
        //refresh red dot on card
        Singleton<GuiMenuController>.Instance.GetComponent<NotifficationController>().RefreshNotificationCardUpgrade();
        
    }

    /// <summary>
    /// Hides every row first. A card not in SpellCardCollection gets the first Count - 4 rows and
    /// false. A spell card gets Type plus its id's rows and true; collection ids other than the
    /// five listed show no rows.
    /// </summary>
    public bool SetupPropertiesView(int enemyId)
    {
        for (int i = 0; i < ListProperties.Count; i++)
        {
            ListProperties[i].gameObject.SetActive(false);
        }
        if (!UltiGenerics.ExistIdInList(enemyId, StaticDatagame.SpellCardCollection))
        {
            for (int j = 0; j < ListProperties.Count - 4; j++)
            {
                ListProperties[j].gameObject.SetActive(true);
            }
            return false;
        }
        switch (enemyId)
        {
            case 17:
                ListProperties[(int)PropertyItem.Type].gameObject.SetActive(true);
                ListProperties[(int)PropertyItem.Damage].gameObject.SetActive(true);
                ListProperties[(int)PropertyItem.AreaAttack].gameObject.SetActive(true);
                break;
            case 11:
                ListProperties[(int)PropertyItem.Type].gameObject.SetActive(true);
                ListProperties[(int)PropertyItem.Speed].gameObject.SetActive(true);
                ListProperties[(int)PropertyItem.Duration].gameObject.SetActive(true);
                break;
            case 25:
                ListProperties[(int)PropertyItem.Type].gameObject.SetActive(true);
                ListProperties[(int)PropertyItem.AreaAttack].gameObject.SetActive(true);
                ListProperties[(int)PropertyItem.Duration].gameObject.SetActive(true);
                break;
            case 26:
                ListProperties[(int)PropertyItem.Type].gameObject.SetActive(true);
                ListProperties[(int)PropertyItem.AreaAttack].gameObject.SetActive(true);
                ListProperties[(int)PropertyItem.Duration].gameObject.SetActive(true);
                ListProperties[(int)PropertyItem.HealingPerSecond].gameObject.SetActive(true);
                break;
            case 27:
                ListProperties[(int)PropertyItem.Type].gameObject.SetActive(true);
                ListProperties[(int)PropertyItem.AreaAttack].gameObject.SetActive(true);
                ListProperties[(int)PropertyItem.Duration].gameObject.SetActive(true);
                ListProperties[(int)PropertyItem.Boost].gameObject.SetActive(true);
                break;
        }
        return true;
    }

    /// <summary>
    /// Changes only the level label and the Level field; the stats, cost and bar keep their old
    /// values.
    /// </summary>
    public void UpdateViewCard(int level)
    {
        LevelText.text = string.Empty + level;
        Level = level;
    }
    /// <summary>
    /// Child 0 of each skill icon is its lock overlay, shown while the level is below that skill's
    /// unlock level. Example: unlock level 5 at level 3 shows the lock; at level 5 it hides.
    /// </summary>
    public void UnLockSkill(int level, int countSkill)
    {
        for (int i = 0; i < countSkill; i++)
        {
            Skill[i].transform.GetChild(0).gameObject.SetActive(level < Singleton<Gamemanager>.Instance.Enemydata[EnemyId].LevelUpgradeSkill[i]);
        }
    }

    /// <summary>
    /// Remap turns currentCard from 0..targetCard into 0..1; 6 of 10 gives 0.6, so the bar scales
    /// to 0.6 and reads "6/10".
    /// </summary>
    private void SetUpCardBar(int currentCard, int targetCard)
    {
        var progress = MoreMountains.Tools.MMMaths.Remap(currentCard, 0, targetCard, 0, 1);
        // Emptied first so an earlier card's bonus text does not stay on screen when this one is
        // not full.
        ClearBonus(EnemyId, Level);
        // Example: 12 of 10 gives 1.2, which is capped at 1. The bar is hidden, the full arrow and
        // floating marker appear, and the bonus preview is filled.
        if (progress >= 1)
        {
            CardBar.gameObject.SetActive(false);
            Floating.SetActive(true);
            NormalArrow.SetActive(false);
            FullArrow.SetActive(true);
            progress = 1;
            SetupBonusPreUpgrade();
        }
        else
        {
            Floating.SetActive(false);
            CardBar.gameObject.SetActive(true);
            NormalArrow.SetActive(true);
            FullArrow.SetActive(false);
        }
        CardBar.localScale = new Vector3(progress, 1, 1);
        CardInfomationText.text = currentCard + "/" + targetCard;
    }

    /// <summary>
    /// Gives a bar x from minus the width (no cards) to 0 (full). Example: width 200 and 5 of 10
    /// gives 0.5 * 200 - 200 = -100.
    /// </summary>
    Vector2 ReturnPosition(int currentCard, int targetCard)
    {
        _minX = 0 - CardBar.rect.width;
        if (currentCard < targetCard)
            return new Vector2((float)currentCard / (float)targetCard * CardBar.rect.width + _minX,
                this.CardBar.localPosition.y);
        else
            return new Vector2(CardBar.rect.width + _minX, this.CardBar.localPosition.y);
    }

    public void DiableEnemyPreview()
    {
        // Hides the enemy preview held by GuiMenuController.
        Singleton<GuiMenuController>.Instance.EnemyPreview.DisActive();
    }

    /// <summary>
    /// The close button's icon sits on child 0; its sprite is swapped alongside interactable.
    /// </summary>
    public void DisableXButton()
    {
        XButton.interactable = false;
        XButton.transform.GetChild(0).GetComponent<Image>().sprite = DisabaleXButtonSprite;
    }

    public void TurnOnXButton()
    {
        XButton.interactable = true;
        XButton.transform.GetChild(0).GetComponent<Image>().sprite = XButtonSprite;
    }
    private void OnDisable()
    {
        // Clears the skill container's children each time the panel is disabled.
        SkillSetUp.ClearChild();
    }
}
