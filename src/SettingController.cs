/*
 * Drives a settings screen whose buttons show and change music, sound-effect, Facebook and Google
 * sign-in state. Start wires the fixed buttons and calls Init, which shows the stored sound flags;
 * ChangeStateMusic and ChangeStateSfx flip those flags and save them to PlayerPrefs. The Facebook
 * path goes through FBManager, the FB.LogOut call and a polling coroutine, and the Google path
 * goes through LeaderboardManager and Social.localUser.Authenticate. Google state changes can
 * reload save data through GuiMenuController.AcceptData with loaderCloud. For each account button,
 * the listener added in code holds its next action, so every state change clears the button's
 * listeners and then adds the new one.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine.UI;
using FeatureFB;
using MEC;
using SIS;
using UnityEngine;
using DG.Tweening;

using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using Minevik.social;

public class SettingController : MonoBehaviour
{
    public Button MusicButton;
    public Button SfxButton;
    public Button LanguageButton;
    public Button FacebookButton;
    public Button GoogleButton;
    public Button CreditButton;
    public Button AchievementButton;

    /// <summary>
    /// Indicator that is shown while Facebook counts as connected and hidden otherwise;
    /// LogoutGoogle plays the same role for Google.
    /// </summary>
    public GameObject LogoutFacebook;
    public GameObject LogoutGoogle;
    public I2.Loc.Localize TextButtonFacebook;
    public I2.Loc.Localize TextButtonGoogle;
    /// <summary>
    /// Scene loader passed to GuiMenuController.AcceptData whenever Google state triggers a data
    /// reload.
    /// </summary>
    public bl_SceneLoader loaderCloud;
    private void Start()
    {
        // Init runs first so both sound buttons show the stored state before any other button is
        // wired.
        Init();
        if (LanguageButton != null)
        {
            LanguageButton.onClick.AddListener(delegate
            {
                GuiMenuController.Instance.Setting.gameObject.SetActive(false);
                if (GuiMenuController.Instance.ChooseLanguage)
                {
                    GuiMenuController.Instance.ChooseLanguage.SetActive(true);
                }
            });
        }
        if (FacebookButton != null)
        {
            FacebookButton.onClick.AddListener(delegate
            {
                // The Facebook and Credit buttons both get this same notification popup at start,
                // and ChangeStateFb or the login callbacks replace the Facebook listener later.
                ShopManager.ShowMessage("TxtFeatureNotificationTitle", "PopupSettingFeatureNotificationDescription", PopupImagniationController.TypePopup.OneButtonOkWithDescription, false);
            });
        }
        if (GoogleButton != null)
        {
            // Passing false refreshes the Google button's label and listener without loading cloud
            // data when the screen opens.
            ChangeStateGoogle(false);
        }

        if (AchievementButton != null)
        {
            AchievementButton.onClick.AddListener(delegate
            {
                LeaderboardManager.ShowAchievementUI();
            });
        }
        if (CreditButton != null)
        {
            CreditButton.onClick.AddListener(delegate
            {
                ShopManager.ShowMessage("TxtFeatureNotificationTitle", "PopupSettingFeatureNotificationDescription", PopupImagniationController.TypePopup.OneButtonOkWithDescription, false);
            });
        }
    }

    /// <summary>
    /// Sets each sound button from SoundManager: when a flag is on, the button's first child is
    /// hidden, the tween whose id ends in 1 restarts, and the click listener restarts the tween
    /// ending in 2. When the flag is off, the child is shown and the two tween ids swap. For
    /// example, with MusicOn true the music button restarts "puntoglemusicsetting1" now and
    /// "puntoglemusicsetting2" on click. The listeners added here only play tweens and do not
    /// change any flag.
    /// </summary>
    public void Init()
    {
        if (MusicButton != null)
        {
            if (SoundManager.Instance.MusicOn)
            {

                SetUpStateOnOff(MusicButton, true);
                MusicButton.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("puntoglemusicsetting1");
                // RemoveAllListeners clears only listeners added from code, so repeated Init calls
                // do not stack tween listeners.
                MusicButton.onClick.RemoveAllListeners();
                MusicButton.onClick.AddListener(delegate
                {
                    MusicButton.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("puntoglemusicsetting2");
                });
            }
            else
            {
                SetUpStateOnOff(MusicButton);
                MusicButton.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("puntoglemusicsetting2");
                MusicButton.onClick.RemoveAllListeners();
                MusicButton.onClick.AddListener(delegate
                {
                    MusicButton.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("puntoglemusicsetting1");
                });
            }
        }
        if (SfxButton != null)
        {
            if (SoundManager.Instance.SfxOn)
            {
                SetUpStateOnOff(SfxButton, true);
                SfxButton.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("puntoglesfxsetting1");
                SfxButton.onClick.RemoveAllListeners();
                SfxButton.onClick.AddListener(delegate
                {
                    SfxButton.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("puntoglesfxsetting2");
                });
            }
            else
            {
                SetUpStateOnOff(SfxButton);
                SfxButton.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("puntoglesfxsetting2");
                SfxButton.onClick.RemoveAllListeners();
                SfxButton.onClick.AddListener(delegate
                {
                    SfxButton.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("puntoglesfxsetting1");
                });
            }
        }
    }

    /// <summary>
    /// Reads the flag before changing it, so the PlayerPrefs value, the audio calls and the new
    /// flag all follow from the same starting state.
    /// </summary>
    public void ChangeStateMusic()
    {
        bool wasMusicOn = SoundManager.Instance.MusicOn;

        if (wasMusicOn)
        {
            PlayerPrefs.SetString("MusicState", "Off");
            // When turning music off, the fade starts before the sound is paused; when turning it
            // on, the sound plays before the fade-in.
            SoundManager.Instance.FadeAudioOff();
            SoundManager.Instance.PauseSound();
        }
        else
        {
            SoundManager.Instance.PlaySound();
            SoundManager.Instance.FadeAudioOn();
            PlayerPrefs.SetString("MusicState", "On");
        }
        SoundManager.Instance.MusicOn = !wasMusicOn;
        if (MusicButton != null)
        {
            // Reads back the value just saved, so this branch always matches the new flag. Unlike
            // Init, no tween is restarted here; only the indicator and the click listener change.
            if (StateMusicSfx(PlayerPrefs.GetString("MusicState")))
            {
                SetUpStateOnOff(MusicButton, true);
                MusicButton.onClick.RemoveAllListeners();
                MusicButton.onClick.AddListener(delegate
                {
                    MusicButton.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("puntoglemusicsetting2");
                });
            }
            else
            {
                SetUpStateOnOff(MusicButton);
                MusicButton.onClick.RemoveAllListeners();
                MusicButton.onClick.AddListener(delegate
                {
                    MusicButton.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("puntoglemusicsetting1");
                });
            }
        }
    }

    /// <summary>
    /// Only the exact, case-sensitive string "On" counts as on. A missing key, which GetString
    /// returns as an empty string, reads as off.
    /// </summary>
    public bool StateMusicSfx(string _state)
    {
        if (_state == "On")
            return true;
        return false;
    }
    /// <summary>
    /// The button must have at least one child, or GetChild throws. The child is active only when
    /// isOn is false, so it acts as the "off" marker.
    /// </summary>
    public void SetUpStateOnOff(Button btn, bool isOn = false)
    {
        btn.transform.GetChild(0).gameObject.SetActive(isOn == false);
    }

    /// <summary>
    /// Same flow as ChangeStateMusic but saved under "SfxState", and it only flips the flag without
    /// calling any SoundManager audio method.
    /// </summary>
    public void ChangeStateSfx()
    {
        bool wasSfxOn = SoundManager.Instance.SfxOn;

        if (wasSfxOn)
        {
            PlayerPrefs.SetString("SfxState", "Off");
        }
        else
        {
            PlayerPrefs.SetString("SfxState", "On");
        }
        SoundManager.Instance.SfxOn = !wasSfxOn;
        if (SfxButton != null)
        {
            if (StateMusicSfx(PlayerPrefs.GetString("SfxState")))
            {
                SetUpStateOnOff(SfxButton, true);
                SfxButton.onClick.RemoveAllListeners();
                SfxButton.onClick.AddListener(delegate
                {
                    SfxButton.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("puntoglesfxsetting2");
                });
            }
            else
            {
                SetUpStateOnOff(SfxButton);
                SfxButton.onClick.RemoveAllListeners();
                SfxButton.onClick.AddListener(delegate
                {
                    SfxButton.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("puntoglesfxsetting1");
                });
            }
        }
    }

    public void LoginFacebook()
    {
        FBManager.Instance.Login(delegate
        {
            OnLoginComplete();
        }, delegate
        {
            OnLoginFail();
        });
    }
    /// <summary>
    /// The label and indicator switch to the connected state before IsLogin is checked. If IsLogin
    /// returns false here, the button is left with no listener added in code.
    /// </summary>
    public void OnLoginComplete()
    {
        FacebookButton.onClick.RemoveAllListeners();
        LogoutFacebook.SetActive(true);
        TextButtonFacebook.SetTerm("BtnSettingDisconnect");
        if (FBManager.Instance.IsLogin())
        {
            FacebookButton.onClick.AddListener(delegate
            {
                LogOut();
            });
        }
    }

    public void OnLoginFail()
    {
        // After a failed login, the button's only listener added in code is a new login attempt.
        FacebookButton.onClick.RemoveAllListeners();
        LogoutFacebook.SetActive(false);
        FacebookButton.onClick.AddListener(delegate
        {
            LoginFacebook();
        });
    }

    /// <summary>
    /// Only starts LeaderboardManager; the Google button is refreshed elsewhere by
    /// ChangeStateGoogle or OnConnectionResponse.
    /// </summary>
    public void LoginGoogle()
    {

        LeaderboardManager.Init();

    }

    /// <summary>
    /// Asks for confirmation in a yes/no popup. All three callbacks restart "popup1anim" on the
    /// first grandchild of the popup object.
    /// </summary>
    public void LogOut()
    {
        MyPopupController popup = GuiMenuController.Instance.GetComponent<MyPopupController>();
        popup.instance.ShowMessage("PopupSettingDisconnectFacebookTitle", "PopupSettingDisconnectFacebookDescription", PopupImagniationController.TypePopup.YesNoButtonWithDescription, delegate ()
        {

            // The logout call is followed by polling, because the button is only rewired once
            // FB.IsLoggedIn reports false.
            if (Facebook.Unity.FB.IsLoggedIn)
            {
                Facebook.Unity.FB.LogOut();
                Timing.RunCoroutine(CheckLogOutSuccesfull(), Segment.RealtimeUpdate);
            }
            popup.instance.PopupImagniation.transform.GetChild(0).transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("popup1anim");
            // The label is set to Connect on "yes" even when no Facebook session was active.
            TextButtonFacebook.SetTerm("BtnSettingConnect");
        }, delegate
        {
            popup.instance.PopupImagniation.transform.GetChild(0).transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("popup1anim");
        }, delegate
        {
            popup.instance.PopupImagniation.transform.GetChild(0).transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("popup1anim");
        }, "BtnCommonYes", "BtnCommonNo");
    }
    public void LogOutGoogle()
    {
        MyPopupController popup = GuiMenuController.Instance.GetComponent<MyPopupController>();

        popup.instance.ShowMessage("PopupSettingDisconnectGoogleTitle", "PopupSettingDisconnectGoogleDescription", PopupImagniationController.TypePopup.YesNoButtonWithDescription, delegate ()
        {

            // Nothing is changed unless LeaderboardManager reports it is initialized. Inside the
            // try block, an exception skips every later step without notice.
            if (LeaderboardManager.IsInitialized())
            {
                try
                {
                    LeaderboardManager.Logout();
                    LogoutGoogle.SetActive(false);
                    GoogleButton.onClick.RemoveAllListeners();
                    PlayerPrefs.SetInt(StaticDatagame.StillLoginGoogle, 0);
                    GoogleButton.onClick.AddListener(delegate
                   {
                       AuthAndroid();
                   });
                    // After signing out, the save bundle is reloaded from local binary storage,
                    // and AcceptData is called with false before can_login is reset to 0.
                    Gamemanager.Instance.cloudSaveSystem.m_defaultSaveBundle = SaveLoadBinaryController.Load();
                    GuiMenuController.Instance.AcceptData(loaderCloud, false);
                    PlayerPrefs.SetInt("can_login", 0);
                    TextButtonGoogle.SetTerm("BtnSettingConnect");
                }
                catch (System.Exception) { }

            }
            popup.instance.PopupImagniation.transform.GetChild(0).transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("popup1anim");
        }, delegate
        {
            popup.instance.PopupImagniation.transform.GetChild(0).transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("popup1anim");
        }, delegate
        {
            popup.instance.PopupImagniation.transform.GetChild(0).transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestartById("popup1anim");
        }, "BtnCommonYes", "BtnCommonNo");
    }

    /// <summary>
    /// Polls every 0.2 s by starting a fresh copy of itself instead of looping, so each copy ends
    /// after one check. For example, if the logout finishes 0.5 s in, checks run at 0, 0.2 and 0.4
    /// s, and the check near 0.6 s restores the button. Polling continues as long as FB.IsLoggedIn
    /// stays true.
    /// </summary>
    IEnumerator<float> CheckLogOutSuccesfull()
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            yield return Timing.WaitForSeconds(.2f);
            Timing.RunCoroutine(CheckLogOutSuccesfull(), Segment.RealtimeUpdate);
        }
        else
        {
            LogoutFacebook.SetActive(false);
            FacebookButton.onClick.RemoveAllListeners();

            FacebookButton.onClick.AddListener(delegate
           {
               LoginFacebook();
           });
            // Clears the shown Facebook profile data by resetting it to FBManager's defaults.
            FBManager.Instance.profiles = FBManager.Instance.defaultProfiles;
        }
    }


    /// <summary>
    /// Rebuilds the Facebook button's label, indicator and single listener from the current
    /// FBManager login state.
    /// </summary>
    public void ChangeStateFb()
    {
        FacebookButton.onClick.RemoveAllListeners();
        if (FBManager.Instance.IsLogin())
        {
            TextButtonFacebook.SetTerm("BtnSettingDisconnect");
            LogoutFacebook.SetActive(true);
            FacebookButton.onClick.AddListener(delegate
           {
               LogOut();
           });
        }
        else
        {
            TextButtonFacebook.SetTerm("BtnSettingConnect");
            LogoutFacebook.SetActive(false);
            FacebookButton.onClick.AddListener(delegate
           {
               LoginFacebook();
           });
        }

    }

    /// <summary>
    /// GoogleButton, TextButtonGoogle and LogoutGoogle must all be assigned, because none is
    /// null-checked here. The initialized state of LeaderboardManager picks between the connected
    /// and disconnected setups.
    /// </summary>
    public void ChangeStateGoogle(bool isLoad = true)
    {
        GoogleButton.onClick.RemoveAllListeners();
        if (LeaderboardManager.IsInitialized())
        {
            TextButtonGoogle.SetTerm("BtnSettingDisconnect");
            LogoutGoogle.SetActive(true);
            GoogleButton.onClick.AddListener(delegate
           {
               LogOutGoogle();

           });
            if (isLoad)
            {
                // Cloud data is loaded on a first login, or when can_login is 0 or missing. For
                // example, if can_login is 1 and CheckFirstLogin returns false, nothing is loaded.
                bool isFirstLogin = Gamemanager.Instance.cloudSaveSystem.CheckFirstLogin();
                //not login => always load from cloud
                if (isFirstLogin || PlayerPrefs.GetInt("can_login") == 0 || !PlayerPrefs.HasKey("can_login"))
                {
                    GuiMenuController.Instance.AcceptData(loaderCloud);
                }
            }

        }
        else
        {
            TextButtonGoogle.SetTerm("BtnSettingConnect");
            LogoutGoogle.SetActive(false);
            GoogleButton.onClick.AddListener(delegate
            {
                AuthAndroid();
            });
        }
    }
    /// <summary>
    /// Starts platform sign-in through Unity's Social API and passes the boolean result to
    /// OnConnectionResponse.
    /// </summary>
    public void AuthAndroid()
    {
        Social.localUser.Authenticate(success => OnConnectionResponse(success));
    }
    /// <summary>
    /// A failed sign-in changes nothing, so the button keeps its sign-in listener and can retry.
    /// </summary>
    private void OnConnectionResponse(bool authenticated)
    {
        if (authenticated)
        {
            PlayerPrefs.SetInt(StaticDatagame.StillLoginGoogle, 1);
            GoogleButton.onClick.RemoveAllListeners();
            TextButtonGoogle.SetTerm("BtnSettingDisconnect");
            LogoutGoogle.SetActive(true);
            GoogleButton.onClick.AddListener(delegate
            {
                LogOutGoogle();
            });
            // Unlike ChangeStateGoogle, a successful interactive sign-in always calls AcceptData,
            // with no first-login or can_login check.
            GuiMenuController.Instance.AcceptData(loaderCloud);
        }

    }
}
