// Stand-in for DOTween's TweenSettingsExtensions (the chain: SetEase, SetDelay, SetLoops, SetUpdate,
// SetAutoKill, SetId, SetTarget, SetLink, SetRelative, From, OnComplete, OnUpdate, ..., the Sequence
// builders Append/Join/Insert/Prepend and their interval and callback forms, SetOptions) and
// TweenExtensions (the controls Play, Pause, Restart, Rewind, Complete, Kill, Goto, and the queries
// IsActive, IsPlaying, Duration, Elapsed, ...). As in DOTween's safe mode, calls on a null or killed
// tween do nothing, and settings that only make sense before a tween starts are ignored on a
// nested tween.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        private static bool Usable(Tween t) { return t != null && t.active; }

        public static T SetAutoKill<T>(this T t) where T : Tween { return SetAutoKill(t, true); }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (Usable(t) && !t.isSequenced) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            if (Usable(t)) t.id = objectId;
            return t;
        }

        public static T SetId<T>(this T t, string stringId) where T : Tween
        {
            if (Usable(t)) { t.stringId = stringId; t.id = stringId; }
            return t;
        }

        public static T SetId<T>(this T t, int intId) where T : Tween
        {
            if (Usable(t)) { t.intId = intId; t.id = intId; }
            return t;
        }

        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween { return SetLink(t, gameObject, LinkBehaviour.KillOnDestroy); }

        /// <summary>Ties the tween to a GameObject: killed when it is destroyed, and the behaviour on disable/enable.</summary>
        public static T SetLink<T>(this T t, GameObject gameObject, LinkBehaviour behaviour) where T : Tween
        {
            if (Usable(t) && !t.isSequenced && gameObject != null)
            {
                t.linkTarget = gameObject;
                t.linkBehaviour = behaviour;
                t.linkWasActive = gameObject.activeInHierarchy;
            }
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (Usable(t)) t.target = target;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (!Usable(t) || t.isSequenced) return t;
            if (loops < -1) loops = -1;
            else if (loops == 0) loops = 1;
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!Usable(t) || t.isSequenced) return t;
            SetLoops(t, loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (Usable(t))
            {
                t.easeType = ease;
                t.customEase = null;
                t.easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
                t.easePeriod = DOTween.defaultEasePeriod;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (Usable(t))
            {
                t.easeType = ease;
                t.customEase = null;
                t.easeOvershootOrAmplitude = overshoot;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (Usable(t))
            {
                t.easeType = ease;
                t.customEase = null;
                t.easeOvershootOrAmplitude = amplitude;
                t.easePeriod = period;
            }
            return t;
        }

        public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween
        {
            if (Usable(t))
            {
                t.easeType = Ease.INTERNAL_Custom;
                t.customEase = customEase;
            }
            return t;
        }

        public static T SetRecyclable<T>(this T t) where T : Tween { return t; }
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween { return t; }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { return SetUpdate(t, DOTween.defaultUpdateType, isIndependentUpdate); }

        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween { return SetUpdate(t, updateType, DOTween.defaultTimeScaleIndependent); }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
        {
            if (Usable(t) && !t.isSequenced)
            {
                t.updateType = updateType;
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!Usable(t) || t.isSequenced) return t;
            t.delay = delay < 0f ? 0f : delay;
            t.delayComplete = t.delay <= 0f;
            return t;
        }

        /// <summary>On a Sequence, asPrependedIntervalIfSequence puts the delay at the start of its timeline instead.</summary>
        public static T SetDelay<T>(this T t, float delay, bool asPrependedIntervalIfSequence) where T : Tween
        {
            if (!Usable(t) || t.isSequenced) return t;
            if (asPrependedIntervalIfSequence && t is Sequence s)
            {
                s.DoPrepend(delay, null);
                return t;
            }
            return SetDelay(t, delay);
        }

        public static T SetRelative<T>(this T t) where T : Tween { return SetRelative(t, true); }

        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            if (Usable(t) && !t.isSequenced && !t.isFrom && !t.startupDone) t.isRelative = isRelative;
            return t;
        }

        /// <summary>The end value is a speed (units per second); the duration comes from the distance when the tween starts.</summary>
        public static T SetSpeedBased<T>(this T t) where T : Tween { return SetSpeedBased(t, true); }

        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween
        {
            if (Usable(t) && !t.isSequenced && !t.startupDone && t is Tweener) t.isSpeedBased = isSpeedBased;
            return t;
        }

        public static T SetAs<T>(this T t, Tween asTween) where T : Tween
        {
            if (!Usable(t) || asTween == null) return t;
            t.timeScale = asTween.timeScale;
            t.isBackwards = asTween.isBackwards;
            t.updateType = asTween.updateType;
            t.isIndependentUpdate = asTween.isIndependentUpdate;
            t.id = asTween.id;
            t.stringId = asTween.stringId;
            t.intId = asTween.intId;
            t.onStart = asTween.onStart;
            t.onPlay = asTween.onPlay;
            t.onRewind = asTween.onRewind;
            t.onUpdate = asTween.onUpdate;
            t.onStepComplete = asTween.onStepComplete;
            t.onComplete = asTween.onComplete;
            t.onKill = asTween.onKill;
            t.onWaypointChange = asTween.onWaypointChange;
            t.isRelative = asTween.isRelative;
            t.easeType = asTween.easeType;
            t.customEase = asTween.customEase;
            t.easeOvershootOrAmplitude = asTween.easeOvershootOrAmplitude;
            t.easePeriod = asTween.easePeriod;
            if (!t.isSequenced)
            {
                t.target = asTween.target;
                t.loops = asTween.loops;
                t.loopType = asTween.loopType;
                t.delay = asTween.delay;
                t.delayComplete = t.delay <= 0f;
                t.autoKill = asTween.autoKill;
            }
            return t;
        }

        // ---- callbacks --------------------------------------------------------------------------

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (Usable(t)) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (Usable(t)) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (Usable(t)) t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (Usable(t)) t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (Usable(t)) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (Usable(t)) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Usable(t)) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (Usable(t)) t.onKill = action; return t; }
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween { if (Usable(t)) t.onWaypointChange = action; return t; }

        // ---- From -------------------------------------------------------------------------------

        /// <summary>Goes from the end value to the current one; the target is set to the end value at once.</summary>
        public static T From<T>(this T t) where T : Tweener { return From(t, true, false); }

        public static T From<T>(this T t, bool isRelative) where T : Tweener { return From(t, true, isRelative); }

        public static T From<T>(this T t, bool setImmediately, bool isRelative) where T : Tweener
        {
            if (!Usable(t) || t.isSequenced || t.startupDone || t.isFrom || !t.CanFrom) return t;
            t.Safely(() => t.SetFrom(isRelative, setImmediately));
            return t;
        }

        public static TweenerCore<T1, T2, TPlugOptions> From<T1, T2, TPlugOptions>(this TweenerCore<T1, T2, TPlugOptions> t, T2 fromValue, bool setImmediately = true, bool isRelative = false)
            where TPlugOptions : struct, IPlugOptions
        {
            if (!Usable(t) || t.isSequenced || t.startupDone || t.isFrom || !t.CanFrom) return t;
            t.Safely(() => t.SetFrom(fromValue, setImmediately, isRelative));
            return t;
        }

        // ---- Sequence builders ------------------------------------------------------------------

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (Usable(s) && Usable(t)) s.DoInsert(s.duration, t);
            return s;
        }

        public static Sequence Prepend(this Sequence s, Tween t)
        {
            if (Usable(s) && Usable(t) && !t.isSequenced) s.DoPrepend(t.delay + t.duration * (t.loops == -1 ? 1 : t.loops), t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (Usable(s) && Usable(t)) s.DoInsert(s.lastTweenInsertTime, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (Usable(s) && Usable(t)) s.DoInsert(atPosition, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (Usable(s) && interval > 0f) s.duration += interval;
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            if (Usable(s) && interval > 0f) s.DoPrepend(interval, null);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (Usable(s)) s.DoInsertCallback(s.duration, callback);
            return s;
        }

        public static Sequence PrependCallback(this Sequence s, TweenCallback callback)
        {
            if (Usable(s)) s.DoPrependCallback(callback);
            return s;
        }

        public static Sequence JoinCallback(this Sequence s, TweenCallback callback)
        {
            if (Usable(s)) s.DoInsertCallback(s.lastTweenInsertTime, callback);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (Usable(s)) s.DoInsertCallback(atPosition, callback);
            return s;
        }

        // ---- options ----------------------------------------------------------------------------

        public static Tweener SetOptions(this TweenerCore<float, float, FloatOptions> t, bool snapping)
        {
            if (Usable(t)) t.plugOptions.snapping = snapping;
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Vector2, Vector2, VectorOptions> t, bool snapping)
        {
            if (Usable(t)) t.plugOptions.snapping = snapping;
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Vector2, Vector2, VectorOptions> t, AxisConstraint axisConstraint, bool snapping = false)
        {
            if (Usable(t)) { t.plugOptions.axisConstraint = axisConstraint; t.plugOptions.snapping = snapping; }
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Vector3, Vector3, VectorOptions> t, bool snapping)
        {
            if (Usable(t)) t.plugOptions.snapping = snapping;
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Vector3, Vector3, VectorOptions> t, AxisConstraint axisConstraint, bool snapping = false)
        {
            if (Usable(t)) { t.plugOptions.axisConstraint = axisConstraint; t.plugOptions.snapping = snapping; }
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Vector4, Vector4, VectorOptions> t, bool snapping)
        {
            if (Usable(t)) t.plugOptions.snapping = snapping;
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Vector4, Vector4, VectorOptions> t, AxisConstraint axisConstraint, bool snapping = false)
        {
            if (Usable(t)) { t.plugOptions.axisConstraint = axisConstraint; t.plugOptions.snapping = snapping; }
            return t;
        }

        /// <summary>useShortest360Route false turns the rotation into FastBeyond360.</summary>
        public static Tweener SetOptions(this TweenerCore<Quaternion, Vector3, QuaternionOptions> t, bool useShortest360Route = true)
        {
            if (Usable(t)) t.plugOptions.rotateMode = useShortest360Route ? RotateMode.Fast : RotateMode.FastBeyond360;
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Color, Color, ColorOptions> t, bool alphaOnly)
        {
            if (Usable(t)) t.plugOptions.alphaOnly = alphaOnly;
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Rect, Rect, RectOptions> t, bool snapping)
        {
            if (Usable(t)) t.plugOptions.snapping = snapping;
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<string, string, StringOptions> t, bool richTextEnabled, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            if (Usable(t))
            {
                t.plugOptions.richTextEnabled = richTextEnabled;
                t.plugOptions.scrambleMode = scrambleMode;
                if (!string.IsNullOrEmpty(scrambleChars))
                {
                    t.plugOptions.scrambledChars = scrambleChars.ToCharArray();
                    t.plugOptions.scrambleMode = ScrambleMode.Custom;
                }
            }
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, bool snapping)
        {
            if (Usable(t)) t.plugOptions.snapping = snapping;
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, AxisConstraint axisConstraint, bool snapping = false)
        {
            if (Usable(t)) { t.plugOptions.axisConstraint = axisConstraint; t.plugOptions.snapping = snapping; }
            return t;
        }
    }

    public static class TweenExtensions
    {
        private static bool Usable(Tween t)
        {
            if (t == null || !t.active) return false;
            if (t.isSequenced)
            {
                if (DOTween.logBehaviour == LogBehaviour.Verbose) Debug.LogWarning("DOTween: a nested tween can't be controlled directly; control its Sequence");
                return false;
            }
            return true;
        }

        // ---- the operations (shared with DOTween's by-target/id calls) --------------------------

        internal static bool DoPlay(Tween t)
        {
            if (t.isPlaying) return false;
            bool canPlay = t.isBackwards ? (t.fullPos > 0f || t.completedLoops > 0) : !t.isComplete;
            if (!canPlay) return false;
            t.isPlaying = true;
            t.playCallbackPending = true;
            return true;
        }

        internal static bool DoPause(Tween t)
        {
            if (!t.isPlaying) return false;
            t.isPlaying = false;
            Tween.Fire(t.onPause);
            return true;
        }

        internal static bool DoPlayDirection(Tween t, bool backwards)
        {
            if (t.isBackwards != backwards)
            {
                t.isBackwards = backwards;
                if (!backwards && t.isComplete) return false;
                t.isPlaying = true;
                t.playCallbackPending = true;
                return true;
            }
            return DoPlay(t);
        }

        internal static bool DoRewind(Tween t, bool includeDelay)
        {
            bool wasPlaying = t.isPlaying;
            t.isPlaying = false;
            bool moved = t.fullPos > 0f || t.completedLoops > 0 || t.isComplete || (includeDelay && t.delay > 0f && t.elapsedDelay > 0f);
            if (includeDelay) { t.elapsedDelay = 0f; t.delayComplete = t.delay <= 0f; }
            else { t.elapsedDelay = t.delay; t.delayComplete = true; }
            t.Safely(t.RewindSilently);
            if (!t.active) return false;
            if (moved) Tween.Fire(t.onRewind);
            if (wasPlaying) Tween.Fire(t.onPause);
            return moved;
        }

        internal static bool DoRestart(Tween t, bool includeDelay, float changeDelayTo)
        {
            t.isBackwards = false;
            if (changeDelayTo >= 0f) t.delay = changeDelayTo;
            bool moved = t.fullPos > 0f || t.completedLoops > 0 || t.isComplete;
            if (includeDelay) { t.elapsedDelay = 0f; t.delayComplete = t.delay <= 0f; }
            else { t.elapsedDelay = t.delay; t.delayComplete = true; }
            t.Safely(t.RewindSilently);
            if (!t.active) return false;
            if (moved) Tween.Fire(t.onRewind);
            t.isPlaying = true;
            t.playCallbackPending = true;
            return true;
        }

        internal static bool DoComplete(Tween t, bool withCallbacks)
        {
            if (t.loops == -1 || t.isComplete) return false;
            t.delayComplete = true;
            t.elapsedDelay = t.delay;
            t.Safely(() => t.DoGoto(t.FullDuration(), true, withCallbacks));
            return true;
        }

        // ---- controls ---------------------------------------------------------------------------

        public static void Complete(this Tween t) { Complete(t, false); }

        /// <summary>To the end (OnComplete fires); withCallbacks also fires a Sequence's inner callbacks on the way.</summary>
        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (Usable(t)) DoComplete(t, withCallbacks);
        }

        public static void Flip(this Tween t)
        {
            if (Usable(t)) t.isBackwards = !t.isBackwards;
        }

        /// <summary>Takes the start values now instead of on the first update.</summary>
        public static void ForceInit(this Tween t)
        {
            if (Usable(t) && !t.startupDone) t.Safely(t.Startup);
        }

        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (!Usable(t)) return;
            t.isPlaying = andPlay;
            t.delayComplete = true;
            t.elapsedDelay = t.delay;
            if (andPlay) t.playCallbackPending = true;
            t.Safely(() => t.DoGoto(to, true, false));
        }

        /// <summary>Stops and forgets the tween (OnKill fires); complete first sends it to its end.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Usable(t)) return;
            if (complete) DoComplete(t, true);
            TweenManager.Kill(t);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (Usable(t)) DoPause(t);
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (Usable(t)) DoPlay(t);
            return t;
        }

        public static void PlayBackwards(this Tween t)
        {
            if (Usable(t)) DoPlayDirection(t, true);
        }

        public static void PlayForward(this Tween t)
        {
            if (Usable(t)) DoPlayDirection(t, false);
        }

        /// <summary>Back to the start values and playing again (only while the tween is alive: autoKill tweens die on completion).</summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (Usable(t)) DoRestart(t, includeDelay, changeDelayTo);
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (Usable(t)) DoRewind(t, includeDelay);
        }

        public static void SmoothRewind(this Tween t)
        {
            if (Usable(t)) DoPlayDirection(t, true);
        }

        public static void TogglePause(this Tween t)
        {
            if (!Usable(t)) return;
            if (t.isPlaying) DoPause(t); else DoPlay(t);
        }

        /// <summary>
        /// For a coroutine: waits the tween's remaining time (delay included) as a WaitForSeconds in
        /// game time, which is what the stand-in's coroutines understand; null (one frame) when the
        /// tween is dead, complete or loops forever.
        /// </summary>
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            if (t == null || !t.active || t.isComplete || t.loops == -1) return null;
            float speed = t.timeScale * DOTween.timeScale;
            float remaining = (t.delay - t.elapsedDelay) + (t.FullDuration() - t.fullPos);
            if (speed > 0f) remaining /= speed;
            return new WaitForSeconds(Math.Max(0f, remaining));
        }

        // ---- queries ----------------------------------------------------------------------------

        public static int CompletedLoops(this Tween t) { return t != null && t.active ? t.completedLoops : 0; }
        public static float Delay(this Tween t) { return t != null && t.active ? t.delay : 0f; }
        public static float ElapsedDelay(this Tween t) { return t != null && t.active ? t.elapsedDelay : 0f; }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active) return -1f;
            if (!includeLoops) return t.duration;
            return t.loops == -1 ? float.PositiveInfinity : t.duration * t.loops;
        }

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active) return -1f;
            return includeLoops ? t.fullPos : t.position;
        }

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active) return -1f;
            if (includeLoops)
            {
                if (t.loops == -1) return t.duration > 0f ? t.position / t.duration : 1f;
                float full = t.duration * t.loops;
                return full > 0f ? t.fullPos / full : 1f;
            }
            return t.duration > 0f ? t.position / t.duration : 1f;
        }

        public static float ElapsedDirectionalPercentage(this Tween t)
        {
            if (t == null || !t.active) return -1f;
            float p = t.duration > 0f ? t.position / t.duration : 1f;
            bool mirrored = t.loopType == LoopType.Yoyo && t.completedLoops % 2 == 1 && !t.isComplete;
            return mirrored ? 1f - p : p;
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsBackwards(this Tween t) { return t != null && t.active && t.isBackwards; }
        public static bool IsComplete(this Tween t) { return t != null && t.active && t.isComplete; }
        public static bool IsInitialized(this Tween t) { return t != null && t.active && t.startupDone; }
        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.isPlaying; }
        public static int Loops(this Tween t) { return t != null && t.active ? t.loops : 0; }
    }
}
