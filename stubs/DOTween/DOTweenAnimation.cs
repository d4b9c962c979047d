// Stand-in for DOTween Pro's DOTweenAnimation component (and its base ABSAnimationComponent): the
// tween set up in the inspector. On Awake (Start for a Move to a target transform) it builds its
// tween from its public fields: animation type, end value, duration, delay, ease, loops, id,
// relative/from, autoPlay, autoKill, independent update and the optional values (punch vibrato and
// elasticity, snapping, rotate mode, ...), with this GameObject (or targetGO) as the tween's target
// and the UnityEvents (onStart, onComplete, ...) that are switched on. DOPlay / DOPause / DORestart /
// DORewind / DOComplete / DOKill act on every tween of that target GameObject, and the *ById forms
// on those of them with the id (the *AllById forms on every tween with the id), as in DOTween Pro.
// The editor marks a component valid when it finds its target; here isValid starts true and the
// target component (the field `target`) is found at runtime when left empty. As in DOTween, a tween
// with autoKill (the default) is gone once it completes, so a later restart does nothing.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public UpdateType updateType;
        public bool isSpeedBased;
        public bool hasOnStart, hasOnPlay, hasOnUpdate, hasOnStepComplete, hasOnComplete, hasOnTweenCreated, hasOnRewind;
        public UnityEvent onStart = new UnityEvent();
        public UnityEvent onPlay = new UnityEvent();
        public UnityEvent onUpdate = new UnityEvent();
        public UnityEvent onStepComplete = new UnityEvent();
        public UnityEvent onComplete = new UnityEvent();
        public UnityEvent onTweenCreated = new UnityEvent();
        public UnityEvent onRewind = new UnityEvent();

        [NonSerialized] public Tween tween;

        public abstract void DOPlay();
        public abstract void DOPlayBackwards();
        public abstract void DOPlayForward();
        public abstract void DOPause();
        public abstract void DOTogglePause();
        public abstract void DORewind();
        public abstract void DORestart();
        public abstract void DOComplete();
        public abstract void DOKill();
    }
}

namespace DG.Tweening
{
    public class DOTweenAnimation : ABSAnimationComponent
    {
        public bool targetIsSelf = true;
        public GameObject targetGO;
        public bool tweenTargetIsTargetGO = true;

        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public LoopType loopType = LoopType.Restart;
        public int loops = 1;
        public string id = "";
        public bool isRelative;
        public bool isFrom;
        public bool isIndependentUpdate;
        public bool autoKill = true;
        public bool autoGenerate = true;

        public bool isActive = true;
        public bool isValid = true;
        public Component target;
        public DOTweenAnimationType animationType;
        public TargetType targetType;
        public TargetType forcedTargetType;
        public bool autoPlay = true;
        public bool useTargetAsV3;

        public float endValueFloat;
        public Vector3 endValueV3;
        public Vector2 endValueV2;
        public Color endValueColor = new Color(1f, 1f, 1f, 1f);
        public string endValueString = "";
        public Rect endValueRect = new Rect(0f, 0f, 0f, 0f);
        public Transform endValueTransform;

        public bool optionalBool0, optionalBool1;
        public float optionalFloat0;
        public int optionalInt0;
        public RotateMode optionalRotationMode = RotateMode.Fast;
        public ScrambleMode optionalScrambleMode = ScrambleMode.None;
        public string optionalString;

        private bool _tweenCreated;
        private int _playCount = -1;

        // ---- lifecycle --------------------------------------------------------------------------

        protected virtual void Awake()
        {
            if (!isActive || !isValid) return;
            if (animationType != DOTweenAnimationType.Move || !useTargetAsV3)
            {
                CreateTween();
                _tweenCreated = true;
            }
        }

        protected virtual void Start()
        {
            if (_tweenCreated || !isActive || !isValid) return;
            CreateTween();
            _tweenCreated = true;
        }

        protected virtual void OnDestroy()
        {
            if (tween != null && tween.IsActive()) tween.Kill();
            tween = null;
        }

        /// <summary>The GameObject the tween is registered on (what DOPlay, DORestartById, ... look for).</summary>
        public GameObject GetTweenTarget()
        {
            return targetIsSelf || !tweenTargetIsTargetGO || targetGO == null ? gameObject : targetGO;
        }

        public void RecreateTween()
        {
            CreateTween(true, autoPlay);
        }

