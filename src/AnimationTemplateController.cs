/*
 * Holds punch-tween presets for a GameObject in the Unity inspector and turns them into
 * DOTweenAnimation components on demand. Picking a Template runs OnValueTemplateChanged. It writes
 * delay, duration, vibrato, elasticity and punch vector for the move, scale and rotate groups, and
 * sets the private IsMove, IsScale and IsRotate flags. Those flags decide which field groups the
 * inspector shows and how many components Generate adds. Generate then hands each new component to
 * AttachMove, AttachScale or AttachRotate, which copy the matching group into it, and Clear
 * removes the components so Generate can start over.
 */
using DG.Tweening.Plugins.Options;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using NaughtyAttributes;

public class AnimationTemplateController : MonoBehaviour
{
    /// <summary>
    /// Each preset combines move, scale and rotate punches. PunchSlideFlopLeft and
    /// PunchSlideFlopRight are the only ones that enable rotation, the Jelly presets use scale
    /// alone, and the JumpBob presets use move alone.
    /// </summary>
    public enum Template
    {
        PunchSlideSimpleLeftFast,
        PunchSlideSimpleRightFast,
        PunchSlideGrowLeft,
        PunchSlideGrowRight,
        PunchSlideFlopLeft,
        PunchSlideFlopRight,
        PunchOrganicBlowDown,
        PunchOrganicBlowLeft,
        PunchOrganicBlowRight,
        PunchOrganicBlowUp,
        PunchOrganicHeavyJumpDown,
        PunchOrganicHeavyJumpLeft,
        PunchOrganicHeavyJumpRight,
        PunchOrganicHeavyJumpUp,
        PunchOrganicJellyFast,
        PunchOrganicJellyNormal,
        PunchOrganicJellySlow,
        PunchOrganicJumpDown,
        PunchOrganicJumpLeft,
        PunchOrganicJumpRight,
        PunchOrganicJumpUp,
        PunchJumpBobDown,
        PunchJumpBobUp,
        PunchJumpClickIn,
        PunchJumpClickOut

    }

    /// <summary>
    /// NaughtyAttributes calls OnValueTemplateChanged only when this value is edited in the
    /// inspector. The initial PunchSlideGrowLeft therefore writes no values and sets no flags until
    /// the template has been changed at least once.
    /// </summary>
    [OnValueChanged("OnValueTemplateChanged")]
    public Template template = Template.PunchSlideGrowLeft;

    /// <summary>
    /// Shown only while the current template uses the move group; ticking it reveals the tuning
    /// fields below.
    /// </summary>
    [ShowIf("HasUsingMove")]
    public bool IsChangeValuePunchMove;
    /// <summary>
    /// Copied into the tween id by AttachMove; no template writes it.
    /// </summary>
    [ShowIf("HasUsingMove")]
    public string IdAnimationMove;
    /// <summary>
    /// These tuning fields appear whenever IsChangeValuePunchMove is ticked, whether or not IsMove
    /// is set. Choosing a template overwrites them, so hand edits must come after the template
    /// choice.
    /// </summary>
    [ShowIf("HasChangeValuePunchMove")]
    public float DelayPunchMove;
    [ShowIf("HasChangeValuePunchMove")]
    public float DurationPunchMove;
    /// <summary>
    /// Defaults to InQuad, and no template changes it.
    /// </summary>
    [ShowIf("HasChangeValuePunchMove")]
    public Ease easePunchMove = Ease.InQuad;
    /// <summary>
    /// Kept as a float but truncated to int by AttachMove, so 12.9 becomes a vibrato of 12.
    /// </summary>
    [ShowIf("HasChangeValuePunchMove")]
    public float VibratoPunchMove;
    [ShowIf("HasChangeValuePunchMove")]
    public float ElasticityPunchMove;
    /// <summary>
    /// Offset of the punch, copied to endValueV3 by AttachMove.
    /// </summary>
    [ShowIf("HasChangeValuePunchMove")]
    public Vector3 PunchPunchMove;

