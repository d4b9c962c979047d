using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The defeat panel: it marks the battle lost, plays its clip in place of the music and goes back
/// to the menu from its button.
/// </summary>
public class DefeatController : MonoBehaviour
{
    public AudioClip clipDefeat;
    public Button HomeButton;

    private void Start()
    {
        HomeButton.onClick.AddListener(() => GuiLevelController.Instance.BackMenu(2));
    }

    private void OnEnable()
    {
        Gamemanager.Instance.IsDefeat = true;
        SoundManager.Instance.StopSound();
        if (clipDefeat != null)
        {
            SoundManager.Instance.PlaySound(clipDefeat, transform.position);
        }
    }
}