        public void RecreateTweenAndPlay()
        {
            CreateTween(true, true);
        }

        public void CreateTween() { CreateTween(false, autoPlay); }

        /// <summary>Builds the tween from the fields (kills the old one first if regenerateIfExists).</summary>
        public void CreateTween(bool regenerateIfExists, bool andPlay = true)
        {
            if (tween != null)
            {
                if (!tween.IsActive()) tween = null;
                else if (regenerateIfExists) { tween.Kill(); tween = null; }
                else return;
            }
            _tweenCreated = true;
            if (animationType == DOTweenAnimationType.None) return;
            Component t = ResolveTarget();
            if (t == null)
            {
                Debug.LogWarning("DOTweenAnimation on " + name + ": no target for a " + animationType + " tween; nothing is created");
                return;
            }
            tween = Build(t);
            if (tween == null) return;

            if (isFrom && tween is Tweener tw) tw.From(isRelative);
            else tween.SetRelative(isRelative);
            Tween created = tween;
            tween.SetTarget(GetTweenTarget()).SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill)
                .OnKill(() => { if (tween == created) tween = null; });
            if (isSpeedBased) tween.SetSpeedBased();
            tween.SetEase(easeType == Ease.INTERNAL_Custom ? Ease.Linear : easeType);
            if (!string.IsNullOrEmpty(id)) tween.SetId(id);
            tween.SetUpdate(updateType, isIndependentUpdate);

            if (hasOnStart && onStart != null) tween.OnStart(onStart.Invoke);
            if (hasOnPlay && onPlay != null) tween.OnPlay(onPlay.Invoke);
            if (hasOnUpdate && onUpdate != null) tween.OnUpdate(onUpdate.Invoke);
            if (hasOnStepComplete && onStepComplete != null) tween.OnStepComplete(onStepComplete.Invoke);
            if (hasOnComplete && onComplete != null) tween.OnComplete(onComplete.Invoke);
            if (hasOnRewind && onRewind != null) tween.OnRewind(onRewind.Invoke);

            if (andPlay) tween.Play(); else tween.Pause();
            if (hasOnTweenCreated && onTweenCreated != null) onTweenCreated.Invoke();
        }

        /// <summary>The component the animation drives: `target` if set, else the right one on the target object.</summary>
        private Component ResolveTarget()
        {
            if (target != null) return target;
            GameObject go = targetIsSelf || targetGO == null ? gameObject : targetGO;
            Component found = null;
            switch (animationType)
            {
                case DOTweenAnimationType.Color:
                case DOTweenAnimationType.Fade:
                    found = (Component)go.GetComponent<SpriteRenderer>() ?? (Component)go.GetComponent<Graphic>() ?? go.GetComponent<Renderer>();
                    break;
                case DOTweenAnimationType.Text:
                    found = (Component)go.GetComponent<Text>() ?? go.GetComponent<TMP_Text>();
                    break;
                case DOTweenAnimationType.CameraAspect:
                case DOTweenAnimationType.CameraBackgroundColor:
                case DOTweenAnimationType.CameraFieldOfView:
                case DOTweenAnimationType.CameraOrthoSize:
                case DOTweenAnimationType.CameraPixelRect:
                case DOTweenAnimationType.CameraRect:
                    found = go.GetComponent<Camera>();
                    break;
                case DOTweenAnimationType.UIWidthHeight:
                    found = go.transform as RectTransform;
                    break;
                case DOTweenAnimationType.None:
                    break;
                default:
                    found = go.transform;
                    break;
            }
            if (found == null) return null;
            target = found;
            if (targetType == TargetType.Unset) targetType = TypeOf(found);
            return found;
        }

        private static TargetType TypeOf(Component c)
        {
            if (c is RectTransform) return TargetType.RectTransform;
            if (c is Transform) return TargetType.Transform;
            if (c is SpriteRenderer) return TargetType.SpriteRenderer;
            if (c is Renderer) return TargetType.Renderer;
            if (c is Image) return TargetType.Image;
            if (c is Text) return TargetType.Text;
            if (c is TextMeshProUGUI) return TargetType.TextMeshProUGUI;
            if (c is TextMeshPro) return TargetType.TextMeshPro;
            if (c is Camera) return TargetType.Camera;
            if (c is Rigidbody2D) return TargetType.Rigidbody2D;
            return TargetType.Unset;
        }