    /// <summary>
    /// Same scheme as the move group, for the scale punch that AttachScale copies.
    /// </summary>
    [ShowIf("HasUsingScale")]
    public bool IsChangeValuePunchScale;
    [ShowIf("HasUsingScale")]
    public string IdAnimationScale;
    [ShowIf("HasChangeValuePunchScale")]
    public float DelayPunchScale;
    [ShowIf("HasChangeValuePunchScale")]
    public float DurationPunchScale;
    [ShowIf("HasChangeValuePunchScale")]
    public Ease easePunchScale = Ease.InQuad;
    [ShowIf("HasChangeValuePunchScale")]
    public float VibratoPunchScale;
    [ShowIf("HasChangeValuePunchScale")]
    public float ElasticityPunchScale;
    [ShowIf("HasChangeValuePunchScale")]
    public Vector3 PunchPunchScale;

    /// <summary>
    /// Same scheme for the rotation punch; only the two PunchSlideFlop templates write these values
    /// and enable this group.
    /// </summary>
    [ShowIf("HasUsingRotate")]
    public bool IsChangeValuePunchRotate;
    [ShowIf("HasUsingRotate")]
    public string IdAnimationRotate;
    [ShowIf("HasChangeValuePunchRotate")]
    public float DelayPunchRotate;
    [ShowIf("HasChangeValuePunchRotate")]
    public float DurationPunchRotate;
    [ShowIf("HasChangeValuePunchRotate")]
    public Ease easePunchRotate = Ease.InQuad;
    [ShowIf("HasChangeValuePunchRotate")]
    public float VibratoPunchRotate;
    [ShowIf("HasChangeValuePunchRotate")]
    public float ElasticityPunchRotate;
    [ShowIf("HasChangeValuePunchRotate")]
    public Vector3 PunchPunchRotate;

    /// <summary>
    /// False by default and assigned only in OnValueTemplateChanged. They gate inspector visibility
    /// and the number of components Generate creates.
    /// </summary>
    bool IsMove;
    bool IsScale;
    bool IsRotate;

    /// <summary>
    /// Condition methods for the ShowIf attributes above, which name them as strings.
    /// </summary>
    private bool HasChangeValuePunchMove()
    {
        return IsChangeValuePunchMove;
    }
    private bool HasChangeValuePunchScale()
    {
        return IsChangeValuePunchScale;
    }
    private bool HasChangeValuePunchRotate()
    {
        return IsChangeValuePunchRotate;
    }
    private bool HasUsingMove()
    {
        return IsMove;
    }
    private bool HasUsingScale()
    {
        return IsScale;
    }
    private bool HasUsingRotate()
    {
        return IsRotate;
    }
    #region OnChangeValue

