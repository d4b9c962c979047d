/*
 * Drives the selected look of one TextMeshPro label: an optional color gradient preset, and a
 * DOTween animation that plays on select and is undone on unselect. State guards both calls so
 * they alternate, and the transform saved on play is put back on pause.
 */
using NaughtyAttributes;
using TMPro;
using UnityEngine;

public class TextController : MonoBehaviour
{
    public enum StateText
    {
        Select,
        UnSelect
    }

    public bool IsChangeColorGadien;

    /// <summary>
    /// NaughtyAttributes shows this field in the inspector only while the named method returns
    /// true.
    /// </summary>
    [ShowIf("HasChangeColorGadien")]
    public TMP_ColorGradient ColorGadien;

    public bool IsPlayAnimationInSelect;

    [ShowIf("HasChangeColorGadien")]
    public DG.Tweening.DOTweenAnimation TextAnimation;

    private Vector3 DefaultPosition ;

    private Vector3 DefaultScale ;

    [HideInInspector] public StateText State = StateText.UnSelect;

    private bool HasChangeColorGadien()
    {
        return IsChangeColorGadien;
    }

    private bool HasPlayAnimationInSelect()
    {
        return IsPlayAnimationInSelect;
    }

    //sự kiện color gradient trong các text
    public void ChangeColorGadien()
    {
        var text=GetComponent<TextMeshProUGUI>();

        // The preset is applied only when the flag is set, while TurnOffColorGadien turns the
        // gradient off whatever the flag is.
        if (IsChangeColorGadien)
        {
            text.enableVertexGradient = true;
            text.colorGradientPreset = ColorGadien;
        }
    }

    public void TurnOffColorGadien()
    {
        var text = GetComponent<TextMeshProUGUI>();
        text.enableVertexGradient = false;
    }

    /// <summary>
    /// bắt đầu play list dotween để events play 
    /// </summary>
    public void PlayDotweenAnimation()
    {
        if (State == StateText.Select)
            return;

        // A second call returns early, so the saved position and scale are never overwritten with
        // values taken mid-animation.
        State = StateText.Select;
        DefaultPosition = this.transform.localPosition;
        DefaultScale = this.transform.localScale;
        TextAnimation.DORestartById(TextAnimation.id);
    }

    /// <summary>
    /// khôi phục lại trạng thái ban đầu sau khi play xong
    /// và ko play dotween nữa
    /// </summary>
    public void PauseDotweenAmimation()
    {
        if (State != StateText.Select)
            return;

        State = StateText.UnSelect;
        TextAnimation.DOPause();
        // Restoring the saved values undoes whatever the paused tween moved.
        this.transform.localPosition = DefaultPosition;
        this.transform.localScale = DefaultScale;
    }
}
