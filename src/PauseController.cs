using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pause panel of a battle: Resume closes it and the battle goes on; Home gives the battle up
/// and goes back to the menu.
/// </summary>
public class PauseController : MonoBehaviour
{
    public Button ResumeButton;
    public Button HomeButton;

    private void Start()
    {
        ResumeButton.onClick.AddListener(() => GuiLevelController.Instance.HidePausePanel());
        HomeButton.onClick.AddListener(() => GuiLevelController.Instance.BackMenu());
    }
}