    /// <summary>
    /// Overwrites the fields of each group the chosen template uses. A group the template does not
    /// use keeps its old values and only has its flag cleared. For example, PunchOrganicJellyFast
    /// leaves the move fields untouched but sets IsMove false, so Generate ignores them. Ease and
    /// id fields are never written here.
    /// </summary>
    private void OnValueTemplateChanged()
    {

        switch (template)
        {
            case Template.PunchSlideSimpleLeftFast:
                DelayPunchMove = 0.1f;
                DurationPunchMove = 0.15f;
                VibratoPunchMove = 12;
                ElasticityPunchMove = 0.5f;
                // The Left variant punches -40 on X; PunchSlideSimpleRightFast below is identical
                // except for +40.
                PunchPunchMove = new Vector3(-40, default, default);
                DelayPunchScale = 0.05f;
                DurationPunchScale = 0.1f;
                VibratoPunchScale = 16;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale = new Vector3(-0.1f, 0.1f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchSlideSimpleRightFast:
                DelayPunchMove = 0.1f;
                DurationPunchMove = 0.15f;
                VibratoPunchMove = 12;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(40, default, default);
                DelayPunchScale = 0.05f;
                DurationPunchScale = 0.1f;
                VibratoPunchScale = 16;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale = new Vector3(-0.1f, 0.1f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            // Move starts at once and lasts 0.4 s, while the vertical scale punch of 0.4 starts
            // 0.1 s in.
            case Template.PunchSlideGrowLeft:
                DelayPunchMove = 0;
                DurationPunchMove = 0.4f;
                VibratoPunchMove = 8;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(-40, default, default);
                DelayPunchScale = 0.1f;
                DurationPunchScale = 0.3f;
                VibratoPunchScale = 8;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale = new Vector3(default, 0.4f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchSlideGrowRight:
                DelayPunchMove = 0;
                DurationPunchMove = 0.4f;
                VibratoPunchMove = 8;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(40, default, default);
                DelayPunchScale = 0.1f;
                DurationPunchScale = 0.3f;
                VibratoPunchScale = 8;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale = new Vector3(default, 0.4f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            // Rotation starts immediately for 0.2 s, move follows at 0.1 s and scale at 0.15 s, so
            // the three punches overlap in sequence.
            case Template.PunchSlideFlopLeft:
                DelayPunchMove = 0.1f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 8;
                ElasticityPunchMove = 1f;
                PunchPunchMove = new Vector3(-40, default, default);
                DelayPunchRotate = 0f;
                DurationPunchRotate = 0.2f;
                VibratoPunchRotate = 4;
                ElasticityPunchRotate = 0.5f;
                PunchPunchRotate = new Vector3(default, 30, default);
                DelayPunchScale = 0.15f;
                DurationPunchScale = 0.15f;
                VibratoPunchScale = 12;
                ElasticityPunchScale = 1f;
                PunchPunchScale = new Vector3(-0.4f, 0.4f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = true;
                break;

            case Template.PunchSlideFlopRight:
                DelayPunchMove = 0.1f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 8;
                ElasticityPunchMove = 1f;
                PunchPunchMove = new Vector3(40, default, default);
                DelayPunchRotate = 0f;
                DurationPunchRotate = 0.2f;
                VibratoPunchRotate = 4;
                ElasticityPunchRotate = 0.5f;
                PunchPunchRotate = new Vector3(default, 30, default);
                DelayPunchScale = 0.15f;
                DurationPunchScale = 0.15f;
                VibratoPunchScale = 12;
                ElasticityPunchScale = 1f;
                PunchPunchScale = new Vector3(-0.4f, 0.4f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = true;
                break;

            // Blow presets start the move at once and scale 0.1 s later. Down and Up share the
            // scale punch (0.1, -0.2) and differ only in the sign of the Y move.
            case Template.PunchOrganicBlowDown:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 12;
                ElasticityPunchMove = 1f;
                PunchPunchMove = new Vector3(default, -10, default);
                DelayPunchScale = 0.1f;
                DurationPunchScale = 0.2f;
                VibratoPunchScale = 8;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale = new Vector3(0.1f, -0.2f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchOrganicBlowLeft:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 8;
                ElasticityPunchMove = 1f;
                PunchPunchMove = new Vector3(-10, default, default);
                DelayPunchScale = 0.1f;
                DurationPunchScale = 0.2f;
                VibratoPunchScale = 12;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale = new Vector3(0.2f, 0.1f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchOrganicBlowRight:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 8;
                ElasticityPunchMove = 1f;
                PunchPunchMove = new Vector3(10, default, default);
                DelayPunchScale = 0.1f;
                DurationPunchScale = 0.2f;
                VibratoPunchScale = 12;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale = new Vector3(-0.2f, 0.1f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchOrganicBlowUp:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 12;
                ElasticityPunchMove = 1f;
                PunchPunchMove = new Vector3(default, 10, default);
                DelayPunchScale = 0.1f;
                DurationPunchScale = 0.2f;
                VibratoPunchScale = 8;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale = new Vector3(0.1f, -0.2f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            // Heavy jumps run move and scale together for 0.4 s. All four directions share the
            // scale punch (0.15, -0.3) and differ only in the move vector.
            case Template.PunchOrganicHeavyJumpDown:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.4f;
                VibratoPunchMove = 8;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(default, -10, default);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12;
                ElasticityPunchScale = 1f;
                PunchPunchScale = new Vector3(0.15f, -0.3f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchOrganicHeavyJumpLeft:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.4f;
                VibratoPunchMove = 8;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(-10, default, default);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12;
                ElasticityPunchScale = 1f;
                PunchPunchScale = new Vector3(0.15f, -0.3f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchOrganicHeavyJumpRight:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.4f;
                VibratoPunchMove = 8;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(10, default, default);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12;
                ElasticityPunchScale = 1f;
                PunchPunchScale = new Vector3(0.15f, -0.3f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchOrganicHeavyJumpUp:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.4f;
                VibratoPunchMove = 8;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(default, 10, default);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12;
                ElasticityPunchScale = 1f;
                PunchPunchScale = new Vector3(0.15f, -0.3f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            // Jelly presets use scale only: Fast, Normal and Slow last 0.2, 0.4 and 0.6 s, and
            // Slow also doubles the punch to 0.2.
            case Template.PunchOrganicJellyFast:
                DelayPunchScale = 0f;
                DurationPunchScale = 0.2f;
                VibratoPunchScale = 16;
                ElasticityPunchScale = 1f;
                PunchPunchScale = new Vector3(-0.1f, 0.1f, default);
                IsMove = false;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchOrganicJellyNormal:
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 16;
                ElasticityPunchScale = 1f;
                PunchPunchScale = new Vector3(-0.1f, 0.1f, default);
                IsMove = false;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchOrganicJellySlow:
                DelayPunchScale = 0f;
                DurationPunchScale = 0.6f;
                VibratoPunchScale = 16;
                ElasticityPunchScale = 1f;
                PunchPunchScale = new Vector3(-0.2f, 0.2f, default);
                IsMove = false;
                IsScale = true;
                IsRotate = false;
                break;

            // Like the heavy jumps but with a shorter 0.2 s move, a move vibrato of 4 and a
            // lighter (0.1, -0.2) scale punch.
            case Template.PunchOrganicJumpDown:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.2f;
                VibratoPunchMove = 4;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(default, -10, default);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12;
                ElasticityPunchScale = 1f;
                PunchPunchScale = new Vector3(0.1f, -0.2f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchOrganicJumpLeft:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.2f;
                VibratoPunchMove = 4;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(-10, default, default);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12;
                ElasticityPunchScale = 1f;
                PunchPunchScale = new Vector3(0.1f, -0.2f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchOrganicJumpRight:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.2f;
                VibratoPunchMove = 4;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(10, default, default);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12;
                ElasticityPunchScale = 1f;
                PunchPunchScale = new Vector3(0.1f, -0.2f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchOrganicJumpUp:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.2f;
                VibratoPunchMove = 4;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(default, 10, default);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12;
                ElasticityPunchScale = 1f;
                PunchPunchScale = new Vector3(0.1f, -0.2f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            // Bob presets use move only and leave the scale fields as they were.
            case Template.PunchJumpBobDown:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 12;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(default, -30, default);
                IsMove = true;
                IsScale = false;
                IsRotate = false;
                break;

            case Template.PunchJumpBobUp:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 12;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(default, 30, default);
                IsMove = true;
                IsScale = false;
                IsRotate = false;
                break;

            // ClickIn and ClickOut differ only in the sign of the scale punch: -0.2 on both axes
            // versus +0.2.
            case Template.PunchJumpClickIn:
                DelayPunchMove = 0.1f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 12;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(default, 15, default);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.3f;
                VibratoPunchScale = 8;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale = new Vector3(-0.2f, -0.2f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            case Template.PunchJumpClickOut:
                DelayPunchMove = 0.1f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 12;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(default, 15, default);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.3f;
                VibratoPunchScale = 8;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale = new Vector3(0.2f, 0.2f, default);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;

            // Reached only for integers cast to Template outside the declared values, and then
            // nothing changes.
            default:
                break;
        }
    }
    #endregion

    #region Function
    /// <summary>
    /// Adds one DOTweenAnimation per enabled group, then reads them back with GetComponents. The
    /// number found selects which Attach calls run, so the adds must come before the lookup.
    /// </summary>
    [Button]
    public void Generate()
    {

        // With all flags false, as before any template change, nothing is added here.
        if (IsMove)
        {
            gameObject.AddComponent<DOTweenAnimation>();
        }
        if (IsScale)
        {
            gameObject.AddComponent<DOTweenAnimation>();
        }
        if (IsRotate)
        {
            gameObject.AddComponent<DOTweenAnimation>();
        }
        // The array also holds any DOTweenAnimation already on this GameObject. The count checks
        // below therefore match only when the object had none beforehand, as after Clear.
        DOTweenAnimation[] animations = gameObject.GetComponents<DOTweenAnimation>();
        // With exactly one flag set exactly one component exists, and just one of these three
        // single-group checks can match.
        if (IsMove && animations.Length == 1)
        {

            AttachMove(animations[0]);
            return;

        }
        if (IsScale && animations.Length == 1)
        {
            AttachScale(animations[0]);
            return;

        }
        if (IsRotate && animations.Length == 1)
        {

            AttachRotate(animations[0]);
            return;

        }
        // Two-group case: the checks for one component fail first. For example, PunchSlideGrowLeft
        // adds two components and lands here, with move on the first and scale on the second.
        if (IsMove && IsScale && animations.Length == 2)
        {

            AttachMove(animations[0]);
            AttachScale(animations[1]);
            return;

        }
        if (IsMove && IsRotate && animations.Length == 2)
        {


            AttachMove(animations[0]);
            AttachRotate(animations[1]);
            return;
        }
        if (IsScale && IsRotate && animations.Length == 2)
        {


            AttachScale(animations[0]);
            AttachRotate(animations[1]);
            return;
        }
        // Reached by the PunchSlideFlop templates, the only ones that set all three flags.
        if (IsMove && IsRotate && IsScale && animations.Length == 3)
        {

            AttachMove(animations[0]);
            AttachScale(animations[1]);
            AttachRotate(animations[2]);

            return;
        }
    }
    /// <summary>
    /// Destroys every DOTweenAnimation on this object and its children, inactive ones included,
    /// whether or not Generate created it.
    /// </summary>
    [Button]

    public void Clear()
    {
        Component[] DOTweenAnimations;
        DOTweenAnimations = this.GetComponentsInChildren(typeof(DOTweenAnimation), true);
        foreach (Component DoTween in DOTweenAnimations)
        {
            // DestroyImmediate works in edit mode, where the button is normally pressed and
            // Destroy is not allowed.
            DestroyImmediate(DoTween);
        }
    }
    #endregion
    #region Attach Function
    /// <summary>
    /// Turns the given component into a single-loop punch-position tween built from the move group.
    /// </summary>
    void AttachMove(DOTweenAnimation dotween)
    {


        dotween.animationType = DOTweenAnimationType.PunchPosition;
        dotween.delay = this.DelayPunchMove;
        dotween.duration = this.DurationPunchMove;
        dotween.easeType = this.easePunchMove;
        dotween.loops = 1;
        dotween.id = this.IdAnimationMove;
        dotween.endValueV3 = this.PunchPunchMove;
        dotween.optionalInt0 = (int)this.VibratoPunchMove;
        dotween.optionalFloat0 = this.ElasticityPunchMove;
        dotween.optionalBool0 = false;
        // Only the move tween starts by itself; the scale and rotate tweens are built with
        // autoPlay off and must be started by other code.
        dotween.autoPlay = true;
        // autoKill false keeps the tween alive after it completes so it can be played again.
        dotween.autoKill = false;
    }
    /// <summary>
    /// Same mapping as AttachMove, applied to the scale group as a PunchScale tween with autoPlay
    /// off.
    /// </summary>
    void AttachScale(DOTweenAnimation dotween)
    {

        dotween.animationType = DOTweenAnimationType.PunchScale;
        dotween.delay = this.DelayPunchScale;
        dotween.duration = this.DurationPunchScale;
        dotween.easeType = this.easePunchScale;
        dotween.loops = 1;
        dotween.id = this.IdAnimationScale;
        dotween.endValueV3 = this.PunchPunchScale;
        dotween.optionalInt0 = (int)this.VibratoPunchScale;
        dotween.optionalFloat0 = this.ElasticityPunchScale;
        dotween.optionalBool0 = false;
        dotween.autoPlay = false;
        dotween.autoKill = false;
    }
    /// <summary>
    /// Same mapping for the rotate group as a PunchRotation tween, also not auto-played.
    /// </summary>
    void AttachRotate(DOTweenAnimation dotween)
    {
        dotween.animationType = DOTweenAnimationType.PunchRotation;
        dotween.delay = this.DelayPunchRotate;
        dotween.duration = this.DurationPunchRotate;
        dotween.easeType = this.easePunchRotate;
        dotween.loops = 1;
        dotween.id = this.IdAnimationRotate;
        dotween.endValueV3 = this.PunchPunchRotate;
        dotween.optionalInt0 = (int)this.VibratoPunchRotate;
        dotween.optionalFloat0 = this.ElasticityPunchRotate;
        dotween.optionalBool0 = false;
        dotween.autoPlay = false;
        dotween.autoKill = false;
    }
    #endregion
}
