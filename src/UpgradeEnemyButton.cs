/*
 * Handles the upgrade button on the card detail view. A click does nothing unless IsCanUpgrade is
 * set. If IsShowGuideGetMoreCoin is set, it shows a popup pointing to the coin shop and plays a
 * sound instead of upgrading. Otherwise it charges the coin cost, raises the card's level and
 * consumes the required cards. It then redraws the parent ViewCardController with the new level's
 * stats and saves the result to PlayerPrefs, the save bundle and cloud save. Other members colour
 * the coin text and switch between the cost and a max-level label.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeEnemyButton : MonoBehaviour
{
    private Button btn;
    public Image BG;
    public TMPro.TextMeshProUGUI CoinUpgrade;
    public TMPro.TextMeshProUGUI Title;
    public TMPro.TextMeshProUGUI MaxLevel;

    [Header("ActiveEffect")] public GameObject Effectupgrade;
    public GameObject Effectupgrade2;

    /// <summary>
    /// When set, the enemy preview plays an attack after a successful upgrade.
    /// </summary>
    [Header("")] public bool IsAttackWhenUpgrade;

    [Header("Color")] [SerializeField] public Color ColorUnableUpgrade = Color.red;
    [SerializeField] public Color ColorAbleUpgrade = Color.white;

    /// <summary>
    /// Defaults to false; until it is set true, clicks have no effect.
    /// </summary>
    [HideInInspector] public bool IsCanUpgrade;

    [Header("Not enough coin")] [SerializeField]
    public bool IsShowGuideGetMoreCoin;

    [SerializeField] public AudioClip ClipNotEnoughCoin;
    [SerializeField] public float VolumeClipNotEnoughCoin = 0.5f;

    private static Action ACTION_HIDE_ENERGY_GROUP;
    private static Action ACTION_SHOW_ENERGY_GROUP;


    // Start is called before the first frame update
    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);
    }

    public void TaskOnClick()
    {
        if (!IsCanUpgrade)
            return;
        // This branch returns before any coin or level change. The first callback opens the coin
        // shop, and it and the other supplied callback both restart the "popup1anim" tween.
        if (IsShowGuideGetMoreCoin)
        {
            SIS.ShopManager.ShowMessage("TxtCardUpgradeCoinTitleVisitShop",
                "TxtCardUpgradeCoinDescriptionVisitShop",
                PopupImagniationController.TypePopup.OneButtonOkWithDescription,
                () =>
                {
                    GuiMenuController.Instance.InfomationUserController.OpenShopCoin();
                    SIS.ShopManager.instance.errorWindow.TypePopup1.GetComponent<DOTweenAnimation>()
                        .DORestartById("popup1anim");
                }, null, () =>
                {
                    SIS.ShopManager.instance.errorWindow.TypePopup1.GetComponent<DOTweenAnimation>()
                        .DORestartById("popup1anim");
                },"BtnCardUpgradeCoinVisitShop", string.Empty, false, false);
            Gamemanager.Instance.PlayAudio(ClipNotEnoughCoin, VolumeClipNotEnoughCoin, transform.position, false);
            return;
        }

        // Both effects are optional; only Effectupgrade also disables the view's X button.
        if (Effectupgrade2 != null)
            Effectupgrade2.SetActive(true);
        if (Effectupgrade != null)
        {
            Effectupgrade.SetActive(true);
            GuiMenuController.Instance.ViewCardController.DisableXButton();
        }

        GetComponent<SfxButtonController>().TaskOnClick();
        ViewCardController _viewCard = GetComponentInParent<ViewCardController>();
        // The cost uses the card's level before the increment below.
        int _coinTarget = Gamemanager.Instance.GetCoinTarget(_viewCard.EnemyId, _viewCard.Level);
        SIS.DBManager.IncreaseFunds(StaticDatagame.Coin, -_coinTarget);
        // The balance is read back from the shop database after the deduction, then copied into
        // user data and PlayerPrefs.
        Gamemanager.Instance.UserData.Coin = SIS.DBManager.GetFunds(StaticDatagame.Coin);
        PlayerPrefs.SetInt(StaticDatagame.Coin, Gamemanager.Instance.UserData.Coin);
        GuiMenuController.Instance.InfomationUserController.UpdateInfo(2);
        Firebase.Analytics.FirebaseAnalytics.LogEvent("UpgradeCard", "upgradecard", _viewCard.EnemyId);
        _viewCard.Level += 1;
        // Spends the old level's target and clamps at zero: 7 cards held against a target of 10
        // leaves 0.
        _viewCard.CurrentCard -= _viewCard.TargetCard;
        if (_viewCard.CurrentCard <= 0)
            _viewCard.CurrentCard = 0;

        Gamemanager.Instance.UserData.UpdateData(_viewCard.EnemyId, _viewCard.Level, _viewCard.CurrentCard);
        int _target;

        // Level is now one higher, so the next target is read from row Level. With 5 rows, levels
        // 1–4 take that row's cardUpgrade, and level 5 gets 0.
        if (_viewCard.Level < Gamemanager.Instance.DatalevelEnemy[_viewCard.EnemyId].Count)
            _target = (int) Gamemanager.Instance.DatalevelEnemy[_viewCard.EnemyId][_viewCard.Level].cardUpgrade;
        else
            _target = 0;

        // Damage and health come from row Level - 1, which is the row for the new level.
        _viewCard.SetUpView(_viewCard.EnemyId, _viewCard.Level,
            (int) Gamemanager.Instance.DatalevelEnemy[_viewCard.EnemyId][_viewCard.Level - 1].damage,
            (int) Gamemanager.Instance.DatalevelEnemy[_viewCard.EnemyId][_viewCard.Level - 1].health,
            Gamemanager.Instance.Enemydata[_viewCard.EnemyId].TypeHero, Gamemanager.Instance.Enemydata[_viewCard.EnemyId].MoveSpeed,
            Gamemanager.Instance.Enemydata[_viewCard.EnemyId].TimeBetweenAttack,
            _viewCard.CurrentCard, _target,
            Gamemanager.Instance.NameEnemydata[_viewCard.EnemyId].nameEnemy, false, false, true);

        // The Level array is indexed by EnemyId - 1, while the PlayerPrefs keys append the raw id.
        Gamemanager.Instance.Level[_viewCard.EnemyId - 1] = _viewCard.Level;
        PlayerPrefs.SetInt(StaticDatagame.EnemyLevel + _viewCard.EnemyId, _viewCard.Level);
        PlayerPrefs.SetInt(StaticDatagame.Enemycard + _viewCard.EnemyId, _viewCard.CurrentCard);

        DoPLayAnimUpgrade(_viewCard);

        // The save bundle is rebuilt before the cloud save is requested.
        Gamemanager.Instance.InitDataBundleToSave();

        Gamemanager.Instance.cloudSaveSystem.SaveToCloud();
        if (IsAttackWhenUpgrade)
            GuiMenuController.Instance.EnemyPreview.FirtViewAttack(_viewCard.EnemyId);

        // Notifications refresh only for cards in the battle deck while menu index 1 is current.
        if (Gamemanager.Instance.ExistInBattleCard(_viewCard.EnemyId) &&
            GuiMenuController.Instance.CurrentIndex == 1)
        {
            GuiMenuController.Instance.GetComponent<NotifficationController>().RefreshNotificationCardUpgrade();
        }
    }

    /// <summary>
    /// Play animation after upgrade.
    /// </summary>
    /// <param name="_view"></param>
    public void DoPLayAnimUpgrade(ViewCardController _view)
    {
        // Restarts the tweens on property rows 1 and 2 for most enemies and rows 1 and 5 for id
        // 17. For id 11 it restarts none.
        if (_view.EnemyId != 17 && _view.EnemyId != 11)
        {
            _view.ListProperties[1].Value.GetComponent<DOTweenAnimation>().DORestart();
            _view.ListProperties[2].Value.GetComponent<DOTweenAnimation>().DORestart();
        }
        else if (_view.EnemyId == 17)
        {
            _view.ListProperties[1].Value.GetComponent<DOTweenAnimation>().DORestart();
            _view.ListProperties[5].Value.GetComponent<DOTweenAnimation>().DORestart();
        }
        else if (_view.EnemyId == 11)
        {
        }
    }


    public void ReadlyOne(DOTweenAnimation anim)
    {
        anim.DOPlay();
    }

    /// <summary>
    /// The default true selects ColorUnableUpgrade.
    /// </summary>
    public void SetColorIcon(bool isUnable = true)
    {
        CoinUpgrade.color = isUnable ? ColorUnableUpgrade : ColorAbleUpgrade;
    }

    /// <summary>
    /// Display title or Max Level when upgrade card.
    /// </summary>
    /// <param name="_isMaxLevel"></param>
    public void SetupDisplayMaxLevel(bool _isMaxLevel = false)
    {
        // Hides or shows the whole parent object of CoinUpgrade, not only the text.
        if (_isMaxLevel)
        {
            Title.gameObject.SetActive(false);
            CoinUpgrade.transform.parent.gameObject.SetActive(false);
            MaxLevel.gameObject.SetActive(true);
        }
        else
        {
            Title.gameObject.SetActive(true);
            CoinUpgrade.transform.parent.gameObject.SetActive(true);
            MaxLevel.gameObject.SetActive(false);
        }
    }
}
