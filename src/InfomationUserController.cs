/*
 * Drives the user header bar: it fills in level, experience, stamina, coin and gem from the
 * Gamemanager singleton's UserData. Coin and gem are shown by passing the new value and the number
 * currently on screen to SlidingNumber.SetNum. SetData first reloads coin and gem from PlayerPrefs
 * into UserData, while UpdateInfo only redisplays the in-memory values. Other methods choose which
 * header groups and add buttons are visible or usable, send the coin and gem buttons to the shop
 * through GuiMenuController (closing an open card view first), and rewire the Back button's click
 * handler.
 */
using DG.Tweening;
using MEC;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InfomationUserController : MonoBehaviour
{
    #region config

    public TextMeshProUGUI NameProfile;
    public TextMeshProUGUI LevelProfile;
    public TextMeshProUGUI ExpDetail;
    public TextMeshProUGUI ArenaPoint;
    public TextMeshProUGUI CoinText;
    public TextMeshProUGUI GemText;
    public Button         ButtonGem, ButtonCoin;
    public RectTransform  ExpBarRect, ForcegroundExpBarRect;

    public Sprite AddButtonLockedSprite;
    public Sprite AddButtonSprite;

    public GameObject Back, Profile, Arena, Gem, Coin, DailyBonus, Setting;

    /// <summary>
    /// NaughtyAttributes shows these two fields in the Inspector only while HasUseInTutorial
    /// returns true, that is, while IsTutorial is off.
    /// </summary>
    [ShowIf("HasUseInTutorial")]
    public GameObject FreeGem, SaleOff;

    public bool IsTutorial;

    #endregion

    private bool HasUseInTutorial()
    {
        return !IsTutorial;
    }

    /// <summary>
    /// This runs every time the header is shown, so level, experience, coins and gems are re-read on
    /// each show.
    /// </summary>
    private void OnEnable()
    {
        LevelProfile.text = string.Empty + Singleton<Gamemanager>.Instance.UserData.LevelUserInfomation;


        var currentExp = Singleton<Gamemanager>.Instance.UserData.CurrentExp;
        var expNeed    = Singleton<Gamemanager>.Instance.UserData.ExpNeedUpgrade;

        ExpDetail.text = currentExp + " / " + expNeed;

        // Moves the bar to -width + (CurrentExp / ExpNeedUpgrade) * width, and the float cast
        // keeps the ratio fractional. Example: with width 200 and 30 of 120 exp, x = -200 + 0.25 *
        // 200 = -150, which shifts the bar left by three quarters of its width.
        ExpBarRect.localPosition = new Vector3(-ForcegroundExpBarRect.rect.width +
                                               (float) Singleton<Gamemanager>.Instance.UserData.CurrentExp /
                                               Singleton<Gamemanager>.Instance.UserData.ExpNeedUpgrade *
                                               ForcegroundExpBarRect.rect.width,
            ExpBarRect.localPosition.y,
            ExpBarRect.localPosition.z);

        // Also refreshes stamina, and reloads coin and gem from PlayerPrefs.
        SetData();
    }

    public void SetData()
    {
        LevelProfile.text = string.Empty + Singleton<Gamemanager>.Instance.UserData.LevelUserInfomation;

        ArenaPoint.text = string.Empty + Singleton<Gamemanager>.Instance.UserData.Stamina;

        int last;

        // The number currently on screen is where the slide starts. When the text is empty or not
        // a plain integer, TryParse fails and the start is 0.
        int.TryParse(CoinText.text, out last);

        int GemLast;
        int.TryParse(GemText.text, out GemLast);

        // UserData's coin and gem are replaced by the saved PlayerPrefs values before they are
        // shown, and GetInt gives 0 when a key is missing.
        Singleton<Gamemanager>.Instance.UserData.Coin = PlayerPrefs.GetInt(StaticDatagame.Coin);
        Singleton<Gamemanager>.Instance.UserData.Gem  = PlayerPrefs.GetInt(StaticDatagame.Gem);

        CoinText.GetComponent<SlidingNumber>().SetNum(Singleton<Gamemanager>.Instance.UserData.Coin, last);

        GemText.GetComponent<SlidingNumber>().SetNum(Singleton<Gamemanager>.Instance.UserData.Gem, GemLast);
    }

    /// <summary>
    /// Redisplays one in-memory value without reading PlayerPrefs: index 2 is coin and 3 is gem,
    /// while 0, 1 or any other index changes nothing.
    /// </summary>
    public void UpdateInfo(int index)
    {
        switch (index)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                int last;

                int.TryParse(CoinText.text, out last);

                CoinText.GetComponent<SlidingNumber>().SetNum(Singleton<Gamemanager>.Instance.UserData.Coin, last);
                break;
            case 3:

                int GemLast;
                int.TryParse(GemText.text, out GemLast);

                GemText.GetComponent<SlidingNumber>().SetNum(Singleton<Gamemanager>.Instance.UserData.Gem, GemLast);

                break;
        }
    }

    /// <summary>
    /// Setting the texts to "0" makes the next SetData or UpdateInfo slide up from zero.
    /// </summary>
    public void ResetDataUi()
    {
        LevelProfile.text = string.Empty;
        ArenaPoint.text   = "0";
        CoinText.text     = "0";
        GemText.text      = "0";
    }

    #region buttonjob

    /// <summary>
    /// Registers a handler on the third child of the coin group's parent that adds 2000 to
    /// UserData.Coin and slides the display. Each call adds one more handler, so after two calls a
    /// single click adds 4000.
    /// </summary>
    public void AddCoin()
    {
        CoinText.transform.parent.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
        {
            int last;

            int.TryParse(CoinText.text, out last);

            Singleton<Gamemanager>.Instance.UserData.Coin += 2000;

            CoinText.GetComponent<SlidingNumber>().SetNum(Singleton<Gamemanager>.Instance.UserData.Coin, last);
        });
    }

    public void OpenShopCoin()
    {
        // When the card view is open, its close button is pressed first and the shop opens only
        // after timed delays; otherwise the shop opens at once on index 1.
        if (Singleton<GuiMenuController>.Instance.ViewCardController.gameObject.activeSelf)
        {
            Singleton<GuiMenuController>.Instance.ViewCardController.XButton.onClick.Invoke();
            // With CurrentIndex 3, the preparation screen is closed and the region map hidden
            // after 0.1 seconds. In the other branch, the card view's close button is pressed a
            // second time instead. Either way the shop opens 0.05 seconds after that step.
            if (Singleton<GuiMenuController>.Instance.CurrentIndex == 3)
            {
                Timing.CallDelayed(0.1f, () =>
                {
                    Singleton<GuiMenuController>.Instance.PreparationPlaySceneController.XButton.onClick.Invoke();
                    Singleton<GuiMenuController>.Instance.RegionControllers.gameObject.SetActive(false);

                    Timing.CallDelayed(0.05f, () =>
                    {
                        Singleton<GuiMenuController>.Instance.Shop_Button.TaskOnClick(true, 1);
                    });
                });
            }
            else
            {
                Timing.CallDelayed(0.1f, () =>
                {
                    Singleton<GuiMenuController>.Instance.ViewCardController.XButton.onClick.Invoke();
                    Timing.CallDelayed(0.05f, () =>
                    {
                        Singleton<GuiMenuController>.Instance.Shop_Button.TaskOnClick(true, 1);
                    });
                });
            }
        }
        else
        {
            Singleton<GuiMenuController>.Instance.Shop_Button.TaskOnClick(true, 1);
        }

    }

    /// <summary>
    /// Uses the same close-then-open sequence as OpenShopCoin, but with 0.2 second delays, no
    /// CurrentIndex branch, and shop index 0.
    /// </summary>
    public void OpenShopGem()
    {
        if (Singleton<GuiMenuController>.Instance.ViewCardController.gameObject.activeSelf)
        {
            Singleton<GuiMenuController>.Instance.ViewCardController.XButton.onClick.Invoke();
            Timing.CallDelayed(0.2f, () =>
            {
                Singleton<GuiMenuController>.Instance.ViewCardController.XButton.onClick.Invoke();
                Timing.CallDelayed(0.2f, () =>
                {
                    Singleton<GuiMenuController>.Instance.Shop_Button.TaskOnClick(true, 0);
                });
            });
        }
        else
        {
            Singleton<GuiMenuController>.Instance.Shop_Button.TaskOnClick(true, 0);
        }
    }

    /// <summary>
    /// Opens the shop at index 4 directly, without closing the card view.
    /// </summary>
    public void OpenShopSale()
    {
        Singleton<GuiMenuController>.Instance.Shop_Button.TaskOnClick(true, 4);
    }

    #endregion

    /// <summary>
    /// Shows the level group (LevelProfile's grandparent) and the arena, coin and gem groups, and
    /// unlocks both add buttons. ActiveButtonCoinGem and DeActiveButtonCoinGem toggle only the
    /// buttons and their sprite.
    /// </summary>
    public void ActiveAll()
    {
        LevelProfile.transform.parent.parent.gameObject.SetActive(true);
        ArenaPoint.transform.parent.gameObject.SetActive(true);
        CoinText.transform.parent.gameObject.SetActive(true);
        GemText.transform.parent.gameObject.SetActive(true);

        ButtonCoin.interactable = ButtonGem.interactable = true;

        ButtonCoin.GetComponent<Image>().sprite = ButtonGem.GetComponent<Image>().sprite =
                AddButtonSprite;
    }

    public void DeActiveButtonCoinGem()
    {
        ButtonCoin.interactable = ButtonGem.interactable = false;

        ButtonCoin.GetComponent<Image>().sprite = ButtonGem.GetComponent<Image>().sprite =
                AddButtonLockedSprite;
    }

    public void ActiveButtonCoinGem()
    {
        ButtonCoin.interactable = ButtonGem.interactable = true;

        ButtonCoin.GetComponent<Image>().sprite = ButtonGem.GetComponent<Image>().sprite =
                AddButtonSprite;
    }

    /// <summary>
    /// Shows only the coin and gem groups, with both add buttons locked.
    /// </summary>
    public void TurnOnCoinGem()
    {
        LevelProfile.transform.parent.parent.gameObject.SetActive(false);
        ArenaPoint.transform.parent.gameObject.SetActive(false);
        CoinText.transform.parent.gameObject.SetActive(true);
        GemText.transform.parent.gameObject.SetActive(true);

        ButtonCoin.interactable = ButtonGem.interactable = false;

        ButtonCoin.GetComponent<Image>().sprite = ButtonGem.GetComponent<Image>().sprite =
                AddButtonLockedSprite;
    }


    /// <summary>
    /// Swaps the profile, daily bonus and setting panels for the Back button, and restarts Back's
    /// tween by id.
    /// </summary>
    public void DeActiveProfile()
    {
        Back.SetActive(true);
        Back.GetComponent<DOTweenAnimation>().DORestartById("punposbackinfomation");

        Profile.SetActive(false);
        DailyBonus.SetActive(false);
        Setting.SetActive(false);
    }

    /// <summary>
    /// Each panel is activated and its tween restarted only when it was inactive, so repeated calls
    /// do not replay animations. Back is hidden only when Profile was inactive.
    /// </summary>
    public void TurnOnProfile()
    {
        if (!Profile.activeSelf)
        {
            Back.SetActive(false);
            Profile.SetActive(true);
            Profile.GetComponent<DOTweenAnimation>().DORestartById("punposprofile2");
        }

        if (!DailyBonus.activeSelf)
        {
            DailyBonus.SetActive(true);
            DailyBonus.GetComponent<DOTweenAnimation>().DORestartById("punposdlb");
        }

        if (!Setting.activeSelf)
        {
            Setting.SetActive(true);
            Setting.GetComponent<DOTweenAnimation>().DORestartById("punposst001");
        }
    }

    public void AddNormalBackButton(bool isNormal = true)
    {
        var btn = Back.GetComponent<Button>();
        // RemoveAllListeners clears handlers added from script, so each call leaves one
        // script-added Back handler. That handler passes !isNormal to BackFormCardUpgradeToMenu.
        btn.onClick.RemoveAllListeners();

        if (isNormal)
        {
            btn.onClick.AddListener(delegate
            {
                Singleton<GuiMenuController>.Instance.BackFormCardUpgradeToMenu(false);
            }
            );
        }
        else
        {
            btn.onClick.AddListener(delegate
            {
                Singleton<GuiMenuController>.Instance.BackFormCardUpgradeToMenu(true);
            }
            );
        }
    }

    public void AddNormalBackFormSelectMap()
    {
        var btn = Back.GetComponent<Button>();
        btn.onClick.RemoveAllListeners();

        // Replaces the handler in the same way as AddNormalBackButton, but routes Back to
        // BackFromSelectMapToMenu.
        btn.onClick.AddListener(delegate { Singleton<GuiMenuController>.Instance.BackFromSelectMapToMenu(); });
    }
}
