// Stand-in for More Effective Coroutines' Timing (namespace MEC). It runs IEnumerator<float>
// coroutines on EngineLoop's Update hook: the first step runs at once, and each yielded float is the
// number of seconds to wait before the next step (0 or less: next frame), counted in scaled
// Time.deltaTime for the Update segment and unscaled time for RealtimeUpdate. CallDelayed,
// CallPeriodically and CallContinuously are coroutines too, so KillCoroutines ends them like any
// other. CancelWith ends a coroutine once its GameObject is destroyed or inactive. A coroutine that
// throws is logged, kept in EngineLoop.Exceptions and ended. EngineLoop.Resetting clears them all.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    public enum Segment
    {
        Update,
        RealtimeUpdate
    }

    /// <summary>Names one coroutine Timing runs; the default handle names none.</summary>
    public struct CoroutineHandle
    {
        internal readonly int id;

        internal CoroutineHandle(int id)
        {
            this.id = id;
        }
    }

    public static class Timing
    {
        public const float WaitForOneFrame = 0f;

        private const float Epsilon = 1e-4f;

        private sealed class Routine
        {
            public int id;
            public IEnumerator<float> body;
            public Segment segment;
            public float wait;
            public int steppedFrame;
            public bool done;
        }

        /// <summary>A coroutine bound to a GameObject by CancelWith.</summary>
        private sealed class Linked : IEnumerator<float>
        {
            public IEnumerator<float> inner;
            public GameObject link;

            public float Current { get { return inner.Current; } }
            object IEnumerator.Current { get { return inner.Current; } }

            public bool MoveNext() { return link != null && link.activeInHierarchy && inner.MoveNext(); }
            public void Reset() { inner.Reset(); }
            public void Dispose() { inner.Dispose(); }
        }

        private static readonly List<Routine> routines = new List<Routine>();
        private static int lastId;

        static Timing()
        {
            EngineLoop.Updating += Tick;
            EngineLoop.Resetting += () => Kill(r => true);
        }

        public static float WaitForSeconds(float seconds)
        {
            return seconds;
        }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            return RunCoroutine(coroutine, Segment.Update);
        }

        /// <summary>The tag only names the coroutine: nothing in the game kills by tag, so it is not kept.</summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, string tag)
        {
            return RunCoroutine(coroutine, Segment.Update);
        }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, Segment segment)
        {
            if (coroutine == null) return default(CoroutineHandle);
            var r = new Routine { id = ++lastId, body = coroutine, segment = segment };
            routines.Add(r);
            Step(r);
            return new CoroutineHandle(r.id);
        }

        internal static IEnumerator<float> Link(IEnumerator<float> coroutine, GameObject gameObject)
        {
            return new Linked { inner = coroutine, link = gameObject };
        }

        public static void KillCoroutines()
        {
            Kill(r => true);
        }

        public static void KillCoroutines(CoroutineHandle handle)
        {
            Kill(r => r.id == handle.id);
        }

        /// <summary>Ends the coroutines bound to that object by CancelWith (or CallDelayed's gameObject).</summary>
        public static void KillCoroutines(GameObject gameObject)
        {
            Kill(r =>
            {
                for (var l = r.body as Linked; l != null; l = l.inner as Linked)
                    if (ReferenceEquals(l.link, gameObject)) return true;
                return false;
            });
        }

        public static CoroutineHandle CallDelayed(float delay, Action action)
        {
            return RunCoroutine(Delayed(delay, action));
        }

        public static CoroutineHandle CallDelayed(float delay, Action action, GameObject gameObject)
        {
            return RunCoroutine(Delayed(delay, action).CancelWith(gameObject));
        }

        /// <summary>Calls the action every period seconds (the first after one period) while within timeframe seconds.</summary>
        public static CoroutineHandle CallPeriodically(float timeframe, float period, Action action)
        {
            return RunCoroutine(Periodically(timeframe, period, action));
        }

        public static CoroutineHandle CallPeriodically<T>(T reference, float timeframe, float period, Action<T> action, Segment segment = Segment.Update)
        {
            return RunCoroutine(Periodically(timeframe, period, () => action(reference)), segment);
        }

        /// <summary>Calls the action once a frame, from the next frame on, for timeframe seconds.</summary>
        public static CoroutineHandle CallContinuously<T>(T reference, float timeframe, Action<T> action)
        {
            return RunCoroutine(Continuously(timeframe, () => action(reference)));
        }

        private static IEnumerator<float> Delayed(float delay, Action action)
        {
            yield return delay;
            action();
        }

        private static IEnumerator<float> Periodically(float timeframe, float period, Action action)
        {
            for (int i = 1; period > 0f && i * period <= timeframe + Epsilon; i++)
            {
                yield return period;
                action();
            }
        }

        private static IEnumerator<float> Continuously(float timeframe, Action action)
        {
            for (float elapsed = 0f; elapsed < timeframe - Epsilon; )
            {
                yield return 0f;
                elapsed += Time.deltaTime;
                action();
            }
        }

        private static void Kill(Predicate<Routine> match)
        {
            foreach (Routine r in routines)
                if (match(r)) r.done = true;
            routines.RemoveAll(r => r.done);
        }

        private static void Step(Routine r)
        {
            r.steppedFrame = Time.frameCount;
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                more = false;
                Debug.LogException(e);
                EngineLoop.Exceptions.Add(e);
            }
            if (r.done) return;
            if (more)
            {
                r.wait = r.body.Current;
                return;
            }
            r.done = true;
            routines.Remove(r);
        }

        private static void Tick()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.done || r.steppedFrame == Time.frameCount) continue;
                r.wait -= r.segment == Segment.RealtimeUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                if (r.wait <= Epsilon) Step(r);
            }
        }
    }
}

/// <summary>CancelWith is chained in files that don't import MEC, so it lives outside the namespace.</summary>
public static class MECExtensionMethods
{
    public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
    {
        return MEC.Timing.Link(coroutine, gameObject);
    }
}
