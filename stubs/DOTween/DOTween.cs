// Stand-in for DOTween's static entry points: the default settings, DOTween.To / ToAlpha / ToAxis /
// ToArray / Punch / Shake / Sequence to make tweens, and the operations by target or id (Play,
// Pause, Restart, Rewind, Complete, Kill, ...) that DOTween runs over its live tweens. An id matches
// the tween's id, string id or int id; a target matches by reference. Nested tweens (inside a
// Sequence) are controlled through their Sequence only, as in DOTween. DOVirtual: virtual tweens,
// eased values and delayed calls.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTween
    {
        public static readonly string Version = "1.2.765 (stand-in)";

        public static bool useSafeMode = true;
        public static float timeScale = 1f;
        public static float unscaledTimeScale = 1f;
        public static bool useSmoothDeltaTime;
        public static float maxSmoothUnscaledTime = 0.15f;
        public static bool showUnityEditorReport;
        public static bool drawGizmos = true;
        public static bool debugMode;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;
        public static UpdateType defaultUpdateType = UpdateType.Normal;
        public static bool defaultTimeScaleIndependent;
        public static AutoPlay defaultAutoPlay = AutoPlay.All;
        public static bool defaultAutoKill = true;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static bool defaultRecyclable;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod;

        private static bool initialized;

        static DOTween() { TweenManager.Hook(); }

        internal static void ResetSettings()
        {
            useSafeMode = true;
            timeScale = 1f;
            unscaledTimeScale = 1f;
            defaultUpdateType = UpdateType.Normal;
            defaultTimeScaleIndependent = false;
            defaultAutoPlay = AutoPlay.All;
            defaultAutoKill = true;
            defaultLoopType = LoopType.Restart;
            defaultRecyclable = false;
            defaultEaseType = Ease.OutQuad;
            defaultEaseOvershootOrAmplitude = 1.70158f;
            defaultEasePeriod = 0f;
            initialized = false;
        }

        // ---- setup ----------------------------------------------------------------------------

        private sealed class Init_ : IDOTweenInit
        {
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }
        }

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            initialized = true;
            if (recycleAllByDefault.HasValue) defaultRecyclable = recycleAllByDefault.Value;
            if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
            if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
            return new Init_();
        }

        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

        /// <summary>Kills every tween without callbacks; the settings go back to their defaults only if destroy.</summary>
        public static void Clear(bool destroy = false)
        {
            foreach (Tween t in TweenManager.tweens.ToArray()) { t.active = false; t.isPlaying = false; }
            TweenManager.tweens.Clear();
            if (destroy) ResetSettings();
        }

        public static void ClearCachedTweens() { }

        public static int Validate()
        {
            int n = 0;
            foreach (Tween t in TweenManager.Live())
                if (t.TargetDestroyed()) { TweenManager.Kill(t); n++; }
            return n;
        }

        /// <summary>Runs the tweens set to UpdateType.Manual.</summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime) { TweenManager.ManualUpdate(deltaTime, unscaledDeltaTime); }

        // ---- making tweens ----------------------------------------------------------------------

        internal static TweenerCore<T1, T2, TPlugOptions> ApplyTo<T1, T2, TPlugOptions>(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Plugins.Core.ABSTweenPlugin<T1, T2, TPlugOptions> plugin)
            where TPlugOptions : struct, IPlugOptions
        {
            if (!initialized) initialized = true;
            return new TweenerCore<T1, T2, TPlugOptions>(getter, setter, endValue, duration, plugin);
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) { return ApplyTo(getter, setter, endValue, duration, FloatPlugin.I); }
        public static TweenerCore<double, double, NoOptions> To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration) { return ApplyTo(getter, setter, endValue, duration, DoublePlugin.I); }
        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) { return ApplyTo(getter, setter, endValue, duration, IntPlugin.I); }
        public static TweenerCore<uint, uint, UintOptions> To(DOGetter<uint> getter, DOSetter<uint> setter, uint endValue, float duration) { return ApplyTo(getter, setter, endValue, duration, UintPlugin.I); }
        public static TweenerCore<long, long, NoOptions> To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration) { return ApplyTo(getter, setter, endValue, duration, LongPlugin.I); }
        public static TweenerCore<string, string, StringOptions> To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration) { return ApplyTo(getter, setter, endValue, duration, StringPlugin.I); }
        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) { return ApplyTo(getter, setter, endValue, duration, Vector2Plugin.I); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) { return ApplyTo(getter, setter, endValue, duration, Vector3Plugin.I); }
        public static TweenerCore<Vector4, Vector4, VectorOptions> To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration) { return ApplyTo(getter, setter, endValue, duration, Vector4Plugin.I); }
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration) { return ApplyTo(getter, setter, endValue, duration, QuaternionPlugin.I); }
        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) { return ApplyTo(getter, setter, endValue, duration, ColorPlugin.I); }
        public static TweenerCore<Rect, Rect, RectOptions> To(DOGetter<Rect> getter, DOSetter<Rect> setter, Rect endValue, float duration) { return ApplyTo(getter, setter, endValue, duration, RectPlugin.I); }

        /// <summary>A virtual float tween: the setter gets startValue to endValue.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return To(() => v, x => { v = x; setter(x); }, endValue, duration);
        }

        internal static TweenerCore<Quaternion, Quaternion, NoOptions> ToQuaternion(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Quaternion endValue, float duration)
        {
            return ApplyTo(getter, setter, endValue, duration, PureQuaternionPlugin.I);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> ToAxis(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float endValue, float duration, AxisConstraint axisConstraint = AxisConstraint.X)
        {
            Vector3 end = axisConstraint == AxisConstraint.Y ? new Vector3(0f, endValue, 0f) : axisConstraint == AxisConstraint.Z ? new Vector3(0f, 0f, endValue) : new Vector3(endValue, 0f, 0f);
            TweenerCore<Vector3, Vector3, VectorOptions> t = ApplyTo(getter, setter, end, duration, Vector3Plugin.I);
            t.plugOptions.axisConstraint = axisConstraint == AxisConstraint.None ? AxisConstraint.X : axisConstraint;
            return t;
        }

        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            TweenerCore<Color, Color, ColorOptions> t = ApplyTo(getter, setter, new Color(0f, 0f, 0f, endValue), duration, ColorPlugin.I);
            t.plugOptions.alphaOnly = true;
            return t;
        }

        /// <summary>Through the given positions, each reached in its own duration.</summary>
        public static TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> ToArray(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] endValues, float[] durations)
        {
            int n = Math.Min(endValues.Length, durations.Length);
            var tos = new Vector3[n];
            var ds = new float[n];
            Array.Copy(endValues, tos, n);
            Array.Copy(durations, ds, n);
            float total = ds.Sum();
            TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t = ApplyTo(getter, setter, tos, total, Vector3ArrayPlugin.I);
            t.plugOptions.durations = ds;
            t.plugOptions.absolute = true;
            return t;
        }

        /// <summary>DOTween's punch: out to start+direction, back past the start (by elasticity) with a shrinking swing, ending at the start.</summary>
        public static TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> Punch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 direction, float duration, int vibrato = 10, float elasticity = 1f)
        {
            elasticity = Mathf.Clamp01(elasticity);
            float strength = direction.magnitude;
            int iterations = Math.Max(2, (int)(vibrato * duration));
            float decay = strength / iterations;
            float[] durations = Durations(duration, iterations, true);
            var tos = new Vector3[iterations];
            for (int i = 0; i < iterations; i++)
            {
                if (i < iterations - 1)
                {
                    if (i == 0) tos[i] = direction;
                    else if (i % 2 != 0) tos[i] = -ClampMagnitude(direction, strength * elasticity);
                    else tos[i] = ClampMagnitude(direction, strength);
                    strength -= decay;
                }
                else tos[i] = Vector3.zero;
            }
            return Waypoints(getter, setter, tos, durations);
        }

        public static TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool ignoreZAxis = true, bool fadeOut = true)
        {
            return DoShake(getter, setter, duration, new Vector3(strength, strength, strength), vibrato, randomness, ignoreZAxis, false, fadeOut);
        }

        public static TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return DoShake(getter, setter, duration, strength, vibrato, randomness, false, true, fadeOut);
        }

        private static TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> DoShake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato, float randomness, bool ignoreZAxis, bool vectorBased, bool fadeOut)
        {
            float magnitude = vectorBased ? strength.magnitude : strength.x;
            int iterations = Math.Max(2, (int)(vibrato * duration));
            float decay = magnitude / iterations;
            float[] durations = Durations(duration, iterations, fadeOut);
            float angle = UnityEngine.Random.Range(0f, 360f);
            var tos = new Vector3[iterations];
            for (int i = 0; i < iterations; i++)
            {
                if (i < iterations - 1)
                {
                    if (i > 0) angle = angle - 180f + UnityEngine.Random.Range(-randomness, randomness);
                    if (vectorBased)
                    {
                        Quaternion rnd = Quaternion.AngleAxis(UnityEngine.Random.Range(-randomness, randomness), Vector3.up);
                        Vector3 to = rnd * FromAngle(angle, magnitude);
                        to.x = ClampMagnitude(to, strength.x).x;
                        to.y = ClampMagnitude(to, strength.y).y;
                        to.z = ClampMagnitude(to, strength.z).z;
                        tos[i] = to.normalized * magnitude;
                        if (fadeOut) magnitude -= decay;
                        strength = ClampMagnitude(strength, magnitude);
                    }
                    else
                    {
                        if (ignoreZAxis) tos[i] = FromAngle(angle, magnitude);
                        else
                        {
                            Quaternion rnd = Quaternion.AngleAxis(UnityEngine.Random.Range(-randomness, randomness), Vector3.up);
                            tos[i] = rnd * FromAngle(angle, magnitude);
                        }
                        if (fadeOut) magnitude -= decay;
                    }
                }
                else tos[i] = Vector3.zero;
            }
            return Waypoints(getter, setter, tos, durations);
        }

        private static float[] Durations(float duration, int iterations, bool growing)
        {
            var durations = new float[iterations];
            float sum = 0f;
            for (int i = 0; i < iterations; i++)
            {
                float d = growing ? duration * ((i + 1) / (float)iterations) : duration / iterations;
                durations[i] = d;
                sum += d;
            }
            float k = sum > 0f ? duration / sum : 0f;
            for (int i = 0; i < iterations; i++) durations[i] *= k;
            return durations;
        }

        private static TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> Waypoints(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] tos, float[] durations)
        {
            TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t = ApplyTo(getter, setter, tos, durations.Sum(), Vector3ArrayPlugin.I);
            t.plugOptions.durations = durations;
            return t;
        }

        private static Vector3 FromAngle(float degrees, float magnitude)
        {
            float r = degrees * Mathf.Deg2Rad;
            return new Vector3(magnitude * Mathf.Cos(r), magnitude * Mathf.Sin(r), 0f);
        }

        private static Vector3 ClampMagnitude(Vector3 v, float max)
        {
            float m = v.magnitude;
            return m > max && m > 0f ? v * (max / m) : v;
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static Sequence Sequence(object target)
        {
            Sequence s = new Sequence();
            s.target = target;
            return s;
        }

        // ---- operations by target or id ---------------------------------------------------------

        internal static bool IsId(Tween t, object id)
        {
            if (id == null) return false;
            if (id is string s) return t.stringId == s || (t.id is string ts && ts == s);
            if (id is int i) return t.intId == i || Equals(t.id, id);
            return Equals(t.id, id);
        }

        internal static bool Matches(Tween t, object targetOrId)
        {
            return targetOrId != null && (ReferenceEquals(t.target, targetOrId) || IsId(t, targetOrId));
        }

        private static int ForEach(Func<Tween, bool> filter, Func<Tween, bool> op)
        {
            int n = 0;
            foreach (Tween t in TweenManager.Live())
                if (t.active && filter(t) && op(t)) n++;
            return n;
        }

        private static int ByTargetOrId(object targetOrId, Func<Tween, bool> op) { return targetOrId == null ? 0 : ForEach(t => Matches(t, targetOrId), op); }

        private static int ByTargetAndId(object target, object id, Func<Tween, bool> op)
        {
            if (target == null || id == null) return 0;
            return ForEach(t => ReferenceEquals(t.target, target) && IsId(t, id), op);
        }

        public static int Complete(object targetOrId, bool withCallbacks = false) { return ByTargetOrId(targetOrId, t => TweenExtensions.DoComplete(t, withCallbacks)); }
        public static int CompleteAll(bool withCallbacks = false) { return ForEach(t => true, t => TweenExtensions.DoComplete(t, withCallbacks)); }

        public static int Flip(object targetOrId) { return ByTargetOrId(targetOrId, t => { t.isBackwards = !t.isBackwards; return true; }); }
        public static int FlipAll() { return ForEach(t => true, t => { t.isBackwards = !t.isBackwards; return true; }); }

        public static int Goto(object targetOrId, float to, bool andPlay = false) { return ByTargetOrId(targetOrId, t => { TweenExtensions.Goto(t, to, andPlay); return true; }); }
        public static int GotoAll(float to, bool andPlay = false) { return ForEach(t => true, t => { TweenExtensions.Goto(t, to, andPlay); return true; }); }

        public static int Kill(object targetOrId, bool complete = false) { return ByTargetOrId(targetOrId, t => { TweenExtensions.Kill(t, complete); return true; }); }
        public static int Kill(object target, object id, bool complete = false) { return ByTargetAndId(target, id, t => { TweenExtensions.Kill(t, complete); return true; }); }
        public static int KillAll(bool complete = false) { return ForEach(t => true, t => { TweenExtensions.Kill(t, complete); return true; }); }
        public static int KillAll(bool complete, params object[] idsOrTargetsToExclude)
        {
            return ForEach(t => idsOrTargetsToExclude == null || !idsOrTargetsToExclude.Any(x => Matches(t, x)), t => { TweenExtensions.Kill(t, complete); return true; });
        }

        public static int Pause(object targetOrId) { return ByTargetOrId(targetOrId, TweenExtensions.DoPause); }
        public static int PauseAll() { return ForEach(t => true, TweenExtensions.DoPause); }

        public static int Play(object targetOrId) { return ByTargetOrId(targetOrId, TweenExtensions.DoPlay); }
        public static int Play(object target, object id) { return ByTargetAndId(target, id, TweenExtensions.DoPlay); }
        public static int PlayAll() { return ForEach(t => true, TweenExtensions.DoPlay); }

        public static int PlayBackwards(object targetOrId) { return ByTargetOrId(targetOrId, t => TweenExtensions.DoPlayDirection(t, true)); }
        public static int PlayBackwards(object target, object id) { return ByTargetAndId(target, id, t => TweenExtensions.DoPlayDirection(t, true)); }
        public static int PlayBackwardsAll() { return ForEach(t => true, t => TweenExtensions.DoPlayDirection(t, true)); }

        public static int PlayForward(object targetOrId) { return ByTargetOrId(targetOrId, t => TweenExtensions.DoPlayDirection(t, false)); }
        public static int PlayForward(object target, object id) { return ByTargetAndId(target, id, t => TweenExtensions.DoPlayDirection(t, false)); }
        public static int PlayForwardAll() { return ForEach(t => true, t => TweenExtensions.DoPlayDirection(t, false)); }

        public static int Restart(object targetOrId, bool includeDelay = true, float changeDelayTo = -1f) { return ByTargetOrId(targetOrId, t => TweenExtensions.DoRestart(t, includeDelay, changeDelayTo)); }
        public static int Restart(object target, object id, bool includeDelay = true, float changeDelayTo = -1f) { return ByTargetAndId(target, id, t => TweenExtensions.DoRestart(t, includeDelay, changeDelayTo)); }
        public static int RestartAll(bool includeDelay = true) { return ForEach(t => true, t => TweenExtensions.DoRestart(t, includeDelay, -1f)); }

        public static int Rewind(object targetOrId, bool includeDelay = true) { return ByTargetOrId(targetOrId, t => TweenExtensions.DoRewind(t, includeDelay)); }
        public static int RewindAll(bool includeDelay = true) { return ForEach(t => true, t => TweenExtensions.DoRewind(t, includeDelay)); }

        public static int SmoothRewind(object targetOrId) { return ByTargetOrId(targetOrId, t => TweenExtensions.DoPlayDirection(t, true)); }
        public static int SmoothRewindAll() { return ForEach(t => true, t => TweenExtensions.DoPlayDirection(t, true)); }

        public static int TogglePause(object targetOrId) { return ByTargetOrId(targetOrId, t => t.isPlaying ? TweenExtensions.DoPause(t) : TweenExtensions.DoPlay(t)); }
        public static int TogglePauseAll() { return ForEach(t => true, t => t.isPlaying ? TweenExtensions.DoPause(t) : TweenExtensions.DoPlay(t)); }

        // ---- queries ----------------------------------------------------------------------------

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            return TweenManager.Live().Any(t => Matches(t, targetOrId) && (!alsoCheckIfIsPlaying || t.isPlaying));
        }

        public static int TotalActiveTweens() { return TweenManager.Live().Count(); }
        public static int TotalActiveTweeners() { return TweenManager.Live().Count(t => t is Tweener); }
        public static int TotalActiveSequences() { return TweenManager.Live().Count(t => t is Sequence); }
        public static int TotalPlayingTweens() { return TweenManager.Live().Count(t => t.isPlaying); }
        public static int TotalTweensById(object id, bool playingOnly = false) { return TweenManager.Live().Count(t => IsId(t, id) && (!playingOnly || t.isPlaying)); }

        private static List<Tween> Fill(IEnumerable<Tween> found, List<Tween> fillableList)
        {
            List<Tween> list = fillableList ?? new List<Tween>();
            if (fillableList != null) list.Clear();
            list.AddRange(found);
            return list.Count == 0 && fillableList == null ? null : list;
        }

        public static List<Tween> PlayingTweens(List<Tween> fillableList = null) { return Fill(TweenManager.Live().Where(t => t.isPlaying), fillableList); }
        public static List<Tween> PausedTweens(List<Tween> fillableList = null) { return Fill(TweenManager.Live().Where(t => !t.isPlaying), fillableList); }
        public static List<Tween> TweensById(object id, bool playingOnly = false, List<Tween> fillableList = null) { return Fill(TweenManager.Live().Where(t => IsId(t, id) && (!playingOnly || t.isPlaying)), fillableList); }
        public static List<Tween> TweensByTarget(object target, bool playingOnly = false, List<Tween> fillableList = null) { return Fill(TweenManager.Live().Where(t => ReferenceEquals(t.target, target) && (!playingOnly || t.isPlaying)), fillableList); }
    }

    /// <summary>Tweens of no object: a value passed to a callback, eased values, delayed calls.</summary>
    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float v = from;
            return DOTween.To(() => v, x => v = x, to, duration).OnUpdate(() => Tween.Fire(onVirtualUpdate, v));
        }

        public static Tweener Int(int from, int to, float duration, TweenCallback<int> onVirtualUpdate)
        {
            int v = from;
            return DOTween.To(() => v, x => v = x, to, duration).OnUpdate(() => Tween.Fire(onVirtualUpdate, v));
        }

        public static Tweener Vector2(Vector2 from, Vector2 to, float duration, TweenCallback<Vector2> onVirtualUpdate)
        {
            Vector2 v = from;
            return DOTween.To(() => v, x => v = x, to, duration).OnUpdate(() => Tween.Fire(onVirtualUpdate, v));
        }

        public static Tweener Vector3(Vector3 from, Vector3 to, float duration, TweenCallback<Vector3> onVirtualUpdate)
        {
            Vector3 v = from;
            return DOTween.To(() => v, x => v = x, to, duration).OnUpdate(() => Tween.Fire(onVirtualUpdate, v));
        }

        public static Tweener Color(Color from, Color to, float duration, TweenCallback<Color> onVirtualUpdate)
        {
            Color v = from;
            return DOTween.To(() => v, x => v = x, to, duration).OnUpdate(() => Tween.Fire(onVirtualUpdate, v));
        }

        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, null, lifetimePercentage, 1f, DOTween.defaultEaseOvershootOrAmplitude, DOTween.defaultEasePeriod);
        }

        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType, float overshoot)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, null, lifetimePercentage, 1f, overshoot, DOTween.defaultEasePeriod);
        }

        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType, float amplitude, float period)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, null, lifetimePercentage, 1f, amplitude, period);
        }

        public static Vector3 EasedValue(Vector3 from, Vector3 to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, null, lifetimePercentage, 1f, DOTween.defaultEaseOvershootOrAmplitude, DOTween.defaultEasePeriod);
        }

        /// <summary>Calls back after delay seconds (unscaled time unless ignoreTimeScale is false, as in DOTween).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Sequence().AppendInterval(delay).OnStepComplete(callback).SetUpdate(UpdateType.Normal, ignoreTimeScale).SetAutoKill(true);
        }
    }
}