        private bool UsesRectTransform(Component t)
        {
            TargetType type = forcedTargetType != TargetType.Unset ? forcedTargetType : targetType;
            return t is RectTransform && type != TargetType.Transform;
        }

        private Tween Build(Component t)
        {
            Transform tr = t as Transform ?? t.transform;
            switch (animationType)
            {
                case DOTweenAnimationType.Move:
                    if (useTargetAsV3)
                    {
                        isRelative = false;
                        if (endValueTransform == null) endValueV3 = Vector3.zero;
                        else if (UsesRectTransform(t) && endValueTransform is RectTransform er) endValueV3 = er.anchoredPosition3D;
                        else endValueV3 = endValueTransform.position;
                    }
                    if (UsesRectTransform(t)) return ((RectTransform)t).DOAnchorPos3D(endValueV3, duration, optionalBool0);
                    return tr.DOMove(endValueV3, duration, optionalBool0);
                case DOTweenAnimationType.LocalMove:
                    return tr.DOLocalMove(endValueV3, duration, optionalBool0);
                case DOTweenAnimationType.Rotate:
                    return tr.DORotate(endValueV3, duration, optionalRotationMode);
                case DOTweenAnimationType.LocalRotate:
                    return tr.DOLocalRotate(endValueV3, duration, optionalRotationMode);
                case DOTweenAnimationType.Scale:
                    return tr.DOScale(optionalBool0 ? new Vector3(endValueFloat, endValueFloat, endValueFloat) : endValueV3, duration);
                case DOTweenAnimationType.UIWidthHeight:
                    if (!(t is RectTransform rt)) return null;
                    return rt.DOSizeDelta(optionalBool0 ? new Vector2(endValueFloat, endValueFloat) : endValueV2, duration);
                case DOTweenAnimationType.Color:
                    isRelative = false;
                    if (t is SpriteRenderer sr) return sr.DOColor(endValueColor, duration);
                    if (t is Graphic g) return g.DOColor(endValueColor, duration);
                    if (t is Renderer r) return r.material.DOColor(endValueColor, duration);
                    return null;
                case DOTweenAnimationType.Fade:
                    isRelative = false;
                    if (t is SpriteRenderer fsr) return fsr.DOFade(endValueFloat, duration);
                    if (t is Graphic fg) return fg.DOFade(endValueFloat, duration);
                    if (t is Renderer fr) return fr.material.DOFade(endValueFloat, duration);
                    return null;
                case DOTweenAnimationType.Text:
                    if (t is Text txt) return txt.DOText(endValueString, duration, optionalBool0, optionalScrambleMode, optionalString);
                    if (t is TMP_Text tmp) return tmp.DOText(endValueString, duration, optionalBool0, optionalScrambleMode, optionalString);
                    return null;
                case DOTweenAnimationType.PunchPosition:
                    if (UsesRectTransform(t)) return ((RectTransform)t).DOPunchAnchorPos(endValueV3, duration, optionalInt0, optionalFloat0, optionalBool0);
                    return tr.DOPunchPosition(endValueV3, duration, optionalInt0, optionalFloat0, optionalBool0);
                case DOTweenAnimationType.PunchScale:
                    return tr.DOPunchScale(endValueV3, duration, optionalInt0, optionalFloat0);
                case DOTweenAnimationType.PunchRotation:
                    return tr.DOPunchRotation(endValueV3, duration, optionalInt0, optionalFloat0);
                case DOTweenAnimationType.ShakePosition:
                    if (UsesRectTransform(t)) return ((RectTransform)t).DOShakeAnchorPos(duration, endValueV3, optionalInt0, optionalFloat0, optionalBool0, optionalBool1);
                    return tr.DOShakePosition(duration, endValueV3, optionalInt0, optionalFloat0, optionalBool0, optionalBool1);
                case DOTweenAnimationType.ShakeScale:
                    return tr.DOShakeScale(duration, endValueV3, optionalInt0, optionalFloat0, optionalBool1);
                case DOTweenAnimationType.ShakeRotation:
                    return tr.DOShakeRotation(duration, endValueV3, optionalInt0, optionalFloat0, optionalBool1);
                case DOTweenAnimationType.CameraBackgroundColor:
                    return (t as Camera)?.DOColor(endValueColor, duration);
                case DOTweenAnimationType.CameraFieldOfView:
                    return (t as Camera)?.DOFieldOfView(endValueFloat, duration);
                case DOTweenAnimationType.CameraOrthoSize:
                    return (t as Camera)?.DOOrthoSize(endValueFloat, duration);
                default:
                    // CameraAspect, CameraPixelRect, CameraRect: the Camera stand-in has nothing to tween.
                    return null;
            }
        }

