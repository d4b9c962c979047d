/*
 * Shows a Facebook on or off state and the user's avatar. Login hands FBManager a callback that
 * refreshes the view; when the profile sprite is not cached yet, a MEC coroutine requests it and
 * waits for FBManager to fill it in. Logout leaves the on and off objects as they are.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FeatureFB;
using Facebook.Unity;
using MEC;

public class FacebookController : MonoBehaviour
{
    public GameObject FB_On;
    public GameObject FB_Off;
    public Image avatarUser;
    void Start()
    {
        FB_Off.SetActive(true);
        FB_On.SetActive(false);
    }

    public void Login()
    {
        FBManager.Instance.Login(() =>
        {
            SetInfoUser();
        });
    }

    public void Logout()
    {
        FBManager.Instance.LogOut();
    }

    void SetInfoUser()
    {
        if (FB.IsLoggedIn)
        {
            if (FBManager.Instance.profiles != null)
            {
                avatarUser.sprite = FBManager.Instance.profiles;
            }
            else
            {
                Timing.RunCoroutine(DowloadProfiles());
            }
            FB_On.SetActive(true);
            FB_Off.SetActive(false);
        }
        else
        {
            FB_On.SetActive(false);
            FB_Off.SetActive(true);
        }
    }

    private IEnumerator<float> DowloadProfiles()
    {
        // The request result goes to FBManager.GetImage; the loop below checks profiles every
        // frame until it is set, with no time limit.
        FB.API(FBManager.Instance.listQuery[1], HttpMethod.GET, FBManager.Instance.GetImage);
        while (FBManager.Instance.profiles == null)
        {
            yield return 0f;
        }
        avatarUser.sprite = FBManager.Instance.profiles;
    }
}
