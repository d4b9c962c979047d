/*
 * Runs the win screen: on enable it clears the defeat flag, stops the current sound, logs a
 * level-complete analytics event, plays the win clip and starts the win skeleton animation. Later,
 * GetChestReward arms the chest reward buttons, and CompleteOpenChest shows the next button, whose
 * click saves to the cloud and returns to the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using Debug = UnityEngine.Debug;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;
using Spine;
using Firebase.Analytics;

public class WinController : MonoBehaviour
{
    public AudioClip clipWin;
    public GameObject ImageWin;
    public SkeletonAnimation skeletonWin;
    public string AnimationNameFirstOpen;
    public string AnimationNameIdle;
    public List<string> NameEvent;
    ///khoảng level pass qua thì hệ thống mới ghi nhận để hiện lên analytics
    public int RangeLevelTracking;


    private const string PARAMETER_KEY = "level_";


    private void OnEnable()
    {
        Gamemanager.Instance.IsDefeat = false;
        SoundManager.Instance.StopSound();

        //// log gửi dữ liệu lên cho analytics
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "GameplayTutorial"
            && TutorialController.Instance.Step == TutorialController.StepProgress.Complete)
        {
            ////////gửi lên log khi tutorial hoàn thành
            Parameter[] levelParameters =
          {
              new Parameter(
                PARAMETER_KEY + 0,1)
              };

            FirebaseAnalytics.LogEvent(NameEvent[0], levelParameters
            );
        }
        else
        {
            Parameter[] levelParameters =
          {
              new Parameter(
                PARAMETER_KEY + Gamemanager.Instance.UserData.CurrentLevel,1)
              };

            // Events are grouped in blocks of RangeLevelTracking levels, which must be nonzero:
            // with a range of 5, levels 1 to 5 use index 0 and level 7 uses (7-1)/5 = 1, so
            // NameEvent needs an entry for each block reached.
            FirebaseAnalytics.LogEvent(NameEvent[(Gamemanager.Instance.UserData.CurrentLevel-1) / RangeLevelTracking], levelParameters
            );
        }
        


        if (clipWin != null)
            SoundManager.Instance.PlaySound(clipWin, transform.position);

        ImageWin.SetActive(true);
        PlayAnimationWin();
    }


    public void PlayAnimationWin()
    {
        skeletonWin.AnimationName = AnimationNameFirstOpen;
        skeletonWin.loop = true;
        // The switch to the idle loop is scheduled at the first animation's duration minus 1, and
        // the delayed call is tied to gameObject.
        MEC.Timing.CallDelayed(
            Gamemanager.Instance.GetDurationAnimation(AnimationNameFirstOpen, skeletonWin) - 1, () =>
            {
                skeletonWin.AnimationName = AnimationNameIdle;
                skeletonWin.loop = true;
            }, gameObject
        );
    }

    public void CompleteOpenChest()
    {
        var BtnNextMenu = GetComponent<RewardChest>().BtnNextMenu;
        BtnNextMenu.onClick.AddListener(() => {
            TaskOnClick();
        });
        BtnNextMenu.gameObject.SetActive(true);
    }

    void TaskOnClick()
    {
        /// sử dụng riêng cloud
        Gamemanager.Instance.InitDataBundleToSave();
        Gamemanager.Instance.cloudSaveSystem.SaveToCloud();
        GuiLevelController.Instance.BackMenu(UIType.Menu);
    }

    public void GetChestReward(string IdStartAnimationDG)
    {

        var btn = GetComponent<RewardChest>().btn;

        // Without a Button on this object, the reward button's own listener plays the animation
        // once and then removes itself; otherwise this object's Button is cleared and rebound, and
        // its click clears the reward button's listeners.
        if (!GetComponent<Button>()) //tutorial
        {
            btn.onClick.AddListener(() => {
                GetComponent<DotweenController>().PlayAnimation(IdStartAnimationDG);
                btn.onClick.RemoveAllListeners();
            });
        }
        else
        {  
            // trong game
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(() =>
            {              
                GetComponent<DotweenController>().PlayAnimation(IdStartAnimationDG);
                btn.onClick.RemoveAllListeners();
            });
        }

        btn.interactable = true;
    }
}
