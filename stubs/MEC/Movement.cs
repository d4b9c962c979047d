// Stand-in for Movement over Time (namespaces MovementEffects and MovementEffects.Extensions), the
// effects add-on of More Effective Coroutines. An Effect moves one value of an object from a start to
// the end RetrieveEnd gives over Duration seconds (scaled time); Movement.Run plays it once a frame
// as a coroutine of CoroutineHelper.Instance (so CoroutineHelper.Instance.StopAllCoroutines stops
// it), starting again from the start each time it ends while Loop is set, until its object is
// destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public class Effect<T, V>
    {
        public float Duration;
        public Func<T, V> RetrieveStart;
        public Func<T, V> RetrieveEnd;
        public Func<V, V, float, V> Lerp;
        public Action<T, V> Apply;
    }

    /// <summary>An effect bound to the object it moves, as Movement.Run plays it.</summary>
    public class Motion<T, V>
    {
        public T Reference;
        public Effect<T, V> Effect;
        public bool Loop;
    }

    public static class Movement
    {
        /// <summary>Plays the motion from start (the default value: the object's value when it begins) and returns it.</summary>
        public static Motion<T, V> Run<T, V>(Motion<T, V> motion, V start = default(V))
        {
            CoroutineHelper.Instance.StartCoroutine(Play(motion, start));
            return motion;
        }

        private static IEnumerator Play<T, V>(Motion<T, V> motion, V start)
        {
            Effect<T, V> e = motion.Effect;
            if (EqualityComparer<V>.Default.Equals(start, default(V))) start = e.RetrieveStart(motion.Reference);
            V end = e.RetrieveEnd(motion.Reference);
            float t = 0f;
            while (!(motion.Reference is UnityEngine.Object o) || o)
            {
                float k = e.Duration > 0f ? Mathf.Clamp01(t / e.Duration + 1e-4f) : 1f;
                e.Apply(motion.Reference, e.Lerp(start, end, k));
                if (k >= 1f && !motion.Loop) yield break;
                yield return null;
                t = k >= 1f ? 0f : t + Time.deltaTime;
            }
        }
    }
}

namespace MovementEffects.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>Turns the transform's local rotation to rotation over duration seconds.</summary>
        public static Motion<Transform, Quaternion> MoTLocalSpaceRotateTo(this Transform transform, float duration, Quaternion rotation)
        {
            return new Motion<Transform, Quaternion>
            {
                Reference = transform,
                Effect = new Effect<Transform, Quaternion>
                {
                    Duration = duration,
                    RetrieveStart = t => t.localRotation,
                    RetrieveEnd = t => rotation,
                    Lerp = Quaternion.Slerp,
                    Apply = (t, q) => t.localRotation = q
                }
            };
        }
    }
}
