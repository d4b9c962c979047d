/*
 * Opens the user profile view when its button is clicked. It fills the view with the first default
 * profile image, the fixed name "Knight", the user's level and experience, the tower health for
 * that level and the count of found cards. It then replays two tween animations, hides the main
 * background and world map, and adjusts the region and enemy previews by menu index.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ViewUserButton : MonoBehaviour
{
    private Button Btn;
    [HideInInspector]
    void Start()
    {
        Btn = GetComponent<Button>();
        Btn.onClick.AddListener(() => { TaskOnClick(); });
    }

    public void TaskOnClick()
    {
        // DataTowers is indexed directly by the user's level. Found cards are all character
        // prefabs minus those in CardNotBeFound: 20 prefabs with 3 unfound gives 17.
        GuiMenuController.Instance.ViewUserController.SetupView(
            GuiMenuController.Instance.ViewUserController.DefaultImageProfile[0], "Knight",
            Gamemanager.Instance.UserData.LevelUserInfomation,
            Gamemanager.Instance.UserData.CurrentExp,
            Gamemanager.Instance.UserData.ExpNeedUpgrade,
            Gamemanager.Instance.DataTowers[Gamemanager.Instance.UserData.LevelUserInfomation].Health,
            Gamemanager.Instance.CharacterPrefabs.Length - Gamemanager.Instance.UserData.CardNotBeFound.Count);
        GuiMenuController.Instance.ViewUserController.gameObject.SetActive(true);
        GuiMenuController.Instance.ButtonControllerArea.GetComponent<DOTweenAnimation>().DORestartById("punpunposbtncontroller");
        GuiMenuController.Instance.InfomationUserController.GetComponent<DOTweenAnimation>().DORestartById("puninfomationdata");


        GuiMenuController.Instance.CanvasMainBackground.SetActive(false);
        GuiMenuController.Instance.WorldMapScrollview.SetActive(false);
        // On index 3, IsPrebattleScene records whether the region view was open (the world map
        // otherwise); it becomes false on any index other than 1, and on index 1 it keeps its value.
        if (GuiMenuController.Instance.CurrentIndex == 3)
        {
            GuiMenuController.Instance.IsPrebattleScene = GuiMenuController.Instance.RegionControllers.gameObject.activeSelf;
            GuiMenuController.Instance.RegionControllers.gameObject.SetActive(false);
        }
        else if (GuiMenuController.Instance.CurrentIndex == 1)
        {
            // On index 1, the enemy preview is hidden only while a card detail view is open.
            if (GuiMenuController.Instance.ViewCardController.gameObject.activeSelf)
            {
                GuiMenuController.Instance.EnemyPreview.gameObject.SetActive(false);
            }
        }
        else
            GuiMenuController.Instance.IsPrebattleScene = false;
    }
}
