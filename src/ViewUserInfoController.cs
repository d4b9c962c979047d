/*
 * User profile panel. SetupView writes the level in yellow rich text, the exp bar, health and the
 * obtained-card count. SetupLogin and SetupInvite hand off to FBManager. The login callback copies
 * the profile picture and name into the panel. CloseView returns to the menu screen that opened
 * the panel or, during gameplay, hides the gameplay copy and calls BackMenu(0).
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using FeatureFB;
using MEC;

public class ViewUserInfoController : MonoBehaviour
{   
    public Image ImageProfileUser;
    public List<Sprite> DefaultImageProfile;
    public TextMeshProUGUI NameUser;
    public TextMeshProUGUI LevelUser;
    public TextMeshProUGUI CurrentExp;
    public TextMeshProUGUI Healths;
    public TextMeshProUGUI CardObtaineds;
    public Button Facebook;
    public Button Invite;
    public Button GiftCode;

    public RectTransform ExpBar;
    public RectTransform ExpBg;

    public void SetupView(Sprite profile, string name, int level,int currentExp,int expNeed,int health,int countCardObtianed)
    {
        LevelUser.text = "<color=yellow>" + level + "</color>";
        SetUpExpBar(currentExp,expNeed);
        Healths.text = health + string.Empty;
        CardObtaineds.text = countCardObtianed + string.Empty;
    }

    public void SetupLogin()
    {
        FBManager.Instance.Login(delegate
        {
            // The picture and name are copied inside the callback passed to Login, so they change
            // only when FBManager runs it.
            ImageProfileUser.sprite = FBManager.Instance.profiles;
            NameUser.text = FBManager.Instance.userName;
        }, null);
    }

    public void SetupInvite()
    {
        FBManager.Instance.FacebookInvite();
    }

    public void SetupGiftCode()
    {

    }

    private void SetUpExpBar(int _currentExp,int _expNeedUpgrade)
    {
        // The bar slides left of its background by the missing share. Example: width 300 and 40 of
        // 100 gives x = -300 + 0.4 * 300 = -180. The division is done in float, so expNeed must be
        // positive for a finite position.
        ExpBar.localPosition = new Vector3(-ExpBg.rect.width + (float)_currentExp / _expNeedUpgrade * ExpBg.rect.width, this.ExpBar.localPosition.y, this.ExpBar.localPosition.z);
        CurrentExp.text = _currentExp + "/" + _expNeedUpgrade;
    }

    public void CloseView(bool isInGameplay = false)
    {
        if (!isInGameplay)
        {
            Singleton<GuiMenuController>.Instance.ViewUserController.gameObject.SetActive(false);
            // The enemy preview comes back only when the card view is still open on tab 1.
            if (Singleton<GuiMenuController>.Instance.CurrentIndex == 1 && Singleton<GuiMenuController>.Instance.ViewCardController.gameObject.activeSelf)
            {
                Singleton<GuiMenuController>.Instance.EnemyPreview.gameObject.SetActive(true);
            }
            // The region view is shown again when the profile was opened from it, and the flag is
            // cleared; opened from the world map, the world map comes back.
            if (Singleton<GuiMenuController>.Instance.IsPrebattleScene)
            {
                Singleton<GuiMenuController>.Instance.IsPrebattleScene = false;
                Singleton<GuiMenuController>.Instance.RegionControllers.gameObject.SetActive(true);
            }             
            else if (Singleton<GuiMenuController>.Instance.CurrentIndex == 3)
            {
                Singleton<GuiMenuController>.Instance.PayBackWorldMap();
            }
        }
        else
        {
            // In gameplay the panel belongs to GuiLevelController and is hidden only when that
            // reference is set; BackMenu(0) is called either way.
            if (Singleton<GuiLevelController>.Instance.ViewUserController != null)
            {
                Singleton<GuiLevelController>.Instance.ViewUserController.gameObject.SetActive(false);
            }

            Singleton<GuiLevelController>.Instance.BackMenu(0);
        }
    }
}
