/*
 * Starts a battle: a click locks the preparation screen and, after timeChangeLoadScene seconds,
 * loads NextSceneName through the scene loader and hides the Top, Midle and Bottom objects. The
 * Spine skeleton switches between a looping idle and a one-shot click animation. PlayAudio plays
 * the punch clip at its own volume and restores the previous SFX volume afterwards. Enabling the
 * object restarts its scale tween, and disabling it resets the scale.
 */
using System;
using DG.Tweening;
using MEC;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class FightButton : MonoBehaviour
{
    /// <summary>
    /// Stays null when IsTutorial is true, because Start then skips fetching the Button.
    /// </summary>
    private Button btn;
    public bl_SceneLoader loader;
    public AudioClip clipPunchButtonBattle;
    /// <summary>
    /// Temporary SFX volume for the punch clip, from 0 to 1.
    /// </summary>
    [Range(0, 1)] public float volume;
    public GameObject Top, Midle, Bottom;
    public SkeletonAnimation skeleton;
    public string NextSceneName = "Gameplay";
    public float timeChangeLoadScene;
    private RectTransform _rectTransform;
    public bool IsTutorial;

    private void Start()
    {
        // In tutorial mode no listener is added, so clicks on this button do nothing.
        if (!IsTutorial)
        {
            // The first child's RectTransform is read, so this object needs at least one child.
            _rectTransform = gameObject.transform.GetChild(0).GetComponent<RectTransform>();
            btn = GetComponent<Button>();
            btn.onClick.AddListener(TaskOnClick);
        }
    }

    private void TaskOnClick()
    {
        // Removing the listeners makes the click one-shot, so a battle load cannot be queued
        // twice.
        btn.onClick.RemoveAllListeners();
        Singleton<GuiMenuController>.Instance.PreparationPlaySceneController.XButton.interactable = false;
        // Walks every card button in every battle deck and strips its view, info and click
        // handlers so no card can be opened while the scene loads.
        foreach (var battleDeck in Singleton<GuiMenuController>.Instance.PreparationPlaySceneController
            ._battleDeckControllerArray)
        foreach (var cardController in battleDeck.CardControllerArray)
        foreach (var cardButton in cardController._cardButtonControllerArray)
        {
            cardButton.GetComponent<ViewButton>().enabled = false;
            cardButton.GetComponent<EnemyCardInfomation>().enabled = false;
            cardButton.GetComponent<Button>().onClick.RemoveAllListeners();
        }

        // The load waits timeChangeLoadScene seconds after the click.
        Timing.CallDelayed(timeChangeLoadScene, () =>
        {
            loader.LoadLevel(NextSceneName);
            Top.SetActive(false);
            Midle.SetActive(false);
            Bottom.SetActive(false);
        }, gameObject);
    }

    private void OnEnable()
    {
        ChangeNameAnimationFightIdle();
        GetComponent<DOTweenAnimation>().DORestartById("firstScaleFight1");
    }

    public void PlayAudio()
    {
        if (clipPunchButtonBattle != null)
        {
            // Stores the current SFX volume so it can be put back once the clip has played.
            var previousVolume = Singleton<SoundManager>.Instance.SfxVolume;
            Singleton<SoundManager>.Instance.SfxVolume = volume;
            Singleton<SoundManager>.Instance.PlaySound(clipPunchButtonBattle, transform.position, false);
            // Restores the old volume after clipPunchButtonBattle.length seconds; a 0.5-second
            // clip restores it 0.5 seconds later.
            Timing.CallDelayed(clipPunchButtonBattle.length, () =>
            {
                Singleton<SoundManager>.Instance.SfxVolume = previousVolume;
            });
        }
    }

    public void ChangeNameAnimationFightIdle()
    {
        // Idle loops until another animation is chosen.
        skeleton.loop = true;
        skeleton.AnimationName = "Idle";
    }

    public void ChangeNameAnimationFightClick()
    {
        // Click plays once because loop is turned off.
        skeleton.loop = false;
        skeleton.AnimationName = "Click";
    }

    private void OnDisable()
    {
        // Leaves the object at 1.8 scale, so every re-enable starts from the same size before the
        // scale tween restarts.
        transform.localScale = new Vector3(1.8f, 1.8f, 1);
    }
}
