/*
 * Represents one level node on the map. At Start it picks a Locked, Clear or Battle state from
 * PlayerPrefs' MaxLevelMap and Gamemanager.StateMaps, sets the matching Spine animation name and
 * text margin, and hooks its Button to TaskOnClick. On enable, the node whose Level equals
 * MaxLevelMap scrolls the region ScrollRect toward that level. Clicking a node that is not locked
 * records the level, loads its data through Gamemanager, hides the map and header, and opens the
 * preparation screen.
 */
using MEC;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MapLevel : MonoBehaviour
{
    public SkeletonAnimation LevelSpineData;
    public TextMeshProUGUI LevelText;


    public int  Level;
    public bool IsChangeMarginTextLevel = true;

    public StateMapCamplain StateMap;


    private void Start()
    {
        // Levels that are multiples of 5, such as 10, never get SimilorMargins, so Clear and
        // Battle leave their margin as it was.
        if (Level % 5 == 0)
        {
            IsChangeMarginTextLevel = false;
        }

        // The StateMaps check just after always overwrites this state. The outcome is Clear when
        // the saved entry is Clear and Locked otherwise, then Battle when Level equals
        // MaxLevelMap.
        if (PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap) < Level)
        {
            StateMap                        = StateMapCamplain.Locked;
            LevelSpineData.AnimationName    = NameAnimLocked;
            LevelText.margin                = Vector4.zero;
        }

        // StateMaps is zero-based while Level starts at 1, so level 1 reads slot 0.
        if (Singleton<Gamemanager>.Instance.StateMaps[Level - 1] == (int) StateMapCamplain.Clear)
        {
            LevelSpineData.AnimationName = NameAnimClear;
            StateMap                     = StateMapCamplain.Clear;
            if (IsChangeMarginTextLevel)
                LevelText.margin = SimilorMargins;
        }
        else
        {
            LevelSpineData.AnimationName = NameAnimLocked;
            StateMap                     = StateMapCamplain.Locked;
            LevelText.margin             = Vector4.zero;
        }

        // Runs last, so the current level shows as Battle even when its entry is Clear.
        if (PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap) == Level)
        {
            StateMap = StateMapCamplain.Battle;
            LevelSpineData.AnimationName = NameAnimCurrentBattle;
            if (IsChangeMarginTextLevel)
                LevelText.margin = SimilorMargins;
        }

        LevelText.text = string.Empty + Level;

        GetComponent<Button>().onClick.AddListener(delegate { TaskOnClick(); });
    }

    private void OnEnable()
    {
        int MaxLevel = PlayerPrefs.GetInt(StaticDatagame.MaxLevelMap);

        float scrollPosition = 0;

        if (MaxLevel == Level)
        {
            // The scroll target is the level's position within its region. With 10 levels per
            // region, level 23 gives 3 / 10 = 0.3, and level 30, a region's last, gives 1 instead
            // of 0.
            if (MaxLevel % StaticDatagame.CountLevelForOneRegion == 0)
            {
                scrollPosition = 1;
            }
            else
            {
                scrollPosition = (float) (MaxLevel % StaticDatagame.CountLevelForOneRegion) /
                       StaticDatagame.CountLevelForOneRegion;
            }

            // The 0.5 second tween runs only when the horizontal position differs from the target.
            if (Singleton<GuiMenuController>.Instance.RegionControllers.GetComponent<ScrollRect>().normalizedPosition.x
                != scrollPosition)
            {
                Singleton<GuiMenuController>.Instance.RegionControllers.GetComponent<UnityEngine.UI.Extensions
                            .ScrollRectTweener>()
                        .ScrollHorizontal(Mathf.Min(scrollPosition, 1), 0.5f);
            }
        }
    }
    
    public                        string NameAnimLocked;
    public                        string NameAnimCurrentBattle;
    public                        string NameAnimClear;


    /// <summary>
    /// These integer values are what Gamemanager.StateMaps entries are compared against.
    /// </summary>
    public enum StateMapCamplain
    {
        Locked  = 0,
        Clear   = 1,
        Battle  = 2
    }

    public Vector4 SimilorMargins = new Vector4(0, 0, 2, 5);

    public void TaskOnClick()
    {
        // Locked nodes ignore clicks, while Clear and Battle nodes start the level.
        if (StateMap == StateMapCamplain.Locked)
            return;

        LevelSpineData.AnimationName = NameAnimCurrentBattle;
        if (Singleton<Gamemanager>.Instance.StateMaps[Level - 1] == (int) StateMapCamplain.Clear)
        {
            LevelSpineData.AnimationName = NameAnimClear;
        }
        else
        {
            LevelSpineData.AnimationName = NameAnimCurrentBattle;
        }

        StaticDatagame.LevelId = Level;

        Singleton<GuiMenuController>.Instance.ButtonControllerArea.SetActive(false);
        Singleton<GuiMenuController>.Instance.InfomationUserController.gameObject.SetActive(false);


        Singleton<Gamemanager>.Instance.LoadDataLevel(StaticDatagame.LevelId);
        Singleton<Gamemanager>.Instance.LoadCardRewardLevel();

        Singleton<Gamemanager>.Instance.UserData.CurrentLevel = Level;

        Singleton<GuiMenuController>.Instance.PreparationPlaySceneController.gameObject
                .SetActive(true);
        Singleton<GuiMenuController>.Instance.PreparationPlaySceneController.Setup();

        // The preparation screen's PayBack calls run 0.1 seconds after Setup, through a MEC
        // delayed callback.
        Timing.CallDelayed(0.1f, delegate
        {
            Singleton<GuiMenuController>.Instance.PreparationPlaySceneController
                    .PayBackTopPrebattle();
            Singleton<GuiMenuController>.Instance.PreparationPlaySceneController.PayBackMidPrebattle();
        });

        Singleton<GuiMenuController>.Instance.RegionControllers.gameObject.SetActive(false);
        //Sau khi load coi lai dataa de assign lai time scale
        StaticDatagame.ScaleTime = Singleton<Gamemanager>.Instance.Gameplan[0].TimeScale;

        Singleton<Gamemanager>.Instance.InitEnergy(10, 8, 1, 1f, 10, 8, 1, 1f);
    }
}
