/*
 * Level-up popup. On enable it stops whatever sound is playing and plays the level-up clip if one
 * is set. SetUpView writes the HP and gem gains and credits the gems. CloseView hides the popup,
 * prepares and sends the cloud save, then returns to the menu.
 */
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using MEC;

public class LevelUpController : MonoBehaviour
{
    public GameObject PanelLevelUp;
    public TextMeshProUGUI HP;
    public TextMeshProUGUI GEM;
    public Image CharacterImg;
    public Image LevelUpImg;
    public AudioClip clipLevelUp;

    private void OnEnable()
    {
        Singleton<SoundManager>.Instance.StopSound();
        if (clipLevelUp != null)
        {
            Singleton<SoundManager>.Instance.PlaySound(clipLevelUp, transform.position, false);
        }
    }

    public void SetUpView(int hpIncrease,int gemIncrease)
    {
        HP.text = "HP +" + hpIncrease;
        GEM.text = "+" + gemIncrease;
        // Credits the funds on every call, so calling SetUpView twice for one level-up credits the
        // gems twice.
        SIS.DBManager.IncreaseFunds(StaticDatagame.Gem, gemIncrease, false);
    }

    public void CloseView()
    {
        if (Singleton<GuiLevelController>.Instance.ViewLevelUpController != null)
        {
            Singleton<GuiLevelController>.Instance.ViewLevelUpController.gameObject.SetActive(false);
        }
        // The save data is prepared before SaveToCloud is called.
        Singleton<Gamemanager>.Instance.InitDataBundleToSave();
        Singleton<Gamemanager>.Instance.cloudSaveSystem.SaveToCloud() ;
        Singleton<GuiLevelController>.Instance.BackMenu(1);
    }

    public void SetClose()
    {
        // AddListener adds a handler on each call, so calling SetClose more than once makes
        // CloseView run once per call on a single click.
        GetComponent<Button>().onClick.AddListener(() =>
        {
            CloseView();
        });
    }
}