        /// <summary>DORestart(true) on a relative move: the move starts from where the object is now.</summary>
        private void ReEvaluateRelativeTween()
        {
            if (!(tween is Tweener t)) return;
            Transform tr = target as Transform ?? (target != null ? target.transform : transform);
            if (animationType == DOTweenAnimationType.Move) t.ChangeEndValue(tr.position + endValueV3, true);
            else if (animationType == DOTweenAnimationType.LocalMove) t.ChangeEndValue(tr.localPosition + endValueV3, true);
        }

        // ---- controls (every tween of the target GameObject) ------------------------------------

        public override void DOPlay() { DOTween.Play(GetTweenTarget()); }
        public override void DOPlayBackwards() { DOTween.PlayBackwards(GetTweenTarget()); }
        public override void DOPlayForward() { DOTween.PlayForward(GetTweenTarget()); }
        public override void DOPause() { DOTween.Pause(GetTweenTarget()); }
        public override void DOTogglePause() { DOTween.TogglePause(GetTweenTarget()); }

        public override void DORewind()
        {
            _playCount = -1;
            DOTween.Rewind(GetTweenTarget());
        }

        public override void DORestart() { DORestart(false); }

        /// <summary>Restarts every tween of the target GameObject; fromHere re-bases a relative move on the current position.</summary>
        public void DORestart(bool fromHere)
        {
            _playCount = -1;
            if (tween == null) return;
            if (fromHere && isRelative) ReEvaluateRelativeTween();
            DOTween.Restart(GetTweenTarget());
        }

        public override void DOComplete() { DOTween.Complete(GetTweenTarget()); }

        public override void DOKill()
        {
            DOTween.Kill(GetTweenTarget());
            tween = null;
        }

        public void DOGoto(float time, bool andPlay = false)
        {
            if (tween != null) tween.Goto(time, andPlay);
        }

        public void DOPlayById(string id) { DOTween.Play(GetTweenTarget(), id); }
        public void DOPlayAllById(string id) { DOTween.Play(id); }
        public void DOPauseAllById(string id) { DOTween.Pause(id); }
        public void DOPlayBackwardsById(string id) { DOTween.PlayBackwards(GetTweenTarget(), id); }
        public void DOPlayBackwardsAllById(string id) { DOTween.PlayBackwards(id); }
        public void DOPlayForwardById(string id) { DOTween.PlayForward(GetTweenTarget(), id); }
        public void DOPlayForwardAllById(string id) { DOTween.PlayForward(id); }

        /// <summary>Restarts the tweens of the target GameObject that have this id.</summary>
        public void DORestartById(string id)
        {
            _playCount = -1;
            DOTween.Restart(GetTweenTarget(), id);
        }

        /// <summary>Restarts every tween with this id, on any object.</summary>
        public void DORestartAllById(string id)
        {
            _playCount = -1;
            DOTween.Restart(id);
        }

        public void DOKillById(string id) { DOTween.Kill(GetTweenTarget(), id); }
        public void DOKillAllById(string id) { DOTween.Kill(id); }

        /// <summary>Plays the next DOTweenAnimation of this GameObject that is neither playing nor complete.</summary>
        public void DOPlayNext()
        {
            DOTweenAnimation[] anims = GetComponents<DOTweenAnimation>();
            while (_playCount < anims.Length - 1)
            {
                _playCount++;
                DOTweenAnimation anim = anims[_playCount];
                if (anim != null && anim.tween != null && anim.tween.IsActive() && !anim.tween.IsPlaying() && !anim.tween.IsComplete())
                {
                    anim.tween.Play();
                    break;
                }
            }
        }

        public void DORewindAndPlayNext()
        {
            _playCount = -1;
            DOTween.Rewind(GetTweenTarget());
            DOPlayNext();
        }

        public List<Tween> GetTweens()
        {
            return DOTween.TweensByTarget(GetTweenTarget()) ?? new List<Tween>();
        }
    }
}
