/*
 * A skill slot that shows a detail panel while pressed. OnMouseDown picks the locked or unlocked
 * look from whether the Lock image is active, fills in the icon, name and info from
 * Gamemanager.DataSkillInfos and the GuiMenuController icons, and opens skillPanel. OnMouseUp
 * closes the panel again.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using TMPro;
using UnityEngine.UI;
using Spine;

public class ViewInformationSkill : MonoBehaviour
{
    public GameObject skillPanel;
    public Image Lock;

    /// <summary>
    /// The skill id is 1-based: it picks the icons at idSkill - 1 and forms the Localize terms.
    /// </summary>
    [Header("Setup")]
    [HideInInspector]
    public int idSkill;
    public Image IconSkill;
    public TextMeshProUGUI TextNameSkill;
    public TextMeshProUGUI TextInfomationSkill;
    [Header("")]
    public Color colorInfoSkillLocked;



    const string prefixNameSkill = "NameSkill";
    const string prefixInfoSkill = "InfoSkill";
    void OnMouseDown()
    {
        if (Lock.gameObject.activeSelf)
        {
            LoadingInfoForSkillIdLocked();
        }
        else
        {
            LoadingInfoForSkillId();
        }

        skillPanel.SetActive(true);
    }
    void OnMouseUp()
    {
        if (skillPanel.activeSelf)
        {
            skillPanel.SetActive(false);
        }
    }

    public void SetUp(Sprite icon, string nameSkill, List<string> infoSkills, Color colorName, Color colorInfo)
    {
        IconSkill.sprite = icon;
        TextNameSkill.color = colorName;
        TextNameSkill.text = nameSkill;
        TextInfomationSkill.color = colorInfo;
        TextInfomationSkill.text = string.Empty;
        foreach (var item in infoSkills)
        {
            // Each info entry becomes its own line with a bold plus prefix, so two entries give
            // two lines, each ending in a newline.
            TextInfomationSkill.text = TextInfomationSkill.text + "<b>+ </b>" + item + "\n";
        }
        // Terms are the prefix plus the id, such as NameSkill3 and InfoSkill3 for id 3; the
        // Localize components can then replace the text just set.
        TextNameSkill.GetComponent<Localize>().SetTerm(prefixNameSkill + idSkill);
        TextInfomationSkill.GetComponent<Localize>().SetTerm(prefixInfoSkill + idSkill);

    }

    public void LoadingInfoForSkillId()
    {
        Sprite icon = GuiMenuController.Instance.IconSkills[idSkill - 1];
        string nameSkill = string.Empty;
        List<string> infoSkills = new List<string>();

        // Scans every entry: if several share the id, the last one found wins, and if none
        // matches, the name and info stay empty.
        foreach (var key in Gamemanager.Instance.DataSkillInfos.Keys)
        {
            if (Gamemanager.Instance.DataSkillInfos[key].Id == idSkill)
            {
                nameSkill = Gamemanager.Instance.DataSkillInfos[key].Name;
                infoSkills = Gamemanager.Instance.DataSkillInfos[key].Infos;
            }
        }
        SetUp(icon, nameSkill, infoSkills, Color.white, Color.white);
    }
    public void LoadingInfoForSkillIdLocked()
    {
        Sprite icon = GuiMenuController.Instance.IconSkillLocks[idSkill - 1];
        string nameSkill = string.Empty;
        List<string> infoSkills = new List<string>();

        foreach (var key in Gamemanager.Instance.DataSkillInfos.Keys)
        {
            if (Gamemanager.Instance.DataSkillInfos[key].Id == idSkill)
            {
                nameSkill = Gamemanager.Instance.DataSkillInfos[key].Name;
                infoSkills = Gamemanager.Instance.DataSkillInfos[key].Infos;
            }
        }
        // The locked view uses the lock icon set and colorInfoSkillLocked for both texts.
        SetUp(icon, nameSkill, infoSkills, colorInfoSkillLocked, colorInfoSkillLocked);
    }

    /// <summary>
    /// Lets another script wire the panel and text references instead of the Inspector; Lock is not
    /// set here, so OnMouseDown still needs it assigned.
    /// </summary>
    public void SetUpReference(GameObject _skillPanel, Image _iconSkill, TextMeshProUGUI _textNameSkill, TextMeshProUGUI _textInfomationSkill)
    {
        skillPanel = _skillPanel;
        IconSkill = _iconSkill;
        TextNameSkill = _textNameSkill;
        TextInfomationSkill = _textInfomationSkill;
    }
}
