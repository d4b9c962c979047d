// Stands in for DOTween Pro's DOTweenAnimation component: the tween set up on an object. When it
// wakes (Awake, or Start if the type was still None then, as for one added and set up at runtime by
// AnimationTemplateController.Generate) it builds one tween of this GameObject from its fields:
// type, end value, duration, delay, ease, loops, id, autoPlay (else it waits paused), autoKill (off:
// a finished tween stays to be restarted). Kinds that run: LocalMove, Scale, and
// PunchPosition/PunchScale/PunchRotation, which swing around the start value with a shrinking swing
// and end on it. DOPlay, DOPause and DORestart act on every tween of this GameObject (those of its
// other DOTweenAnimations too), DORestartById on those of them with that id. onComplete (the
// event the inspector sets) runs each time the tween ends.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>DOTween Pro's list of what a DOTweenAnimation animates.</summary>
    public enum DOTweenAnimationType
    {
        None,
        LocalMove,
        Scale,
        PunchPosition, PunchRotation, PunchScale
    }
}

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public string id = "";
        public bool autoPlay = true;
        public bool autoKill = true;
        public Vector3 endValueV3;
        /// <summary>LocalMove, PunchPosition: snap positions to whole numbers.</summary>
        public bool optionalBool0;
        /// <summary>Punch: vibrato, about how many half swings a second (at least 2 in all).</summary>
        public int optionalInt0;
        /// <summary>Punch: elasticity (0..1), how far a swing goes back past the start.</summary>
        public float optionalFloat0;
        public UnityEngine.Events.UnityEvent onComplete = new UnityEngine.Events.UnityEvent();

        private Tween tween;
        private bool created;

        private void Awake()
        {
            if (animationType != DOTweenAnimationType.None)
            {
                Create();
            }
        }

        private void Start()
        {
            if (!created)
            {
                Create();
            }
        }

        private void OnDestroy()
        {
            tween?.Kill();
        }

        public void DOPlay()
        {
            DOTween.Each(gameObject, null, t => t.Play());
        }

        public void DOPause()
        {
            DOTween.Each(gameObject, null, t => t.Pause());
        }

        public void DORestart()
        {
            DORestart(false);
        }

        /// <summary>fromHere re-bases relative tweens in DOTween Pro; none are relative here, so it changes nothing.</summary>
        public void DORestart(bool fromHere)
        {
            DOTween.Each(gameObject, null, t => t.Restart());
        }

        public void DORestartById(string id)
        {
            if (id != null)
            {
                DOTween.Each(gameObject, id, t => t.Restart());
            }
        }

        private void Create()
        {
            created = true;
            Transform tr = transform;
            Vector3 to = endValueV3;
            Vector3 from = Vector3.zero;
            int halfSwings = Math.Max(2, (int)(optionalInt0 * duration));
            float elasticity = Mathf.Clamp01(optionalFloat0);
            Action begin;
            Action<float> apply;
            switch (animationType)
            {
                case DOTweenAnimationType.LocalMove:
                    begin = () => from = tr.localPosition;
                    apply = e => tr.localPosition = Snap(Vector3.LerpUnclamped(from, to, e));
                    break;
                case DOTweenAnimationType.Scale:
                    begin = () => from = tr.localScale;
                    apply = e => tr.localScale = Vector3.LerpUnclamped(from, to, e);
                    break;
                case DOTweenAnimationType.PunchPosition:
                    begin = () => from = tr.localPosition;
                    apply = e => tr.localPosition = Snap(from + Punch(to, halfSwings, elasticity, e));
                    break;
                case DOTweenAnimationType.PunchScale:
                    begin = () => from = tr.localScale;
                    apply = e => tr.localScale = from + Punch(to, halfSwings, elasticity, e);
                    break;
                case DOTweenAnimationType.PunchRotation:
                    begin = () => from = tr.localEulerAngles;
                    apply = e => tr.localRotation = Quaternion.Euler(from + Punch(to, halfSwings, elasticity, e));
                    break;
                default:
                    return;
            }
            tween = new Tween(begin, apply)
            {
                target = gameObject,
                id = string.IsNullOrEmpty(id) ? null : id,
                delay = delay,
                duration = duration,
                ease = easeType,
                loops = loops,
                autoKill = autoKill
            };
            tween.OnComplete(onComplete.Invoke);
            if (!autoPlay)
            {
                tween.Pause();
            }
        }

        /// <summary>The punch offset at eased time e: a sine swing whose size falls to 0 at the end; swings back past the start are scaled by the elasticity.</summary>
        private static Vector3 Punch(Vector3 punch, int halfSwings, float elasticity, float e)
        {
            float s = MathF.Sin(MathF.PI * halfSwings * e);
            if (s < 0f)
            {
                s *= elasticity;
            }
            return punch * (s * (1f - e));
        }

        private Vector3 Snap(Vector3 v)
        {
            return optionalBool0 ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        }
    }
}
