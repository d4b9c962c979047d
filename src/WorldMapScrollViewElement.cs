using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An island of the world map. Its button opens the region of the same index as the island's
/// place on the map, as the return from a battle does. Its skeleton plays the reveal when the
/// island is newly reached (GuiMenuController.Unlock), then its hero shows.
/// </summary>
public class WorldMapScrollViewElement : MonoBehaviour
{
    public SkeletonAnimation SkeletonWorldmap;
    public GameObject SkeletonHero;
    public string IdleNameAnim;

    private void Start()
    {
        GetButton().onClick.AddListener(OpenRegion);
    }

    public Button GetButton()
    {
        return GetComponent<Button>();
    }

    private void OpenRegion()
    {
        var menu = Singleton<GuiMenuController>.Instance;
        menu.CurrentIndex = 3;
        menu.WorldMapScrollview.SetActive(false);
        menu.CanvasMainBackground.SetActive(false);
        menu.ButtonControllerArea.SetActive(false);
        menu.InfomationUserController.DeActiveProfile();
        menu.InfomationUserController.AddNormalBackFormSelectMap();
        menu.RegionControllers.gameObject.SetActive(true);
        menu.RegionControllers.ActiveRegionWithIndex(transform.GetSiblingIndex());
    }
}
