// Stand-in for DOTween's tweens: Tween, Tweener, TweenerCore<T1,T2,TPlugOptions> and Sequence, and
// the manager that runs them on the frame loop (EngineLoop.Updating, or LateUpdating / FixedUpdating
// for SetUpdate(UpdateType.Late / Fixed)). A tween waits out its delay, takes its start value from
// its getter the first time it plays, then sets getter-to-end values through its ease every frame
// for its duration (scaled Time.deltaTime, or unscaled with SetUpdate(true)), loops (Restart, Yoyo,
// Incremental), and fires OnStart, OnPlay, OnUpdate, OnStepComplete, OnComplete, OnKill as DOTween
// does. A completed tween is killed unless SetAutoKill(false). A Sequence runs its appended, joined
// and inserted tweens and callbacks in time order. As in DOTween's safe mode, a tween whose target
// (a Unity Object) is destroyed is killed, and an error while setting a value kills that tween with
// a warning; an exception thrown by a callback is logged and kept in EngineLoop.Exceptions, as a
// throwing Unity message is.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        /// <summary>Times this close count as reached (frame steps add up float errors).</summary>
        internal const float Epsilon = 0.0001f;

        public float timeScale = 1f;
        public bool isBackwards;
        public object id;
        public string stringId;
        public int intId = -999;
        public object target;
        public TweenCallback onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;
        public TweenCallback<int> onWaypointChange;
        public float easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
        public float easePeriod = DOTween.defaultEasePeriod;

        internal TweenCallback onStart;
        internal TweenType tweenType;
        internal bool active = true;
        internal bool isSequenced;
        internal Sequence sequenceParent;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = DOTween.defaultLoopType;
        internal float delay;
        internal bool isRelative;
        internal Ease easeType = DOTween.defaultEaseType;
        internal EaseFunction customEase;
        internal UpdateType updateType = DOTween.defaultUpdateType;
        internal bool isIndependentUpdate = DOTween.defaultTimeScaleIndependent;
        internal bool isSpeedBased;
        internal bool isFrom;
        internal bool isPlaying;
        internal bool isComplete;
        internal bool startupDone;
        internal bool playedOnce;
        internal bool delayComplete = true;
        internal float elapsedDelay;
        internal float fullPos;       // time played, loops included, delay excluded
        internal float position;      // time within the current loop
        internal int completedLoops;
        internal bool playCallbackPending;
        internal GameObject linkTarget;
        internal LinkBehaviour linkBehaviour;
        internal bool linkWasActive = true;

        internal Tween() { }

        /// <summary>Time played, loops included (delay excluded); setting it goes there.</summary>
        public float fullPosition
        {
            get { return fullPos; }
            set { TweenExtensions.Goto(this, value, isPlaying); }
        }

        public bool hasLoops { get { return loops == -1 || loops > 1; } }

        internal float FullDuration() { return loops == -1 ? float.PositiveInfinity : duration * loops; }

        // ---- startup and applying a position --------------------------------------------------

        /// <summary>Takes the start values (Tweener) the first time the tween is reached.</summary>
        internal virtual void Startup()
        {
            startupDone = true;
            if (duration <= 0f && loops == -1) loops = 1;
        }

        /// <summary>
        /// Sets the tween's values for a time within one loop (mirrored: a Yoyo loop going back). A
        /// Sequence passes ownCallbacks to its nested tweens and fires its inserted callbacks only
        /// with sequenceCallbacks (DOTween skips those on Goto and on Complete without callbacks).
        /// </summary>
        internal abstract void ApplyAt(float loopTime, bool mirrored, int loopIndex, bool ownCallbacks, bool sequenceCallbacks);

        /// <summary>Goes to a time (loops included): applies the values and fires the callbacks DOTween fires.</summary>
        internal void DoGoto(float to, bool ownCallbacks, bool sequenceCallbacks)
        {
            if (!active) return;
            if (!startupDone) Startup();
            if (to < 0f || float.IsNaN(to)) to = 0f;
            float full = FullDuration();
            bool atEnd = false;
            if (loops != -1 && to >= full - Epsilon) { to = full; atEnd = true; }

            int newLoops;
            float pos;
            if (atEnd) { newLoops = loops; pos = duration; }
            else if (duration <= 0f) { newLoops = 0; pos = 0f; }
            else
            {
                newLoops = (int)(to / duration);
                pos = to - newLoops * duration;
                if (pos >= duration - Epsilon) { newLoops++; pos -= duration; }
                if (pos < 0f) pos = 0f;
            }

            int prevLoops = completedLoops;
            bool wasComplete = isComplete;
            fullPos = to;
            completedLoops = newLoops;
            position = pos;
            isComplete = atEnd;
            if (atEnd) isPlaying = false;

            int loopIndex = atEnd ? Math.Max(0, loops - 1) : newLoops;
            bool mirrored = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            ApplyAt(atEnd ? duration : pos, mirrored, loopIndex, ownCallbacks, sequenceCallbacks);

            if (!ownCallbacks || !active) return;
            Fire(onUpdate);
            for (int i = prevLoops; i < newLoops && active; i++) Fire(onStepComplete);
            if (atEnd && !wasComplete && active) Fire(onComplete);
            if (isComplete && autoKill && !isSequenced && active) TweenManager.Kill(this);
        }

        /// <summary>Goto from a Sequence: the nested tween starts (OnStart, OnPlay) the first time it is reached.</summary>
        internal void GotoNested(float to, bool callbacks, bool sequenceCallbacks)
        {
            if (!startupDone) Startup();
            if (callbacks && !playedOnce)
            {
                playedOnce = true;
                Fire(onStart);
                Fire(onPlay);
            }
            DoGoto(to, callbacks, sequenceCallbacks);
        }

        /// <summary>Back to the start values without callbacks (only if the tween has started).</summary>
        internal virtual void RewindSilently()
        {
            if (startupDone && active) ApplyAt(0f, false, 0, false, false);
            fullPos = 0f;
            position = 0f;
            completedLoops = 0;
            isComplete = false;
        }

        /// <summary>One frame of a top-level tween: delay, first play, then forward (or backward) by dt.</summary>
        internal void Update(float dt)
        {
            if (!isPlaying || !active) return;
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - Epsilon) return;
                dt = Math.Max(0f, elapsedDelay - delay);
                elapsedDelay = delay;
                delayComplete = true;
            }
            if (!startupDone) Startup();
            if (!playedOnce)
            {
                playedOnce = true;
                Fire(onStart);
                if (!active) return;
            }
            if (playCallbackPending)
            {
                playCallbackPending = false;
                Fire(onPlay);
                if (!active || !isPlaying) return;
            }
            if (isBackwards)
            {
                float to = fullPos - dt;
                DoGoto(to, true, true);
                if (to <= 0f && active && isPlaying)
                {
                    isPlaying = false;
                    Fire(onRewind);
                }
            }
            else DoGoto(fullPos + dt, true, true);
        }

        // ---- helpers ----------------------------------------------------------------------------

        internal bool TargetDestroyed()
        {
            return target is UnityEngine.Object o && !o;
        }

        internal void CheckTarget()
        {
            if (TargetDestroyed()) throw new TargetDestroyedException();
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { TweenManager.Report(e); }
        }

        internal static void Fire<T>(TweenCallback<T> callback, T value)
        {
            if (callback == null) return;
            try { callback(value); }
            catch (Exception e) { TweenManager.Report(e); }
        }

        /// <summary>Runs an operation on a top-level tween as DOTween's safe mode does: an error kills it.</summary>
        internal void Safely(Action action)
        {
            try { action(); }
            catch (TargetDestroyedException) { TweenManager.Kill(this); }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween's target or value failed and the tween was killed (" + e.GetType().Name + ": " + e.Message + ")");
                TweenManager.Kill(this);
            }
        }

        public override string ToString()
        {
            return GetType().Name + (id != null ? " id=" + id : "") + (target != null ? " target=" + target : "");
        }
    }

    internal sealed class TargetDestroyedException : Exception
    {
        public TargetDestroyedException() : base("The tween's target was destroyed.") { }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { tweenType = TweenType.Tweener; }

        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1f);
        public abstract Tweener ChangeEndValue(object newEndValue, float newDuration = -1f, bool snapStartValue = false);
        public abstract Tweener ChangeEndValue(object newEndValue, bool snapStartValue);
        public abstract Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1f);

        /// <summary>Makes the tween go from its end value (or current + end, relative) to the current value.</summary>
        internal abstract void SetFrom(bool relative, bool setImmediately);

        /// <summary>Punch and Shake tweens can't be turned into From tweens (DOTween ignores it too).</summary>
        internal virtual bool CanFrom { get { return true; } }
    }

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        public T2 startValue, endValue, changeValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal ABSTweenPlugin<T1, T2, TPlugOptions> tweenPlugin;
        internal bool startValueSet;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, ABSTweenPlugin<T1, T2, TPlugOptions> plugin)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            tweenPlugin = plugin;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            base.Startup();
            if (!startValueSet)
            {
                startValue = tweenPlugin.ConvertToStartValue(this, getter());
                if (isRelative) tweenPlugin.SetRelativeEndValue(this);
                startValueSet = true;
            }
            tweenPlugin.SetChangeValue(this);
            if (isSpeedBased)
            {
                isSpeedBased = false;
                duration = duration > 0f ? tweenPlugin.GetSpeedBasedDuration(plugOptions, duration, changeValue) : 0f;
                if (duration <= 0f && loops == -1) loops = 1;
            }
        }

        internal override void ApplyAt(float loopTime, bool mirrored, int loopIndex, bool ownCallbacks, bool sequenceCallbacks)
        {
            CheckTarget();
            float time = mirrored ? duration - loopTime : loopTime;
            float value;
            if (tweenPlugin.EasesItself) value = duration > 0f ? time / duration : 1f;
            else value = EaseManager.Evaluate(easeType, customEase, time, duration, easeOvershootOrAmplitude, easePeriod);
            if (loopType == LoopType.Incremental) value += loopIndex;
            setter(tweenPlugin.Evaluate(this, value));
        }

        internal override bool CanFrom { get { return !tweenPlugin.EasesItself; } }

        internal override void SetFrom(bool relative, bool setImmediately)
        {
            T2 current = tweenPlugin.ConvertToStartValue(this, getter());
            startValue = relative ? tweenPlugin.Add(current, endValue) : endValue;
            endValue = current;
            SetFromValues(setImmediately, relative);
        }

        internal void SetFrom(T2 fromValue, bool setImmediately, bool relative)
        {
            T2 current = tweenPlugin.ConvertToStartValue(this, getter());
            startValue = relative ? tweenPlugin.Add(current, fromValue) : fromValue;
            endValue = current;
            SetFromValues(setImmediately, relative);
        }

        private void SetFromValues(bool setImmediately, bool relative)
        {
            isFrom = true;
            isRelative = relative;
            startValueSet = true;
            tweenPlugin.SetChangeValue(this);
            if (setImmediately) setter(tweenPlugin.Evaluate(this, 0f));
        }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1f)
        {
            if (isSequenced || !active) return this;
            startValue = (T2)newStartValue;
            startValueSet = true;
            if (newDuration > 0f) duration = newDuration;
            if (startupDone) tweenPlugin.SetChangeValue(this);
            return this;
        }

        public override Tweener ChangeEndValue(object newEndValue, bool snapStartValue) { return ChangeEndValue(newEndValue, -1f, snapStartValue); }

        public override Tweener ChangeEndValue(object newEndValue, float newDuration = -1f, bool snapStartValue = false)
        {
            if (isSequenced || !active) return this;
            endValue = (T2)newEndValue;
            if (newDuration > 0f) duration = newDuration;
            if (snapStartValue)
            {
                startValue = tweenPlugin.ConvertToStartValue(this, getter());
                startValueSet = true;
            }
            if (startupDone) tweenPlugin.SetChangeValue(this);
            return this;
        }

        public override Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1f)
        {
            if (isSequenced || !active) return this;
            startValue = (T2)newStartValue;
            endValue = (T2)newEndValue;
            startValueSet = true;
            if (newDuration > 0f) duration = newDuration;
            if (startupDone) tweenPlugin.SetChangeValue(this);
            return this;
        }
    }

    /// <summary>Tweens and callbacks placed on one timeline and played as one tween.</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        private readonly List<Item> items = new List<Item>();
        internal float lastTweenInsertTime;
        private float lastSeqTime = -1f;
        private int lastLoopIndex;

        internal Sequence()
        {
            tweenType = TweenType.Sequence;
            easeType = Ease.Linear;
            isPlaying = DOTween.defaultAutoPlay == AutoPlay.All || DOTween.defaultAutoPlay == AutoPlay.AutoPlaySequences;
            playCallbackPending = isPlaying;
            TweenManager.Add(this, false);
        }

        internal IEnumerable<Tween> Children { get { return items.Where(i => i.tween != null).Select(i => i.tween); } }

        internal void DoInsert(float at, Tween t)
        {
            if (t == null || !t.active || t.isSequenced || t == this) return;
            TweenManager.RemoveForSequence(t);
            lastTweenInsertTime = at;
            at += t.delay;
            t.isSequenced = true;
            t.sequenceParent = this;
            if (t.loops == -1) t.loops = 1;
            t.autoKill = false;
            t.delay = 0f;
            t.elapsedDelay = 0f;
            t.delayComplete = true;
            t.isPlaying = false;
            t.playCallbackPending = false;
            t.isSpeedBased = false; // as in DOTween, speed-based tweens are not supported inside a Sequence
            float end = at + t.duration * t.loops;
            if (end > duration) duration = end;
            Add(new Item { at = at, tween = t });
        }

        internal void DoInsertCallback(float at, TweenCallback callback)
        {
            if (callback == null) return;
            if (at > duration) duration = at;
            Add(new Item { at = at, callback = callback });
        }

        internal void DoPrepend(float shift, Tween t)
        {
            foreach (Item i in items) i.at += shift;
            duration += shift;
            lastTweenInsertTime = 0f;
            if (t != null) DoInsert(0f, t);
        }

        internal void DoPrependCallback(TweenCallback callback)
        {
            if (callback == null) return;
            items.Insert(0, new Item { at = 0f, callback = callback });
        }

        private void Add(Item item)
        {
            // Stable order by start time, as DOTween sorts its sequenced objects.
            int index = items.Count;
            while (index > 0 && items[index - 1].at > item.at) index--;
            items.Insert(index, item);
        }

        internal override void ApplyAt(float loopTime, bool mirrored, int loopIndex, bool ownCallbacks, bool sequenceCallbacks)
        {
            if (loopIndex != lastLoopIndex)
            {
                if (loopIndex > lastLoopIndex)
                {
                    // Finish the loop that was playing, then start the new one from its beginning.
                    bool wasMirrored = loopType == LoopType.Yoyo && lastLoopIndex % 2 == 1;
                    float end = wasMirrored ? 0f : duration;
                    if (lastSeqTime != end) ApplyChildren(lastSeqTime, end, ownCallbacks, sequenceCallbacks);
                    lastSeqTime = end;
                    if (loopType != LoopType.Yoyo)
                    {
                        RewindChildren();
                        lastSeqTime = -1f;
                    }
                    else if ((loopIndex - lastLoopIndex) % 2 == 0) lastSeqTime = wasMirrored ? duration : 0f;
                }
                lastLoopIndex = loopIndex;
            }
            float seqTime = mirrored ? duration - loopTime : loopTime;
            if (easeType != Ease.Linear && duration > 0f)
                seqTime = EaseManager.Evaluate(easeType, customEase, seqTime, duration, easeOvershootOrAmplitude, easePeriod) * duration;
            ApplyChildren(lastSeqTime, seqTime, ownCallbacks, sequenceCallbacks);
            lastSeqTime = seqTime;
        }

        private void ApplyChildren(float from, float to, bool callbacks, bool sequenceCallbacks)
        {
            if (to >= from)
            {
                foreach (Item item in items.ToArray())
                {
                    if (!active) return;
                    if (item.callback != null)
                    {
                        if (sequenceCallbacks && from + Epsilon < item.at && item.at <= to + Epsilon) Fire(item.callback);
                        continue;
                    }
                    Tween t = item.tween;
                    float childEnd = item.at + t.duration * t.loops;
                    if (to + Epsilon < item.at && !t.startupDone) continue;
                    if (to + Epsilon < item.at && from + Epsilon < item.at) continue;
                    if (from >= childEnd && t.isComplete) continue;
                    t.GotoNested(Mathf.Clamp(to - item.at, 0f, t.duration * t.loops), callbacks, sequenceCallbacks);
                }
            }
            else
            {
                for (int k = items.Count - 1; k >= 0; k--)
                {
                    if (!active) return;
                    if (k >= items.Count) continue;
                    Item item = items[k];
                    if (item.callback != null)
                    {
                        if (sequenceCallbacks && to - Epsilon < item.at && item.at <= from - Epsilon) Fire(item.callback);
                        continue;
                    }
                    Tween t = item.tween;
                    if (!t.startupDone || from + Epsilon < item.at) continue;
                    t.GotoNested(Mathf.Clamp(to - item.at, 0f, t.duration * t.loops), callbacks, sequenceCallbacks);
                }
            }
        }

        private void RewindChildren()
        {
            for (int k = items.Count - 1; k >= 0; k--)
                if (items[k].tween != null) items[k].tween.RewindSilently();
        }

        internal override void RewindSilently()
        {
            if (active) RewindChildren();
            lastSeqTime = -1f;
            lastLoopIndex = 0;
            fullPos = 0f;
            position = 0f;
            completedLoops = 0;
            isComplete = false;
        }

        internal void KillChildren()
        {
            foreach (Tween t in Children.ToArray())
            {
                if (!t.active) continue;
                t.active = false;
                t.isPlaying = false;
                if (t is Sequence s) s.KillChildren();
                Fire(t.onKill);
            }
        }
    }

    /// <summary>Keeps the live tweens and runs them on the frame loop.</summary>
    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            EngineLoop.Updating += () => Update(UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime);
            EngineLoop.LateUpdating += () => Update(UpdateType.Late, Time.deltaTime, Time.unscaledDeltaTime);
            EngineLoop.FixedUpdating += () => Update(UpdateType.Fixed, Time.fixedDeltaTime, Time.fixedDeltaTime);
            EngineLoop.Resetting += Reset;
        }

        /// <summary>Runs the static constructor: the frame-loop hooks are in place before any tween or setting.</summary>
        internal static void Hook() { }

        internal static void Add(Tween t, bool tweener = true)
        {
            if (tweener)
            {
                t.isPlaying = DOTween.defaultAutoPlay == AutoPlay.All || DOTween.defaultAutoPlay == AutoPlay.AutoPlayTweeners;
                t.playCallbackPending = t.isPlaying;
            }
            tweens.Add(t);
        }

        internal static void RemoveForSequence(Tween t) { tweens.Remove(t); }

        internal static void Update(UpdateType type, float deltaTime, float unscaledDeltaTime)
        {
            if (tweens.Count == 0) return;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.isSequenced || t.updateType != type) continue;
                if (t.TargetDestroyed())
                {
                    Kill(t);
                    continue;
                }
                if (!ReferenceEquals(t.linkTarget, null) && !Link(t)) continue;
                if (!t.isPlaying) continue;
                float dt = (t.isIndependentUpdate ? unscaledDeltaTime * DOTween.unscaledTimeScale : deltaTime) * DOTween.timeScale * t.timeScale;
                t.Safely(() => t.Update(dt));
            }
        }

        internal static void ManualUpdate(float deltaTime, float unscaledDeltaTime) { Update(UpdateType.Manual, deltaTime, unscaledDeltaTime); }

        /// <summary>SetLink: acts on the linked GameObject being destroyed, disabled or enabled. False once killed.</summary>
        private static bool Link(Tween t)
        {
            GameObject go = t.linkTarget;
            if (!go)
            {
                Kill(t);
                return false;
            }
            bool activeNow = go.activeInHierarchy;
            bool was = t.linkWasActive;
            t.linkWasActive = activeNow;
            if (activeNow == was) return true;
            switch (t.linkBehaviour)
            {
                case LinkBehaviour.KillOnDisable:
                    if (!activeNow) { Kill(t); return false; }
                    break;
                case LinkBehaviour.PauseOnDisable:
                    if (!activeNow) t.isPlaying = false;
                    break;
                case LinkBehaviour.PauseOnDisablePlayOnEnable:
                    t.isPlaying = activeNow && !t.isComplete;
                    break;
                case LinkBehaviour.PauseOnDisableRestartOnEnable:
                    if (activeNow) TweenExtensions.Restart(t); else t.isPlaying = false;
                    break;
                case LinkBehaviour.PlayOnEnable:
                    if (activeNow && !t.isComplete) t.isPlaying = true;
                    break;
                case LinkBehaviour.RestartOnEnable:
                    if (activeNow) TweenExtensions.Restart(t);
                    break;
                case LinkBehaviour.CompleteOnDisable:
                    if (!activeNow) TweenExtensions.Complete(t);
                    break;
                case LinkBehaviour.CompleteAndKillOnDisable:
                    if (!activeNow) { TweenExtensions.Kill(t, true); return false; }
                    break;
                case LinkBehaviour.RewindOnDisable:
                    if (!activeNow) TweenExtensions.Rewind(t);
                    break;
                case LinkBehaviour.RewindAndKillOnDisable:
                    if (!activeNow) { TweenExtensions.Rewind(t); Kill(t); return false; }
                    break;
            }
            return t.active;
        }

        /// <summary>Removes a tween (and a Sequence's nested tweens) and fires OnKill.</summary>
        internal static void Kill(Tween t)
        {
            if (!t.active) return;
            t.active = false;
            t.isPlaying = false;
            tweens.Remove(t);
            if (t is Sequence s) s.KillChildren();
            Tween.Fire(t.onKill);
        }

        internal static IEnumerable<Tween> Live() { return tweens.Where(t => t.active && !t.isSequenced).ToArray(); }

        internal static void Report(Exception e)
        {
            EngineLoop.Exceptions.Add(e);
            Debug.LogException(e);
        }

        /// <summary>Forgets every tween without callbacks (EngineLoop.Reset, DOTween.Clear).</summary>
        internal static void Reset()
        {
            foreach (Tween t in tweens) { t.active = false; t.isPlaying = false; }
            tweens.Clear();
            DOTween.ResetSettings();
        }
    }
}
