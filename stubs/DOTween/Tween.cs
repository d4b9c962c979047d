// Stands in for DOTween (Demigiant): the Ease curves, a Tween run on the frame loop, and the static
// DOTween entry points the game calls (To for a float, Restart and Play by id). For real: a tween
// waits out its delay, takes its start value when it first plays, then sets eased values every frame
// (EngineLoop.Updating, scaled Time.deltaTime) for its duration, repeats for its loops (-1: forever),
// sets its end value and runs OnComplete; then it is killed unless autoKill is off, which keeps it
// to be restarted. Restart puts the start value back and plays again from the delay. A tween whose
// target Object is destroyed is dropped, and EngineLoop.Resetting drops them all. An exception
// thrown while a tween sets a value or runs OnComplete is logged, kept in EngineLoop.Exceptions, and
// kills that tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    // Imported by AnimationTemplateController; nothing in it is used.
}

namespace DG.Tweening
{
    /// <summary>The eases the game and its scenes use; DOTween's default is OutQuad.</summary>
    public enum Ease
    {
        InQuad,
        OutQuad
    }

    public class Tween
    {
        internal object target;
        internal string id;
        internal float delay, duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal bool autoKill = true;
        internal bool killed;

        private readonly Action begin;
        private readonly Action<float> apply;
        private Action onComplete;
        private float elapsed;
        private bool started, playing = true, complete;

        /// <summary>begin takes the start value; apply sets the value for an eased 0..1 (it may overshoot).</summary>
        internal Tween(Action begin, Action<float> apply)
        {
            this.begin = begin;
            this.apply = apply;
            DOTween.Add(this);
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public void Kill()
        {
            killed = true;
        }

        internal void Play()
        {
            if (!complete)
            {
                playing = true;
            }
        }

        internal void Pause()
        {
            playing = false;
        }

        internal void Restart()
        {
            if (started)
            {
                apply(0f);
            }
            elapsed = 0f;
            complete = false;
            playing = true;
        }

        internal void Update(float deltaTime)
        {
            if (!playing || complete)
            {
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            float time = elapsed - delay;
            int count = loops == 0 ? 1 : loops;
            if (duration <= 0f || (count > 0 && time >= count * duration))
            {
                apply(1f);
                complete = true;
                playing = false;
                killed = autoKill;
                onComplete?.Invoke();
                return;
            }
            apply(Evaluate(ease, time % duration / duration));
        }

        /// <summary>The eased value of t (0..1).</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            return ease == Ease.InQuad ? t * t : 1f - (1f - t) * (1f - t);
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.Updating += Update;
            EngineLoop.Resetting += tweens.Clear;
        }

        /// <summary>A tween (ease OutQuad) from the getter's value when it starts to endValue, through the setter.</summary>
        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return new Tween(() => start = getter(), e => setter(start + (endValue - start) * e)) { duration = duration };
        }

        /// <summary>Restarts every tween with this id, on any object.</summary>
        public static int Restart(string id)
        {
            return id == null ? 0 : Each(null, id, t => t.Restart());
        }

        /// <summary>Plays every tween with this id that is paused or not yet started.</summary>
        public static int Play(string id)
        {
            return id == null ? 0 : Each(null, id, t => t.Play());
        }

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        /// <summary>Runs action on the live tweens of that target (any if null) with that id (any if null).</summary>
        internal static int Each(object target, string id, Action<Tween> action)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && (target == null || ReferenceEquals(t.target, target)) && (id == null || t.id == id))
                {
                    action(t);
                    count++;
                }
            }
            return count;
        }

        private static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.killed = true;
                    continue;
                }
                try
                {
                    t.Update(Time.deltaTime);
                }
                catch (Exception e)
                {
                    t.killed = true;
                    EngineLoop.Exceptions.Add(e);
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}
