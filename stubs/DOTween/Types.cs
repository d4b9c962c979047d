// Stand-in for DOTween (Demigiant): its enums and delegates, under the namespaces the real library
// puts them in (DG.Tweening, DG.Tweening.Core). The enum members keep DOTween's order, so values
// stored as numbers mean the same thing.
namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>A custom ease: elapsed time and duration in, eased 0..1 (it may overshoot) out.</summary>
    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    public enum Ease
    {
        Unset,
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash,
        INTERNAL_Zero,
        INTERNAL_Custom
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum UpdateType { Normal, Late, Fixed, Manual }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    [System.Flags]
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }

    public enum AutoPlay { None, AutoPlaySequences, AutoPlayTweeners, All }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public enum TweenType { Tweener, Sequence, Callback }

    public enum LinkBehaviour
    {
        PauseOnDisable, PauseOnDisablePlayOnEnable, PauseOnDisableRestartOnEnable,
        PlayOnEnable, RestartOnEnable, KillOnDisable, KillOnDestroy, CompleteOnDisable,
        CompleteAndKillOnDisable, RewindOnDisable, RewindAndKillOnDisable
    }

    public enum PathType { Linear, CatmullRom, CubicBezier }

    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    /// <summary>What DOTween.Init returns; the capacity is only remembered.</summary>
    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>What a DOTweenAnimation component animates (DOTween Pro's list).</summary>
    public enum DOTweenAnimationType
    {
        None,
        Move, LocalMove,
        Rotate, LocalRotate,
        Scale,
        Color, Fade,
        Text,
        PunchPosition, PunchRotation, PunchScale,
        ShakePosition, ShakeRotation, ShakeScale,
        CameraAspect, CameraBackgroundColor, CameraFieldOfView, CameraOrthoSize, CameraPixelRect, CameraRect,
        UIWidthHeight
    }

    /// <summary>The kind of component a DOTweenAnimation drives (DOTween Pro's list).</summary>
    public enum TargetType
    {
        Unset,
        Camera, CanvasGroup, Image, Light, RectTransform, Renderer, SpriteRenderer, Rigidbody, Rigidbody2D,
        Text, Transform,
        tk2dBaseSprite, tk2dTextMesh,
        TextMeshPro, TextMeshProUGUI
    }
}
