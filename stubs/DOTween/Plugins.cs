// Stand-in for DOTween's plugins: the option structs (DG.Tweening.Plugins.Options) and the value
// plugins that take a start value, add a relative end, and give the value at an eased 0..1
// (float, double, int, uint, long, Vector2/3/4, Quaternion by euler angles with DOTween's rotate
// modes, Color with alpha-only, Rect, string, and the Vector3 waypoints behind Punch and Shake).
using System;
using System.Text;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions { void Reset(); }

    public struct VectorOptions : IPlugOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
        public void Reset() { axisConstraint = AxisConstraint.None; snapping = false; }
    }

    public struct FloatOptions : IPlugOptions
    {
        public bool snapping;
        public void Reset() { snapping = false; }
    }

    public struct ColorOptions : IPlugOptions
    {
        public bool alphaOnly;
        public void Reset() { alphaOnly = false; }
    }

    public struct QuaternionOptions : IPlugOptions
    {
        public RotateMode rotateMode;
        public AxisConstraint axisConstraint;
        public Vector3 up;
        public void Reset() { rotateMode = RotateMode.Fast; axisConstraint = AxisConstraint.None; up = Vector3.zero; }
    }

    public struct StringOptions : IPlugOptions
    {
        public bool richTextEnabled;
        public ScrambleMode scrambleMode;
        public char[] scrambledChars;
        public void Reset() { richTextEnabled = false; scrambleMode = ScrambleMode.None; scrambledChars = null; }
    }

    public struct NoOptions : IPlugOptions
    {
        public void Reset() { }
    }

    public struct RectOptions : IPlugOptions
    {
        public bool snapping;
        public void Reset() { snapping = false; }
    }

    public struct UintOptions : IPlugOptions
    {
        public bool isNegativeChangeValue;
        public void Reset() { isNegativeChangeValue = false; }
    }

    public struct Vector3ArrayOptions : IPlugOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
        internal float[] durations;
        internal bool absolute; // waypoints are positions (DOTween.ToArray), not offsets from the start (Punch, Shake)
        public void Reset() { axisConstraint = AxisConstraint.None; snapping = false; durations = null; absolute = false; }
    }
}

namespace DG.Tweening.Plugins.Core
{
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct, IPlugOptions
    {
        /// <summary>True when Evaluate gets the raw 0..1 time and eases by itself (waypoints).</summary>
        internal virtual bool EasesItself { get { return false; } }

        internal abstract T2 ConvertToStartValue(TweenerCore<T1, T2, TPlugOptions> t, T1 value);
        internal abstract T2 Add(T2 a, T2 b);
        internal abstract T2 Subtract(T2 a, T2 b);
        internal virtual float Distance(T2 change) { return 1f; }
        /// <summary>The value at eased time e (0 start, 1 end; above 1 for Incremental loops).</summary>
        internal abstract T1 Evaluate(TweenerCore<T1, T2, TPlugOptions> t, float e);

        internal void SetRelativeEndValue(TweenerCore<T1, T2, TPlugOptions> t) { t.endValue = Add(t.startValue, t.endValue); }

        internal virtual void SetChangeValue(TweenerCore<T1, T2, TPlugOptions> t) { t.changeValue = Subtract(t.endValue, t.startValue); }

        internal float GetSpeedBasedDuration(TPlugOptions options, float unitsXSecond, T2 changeValue)
        {
            float d = Distance(changeValue) / unitsXSecond;
            return d < 0f ? -d : d;
        }
    }
}

namespace DG.Tweening.Plugins
{
    using DG.Tweening.Plugins.Core;

    internal static class Snap
    {
        public static float R(float v) { return (float)Math.Round(v); }
    }

    internal sealed class FloatPlugin : ABSTweenPlugin<float, float, FloatOptions>
    {
        internal static readonly FloatPlugin I = new FloatPlugin();
        internal override float ConvertToStartValue(TweenerCore<float, float, FloatOptions> t, float value) { return value; }
        internal override float Add(float a, float b) { return a + b; }
        internal override float Subtract(float a, float b) { return a - b; }
        internal override float Distance(float change) { return change; }
        internal override float Evaluate(TweenerCore<float, float, FloatOptions> t, float e)
        {
            float v = t.startValue + t.changeValue * e;
            return t.plugOptions.snapping ? Snap.R(v) : v;
        }
    }

    internal sealed class DoublePlugin : ABSTweenPlugin<double, double, NoOptions>
    {
        internal static readonly DoublePlugin I = new DoublePlugin();
        internal override double ConvertToStartValue(TweenerCore<double, double, NoOptions> t, double value) { return value; }
        internal override double Add(double a, double b) { return a + b; }
        internal override double Subtract(double a, double b) { return a - b; }
        internal override float Distance(double change) { return (float)change; }
        internal override double Evaluate(TweenerCore<double, double, NoOptions> t, float e) { return t.startValue + t.changeValue * e; }
    }

    internal sealed class IntPlugin : ABSTweenPlugin<int, int, NoOptions>
    {
        internal static readonly IntPlugin I = new IntPlugin();
        internal override int ConvertToStartValue(TweenerCore<int, int, NoOptions> t, int value) { return value; }
        internal override int Add(int a, int b) { return a + b; }
        internal override int Subtract(int a, int b) { return a - b; }
        internal override float Distance(int change) { return change; }
        internal override int Evaluate(TweenerCore<int, int, NoOptions> t, float e) { return (int)Math.Round(t.startValue + t.changeValue * (double)e); }
    }

    internal sealed class LongPlugin : ABSTweenPlugin<long, long, NoOptions>
    {
        internal static readonly LongPlugin I = new LongPlugin();
        internal override long ConvertToStartValue(TweenerCore<long, long, NoOptions> t, long value) { return value; }
        internal override long Add(long a, long b) { return a + b; }
        internal override long Subtract(long a, long b) { return a - b; }
        internal override float Distance(long change) { return change; }
        internal override long Evaluate(TweenerCore<long, long, NoOptions> t, float e) { return (long)Math.Round(t.startValue + t.changeValue * (double)e); }
    }

    internal sealed class UintPlugin : ABSTweenPlugin<uint, uint, UintOptions>
    {
        internal static readonly UintPlugin I = new UintPlugin();
        internal override uint ConvertToStartValue(TweenerCore<uint, uint, UintOptions> t, uint value) { return value; }
        internal override uint Add(uint a, uint b) { return a + b; }
        internal override uint Subtract(uint a, uint b) { return a >= b ? a - b : b - a; }
        internal override void SetChangeValue(TweenerCore<uint, uint, UintOptions> t)
        {
            t.plugOptions.isNegativeChangeValue = t.endValue < t.startValue;
            t.changeValue = Subtract(t.endValue, t.startValue);
        }
        internal override float Distance(uint change) { return change; }
        internal override uint Evaluate(TweenerCore<uint, uint, UintOptions> t, float e)
        {
            double change = t.plugOptions.isNegativeChangeValue ? -(double)t.changeValue : t.changeValue;
            double v = t.startValue + change * e;
            return v <= 0 ? 0u : (uint)Math.Round(v);
        }
    }

    internal sealed class Vector2Plugin : ABSTweenPlugin<Vector2, Vector2, VectorOptions>
    {
        internal static readonly Vector2Plugin I = new Vector2Plugin();
        internal override Vector2 ConvertToStartValue(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 value) { return value; }
        internal override Vector2 Add(Vector2 a, Vector2 b) { return a + b; }
        internal override Vector2 Subtract(Vector2 a, Vector2 b) { return a - b; }
        internal override float Distance(Vector2 change) { return change.magnitude; }
        internal override Vector2 Evaluate(TweenerCore<Vector2, Vector2, VectorOptions> t, float e)
        {
            Vector2 v = t.startValue + t.changeValue * e;
            AxisConstraint axis = t.plugOptions.axisConstraint;
            if (axis != AxisConstraint.None)
            {
                Vector2 current = t.getter();
                if (axis != AxisConstraint.X) v.x = current.x;
                if (axis != AxisConstraint.Y) v.y = current.y;
            }
            if (t.plugOptions.snapping) { v.x = Snap.R(v.x); v.y = Snap.R(v.y); }
            return v;
        }
    }

    internal sealed class Vector3Plugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
    {
        internal static readonly Vector3Plugin I = new Vector3Plugin();
        internal override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value) { return value; }
        internal override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        internal override Vector3 Subtract(Vector3 a, Vector3 b) { return a - b; }
        internal override float Distance(Vector3 change) { return change.magnitude; }
        internal override Vector3 Evaluate(TweenerCore<Vector3, Vector3, VectorOptions> t, float e)
        {
            Vector3 v = t.startValue + t.changeValue * e;
            AxisConstraint axis = t.plugOptions.axisConstraint;
            if (axis != AxisConstraint.None)
            {
                Vector3 current = t.getter();
                if (axis != AxisConstraint.X) v.x = current.x;
                if (axis != AxisConstraint.Y) v.y = current.y;
                if (axis != AxisConstraint.Z) v.z = current.z;
            }
            if (t.plugOptions.snapping) { v.x = Snap.R(v.x); v.y = Snap.R(v.y); v.z = Snap.R(v.z); }
            return v;
        }
    }

    internal sealed class Vector4Plugin : ABSTweenPlugin<Vector4, Vector4, VectorOptions>
    {
        internal static readonly Vector4Plugin I = new Vector4Plugin();
        internal override Vector4 ConvertToStartValue(TweenerCore<Vector4, Vector4, VectorOptions> t, Vector4 value) { return value; }
        internal override Vector4 Add(Vector4 a, Vector4 b) { return new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w); }
        internal override Vector4 Subtract(Vector4 a, Vector4 b) { return new Vector4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w); }
        internal override float Distance(Vector4 c) { return (float)Math.Sqrt(c.x * c.x + c.y * c.y + c.z * c.z + c.w * c.w); }
        internal override Vector4 Evaluate(TweenerCore<Vector4, Vector4, VectorOptions> t, float e)
        {
            Vector4 s = t.startValue, c = t.changeValue;
            var v = new Vector4(s.x + c.x * e, s.y + c.y * e, s.z + c.z * e, s.w + c.w * e);
            if (t.plugOptions.snapping) v = new Vector4(Snap.R(v.x), Snap.R(v.y), Snap.R(v.z), Snap.R(v.w));
            return v;
        }
    }

    internal sealed class QuaternionPlugin : ABSTweenPlugin<Quaternion, Vector3, QuaternionOptions>
    {
        internal static readonly QuaternionPlugin I = new QuaternionPlugin();
        internal override Vector3 ConvertToStartValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, Quaternion value) { return value.eulerAngles; }
        internal override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        internal override Vector3 Subtract(Vector3 a, Vector3 b) { return a - b; }
        internal override float Distance(Vector3 change) { return change.magnitude; }

        internal override void SetChangeValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t)
        {
            RotateMode mode = t.plugOptions.rotateMode;
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
            {
                t.changeValue = t.isRelative ? t.endValue - t.startValue : t.endValue;
                return;
            }
            Vector3 change = t.endValue - t.startValue;
            if (mode == RotateMode.Fast && !t.isRelative)
            {
                change.x = Shortest(change.x);
                change.y = Shortest(change.y);
                change.z = Shortest(change.z);
            }
            t.changeValue = change;
        }

        private static float Shortest(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            else if (d < -180f) d += 360f;
            return d;
        }

        internal override Quaternion Evaluate(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, float e)
        {
            Vector3 v = t.changeValue * e;
            switch (t.plugOptions.rotateMode)
            {
                case RotateMode.WorldAxisAdd:
                    return Quaternion.Euler(v) * Quaternion.Euler(t.startValue);
                case RotateMode.LocalAxisAdd:
                    return Quaternion.Euler(t.startValue) * Quaternion.Euler(v);
                default:
                    return Quaternion.Euler(t.startValue + v);
            }
        }
    }

    internal sealed class ColorPlugin : ABSTweenPlugin<Color, Color, ColorOptions>
    {
        internal static readonly ColorPlugin I = new ColorPlugin();
        internal override Color ConvertToStartValue(TweenerCore<Color, Color, ColorOptions> t, Color value) { return value; }
        internal override Color Add(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
        internal override Color Subtract(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
        internal override float Distance(Color c) { return 1f; }
        internal override Color Evaluate(TweenerCore<Color, Color, ColorOptions> t, float e)
        {
            Color s = t.startValue, c = t.changeValue;
            if (t.plugOptions.alphaOnly)
            {
                Color current = t.getter();
                current.a = s.a + c.a * e;
                return current;
            }
            return new Color(s.r + c.r * e, s.g + c.g * e, s.b + c.b * e, s.a + c.a * e);
        }
    }

    /// <summary>Quaternion to quaternion (DORotateQuaternion), by spherical interpolation.</summary>
    internal sealed class PureQuaternionPlugin : ABSTweenPlugin<Quaternion, Quaternion, NoOptions>
    {
        internal static readonly PureQuaternionPlugin I = new PureQuaternionPlugin();
        internal override Quaternion ConvertToStartValue(TweenerCore<Quaternion, Quaternion, NoOptions> t, Quaternion value) { return value; }
        internal override Quaternion Add(Quaternion a, Quaternion b) { return a * b; }
        internal override Quaternion Subtract(Quaternion a, Quaternion b) { return Quaternion.Inverse(b) * a; }
        internal override float Distance(Quaternion change) { return Quaternion.Angle(Quaternion.identity, change); }
        internal override Quaternion Evaluate(TweenerCore<Quaternion, Quaternion, NoOptions> t, float e)
        {
            if (e >= 1f) return t.endValue;
            if (e <= 0f) return t.startValue;
            return Quaternion.Slerp(t.startValue, t.endValue, e);
        }
    }

    internal sealed class RectPlugin : ABSTweenPlugin<Rect, Rect, RectOptions>
    {
        internal static readonly RectPlugin I = new RectPlugin();
        internal override Rect ConvertToStartValue(TweenerCore<Rect, Rect, RectOptions> t, Rect value) { return value; }
        internal override Rect Add(Rect a, Rect b) { return new Rect(a.x + b.x, a.y + b.y, a.width + b.width, a.height + b.height); }
        internal override Rect Subtract(Rect a, Rect b) { return new Rect(a.x - b.x, a.y - b.y, a.width - b.width, a.height - b.height); }
        internal override float Distance(Rect c) { return (float)Math.Sqrt(c.x * c.x + c.y * c.y + c.width * c.width + c.height * c.height); }
        internal override Rect Evaluate(TweenerCore<Rect, Rect, RectOptions> t, float e)
        {
            Rect s = t.startValue, c = t.changeValue;
            var r = new Rect(s.x + c.x * e, s.y + c.y * e, s.width + c.width * e, s.height + c.height * e);
            if (t.plugOptions.snapping) r = new Rect(Snap.R(r.x), Snap.R(r.y), Snap.R(r.width), Snap.R(r.height));
            return r;
        }
    }

    /// <summary>Text typed in: the end text's first characters replace the start text's, left to right.</summary>
    internal sealed class StringPlugin : ABSTweenPlugin<string, string, StringOptions>
    {
        internal static readonly StringPlugin I = new StringPlugin();
        private static readonly System.Random scramble = new System.Random(17);
        private const string Upper = "ABCDEFGHIJKLMNOPQRSTUVWXYZ", Lower = "abcdefghijklmnopqrstuvwxyz", Digits = "0123456789";

        internal override string ConvertToStartValue(TweenerCore<string, string, StringOptions> t, string value) { return value ?? ""; }
        internal override string Add(string a, string b) { return (a ?? "") + (b ?? ""); }
        internal override string Subtract(string a, string b) { return a; }
        internal override float Distance(string change) { return change == null ? 0f : change.Length; }
        internal override void SetChangeValue(TweenerCore<string, string, StringOptions> t)
        {
            if (t.startValue == null) t.startValue = "";
            if (t.endValue == null) t.endValue = "";
            t.changeValue = t.endValue;
        }

        internal override string Evaluate(TweenerCore<string, string, StringOptions> t, float e)
        {
            string start = t.startValue ?? "", end = t.endValue ?? "";
            if (e >= 1f) return end;
            if (e <= 0f) return start;
            int shown = (int)Math.Round(end.Length * e);
            if (shown > end.Length) shown = end.Length;
            var sb = new StringBuilder(end.Substring(0, shown));
            int total = (int)Math.Round(start.Length + (end.Length - start.Length) * e);
            if (t.plugOptions.scrambleMode != ScrambleMode.None)
            {
                string pool = ScramblePool(t.plugOptions);
                for (int i = shown; i < Math.Max(total, end.Length) && i < end.Length; i++) sb.Append(pool[scramble.Next(pool.Length)]);
            }
            else
                for (int i = shown; i < total && i < start.Length; i++) sb.Append(start[i]);
            return sb.ToString();
        }

        private static string ScramblePool(StringOptions o)
        {
            switch (o.scrambleMode)
            {
                case ScrambleMode.Uppercase: return Upper;
                case ScrambleMode.Lowercase: return Lower;
                case ScrambleMode.Numerals: return Digits;
                case ScrambleMode.Custom: return o.scrambledChars != null && o.scrambledChars.Length > 0 ? new string(o.scrambledChars) : Upper;
                default: return Upper + Lower + Digits;
            }
        }
    }

    /// <summary>
    /// DOTween's Vector3Array plugin as Punch and Shake use it: offsets from the start value reached
    /// one after another, each segment with its own duration and the tween's ease; the last offset
    /// is zero, so the tween ends where it started.
    /// </summary>
    internal sealed class Vector3ArrayPlugin : ABSTweenPlugin<Vector3, Vector3[], Vector3ArrayOptions>
    {
        internal static readonly Vector3ArrayPlugin I = new Vector3ArrayPlugin();
        internal override bool EasesItself { get { return true; } }
        internal override Vector3[] ConvertToStartValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, Vector3 value) { return new[] { value }; }
        internal override Vector3[] Add(Vector3[] a, Vector3[] b) { return b; }
        internal override Vector3[] Subtract(Vector3[] a, Vector3[] b) { return a; }
        internal override void SetChangeValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t) { t.changeValue = t.endValue; }

        internal override Vector3 Evaluate(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, float e)
        {
            Vector3 origin = t.startValue != null && t.startValue.Length > 0 ? t.startValue[0] : t.getter();
            Vector3[] tos = t.endValue;
            float[] durations = t.plugOptions.durations;
            if (tos == null || tos.Length == 0) return origin;
            float total = 0f;
            foreach (float d in durations) total += d;
            float elapsed = Mathf.Clamp01(e) * total;
            float segStart = 0f;
            int i = 0;
            for (; i < tos.Length - 1; i++)
            {
                if (elapsed < segStart + durations[i]) break;
                segStart += durations[i];
            }
            float segDuration = durations[i];
            float segTime = Mathf.Clamp(elapsed - segStart, 0f, segDuration);
            float eased = segDuration > 0f ? EaseManager.Evaluate(t.easeType, t.customEase, segTime, segDuration, t.easeOvershootOrAmplitude, t.easePeriod) : 1f;
            Vector3 v;
            if (t.plugOptions.absolute) v = Vector3.LerpUnclamped(i == 0 ? origin : tos[i - 1], tos[i], eased);
            else v = origin + Vector3.LerpUnclamped(i == 0 ? Vector3.zero : tos[i - 1], tos[i], eased);
            AxisConstraint axis = t.plugOptions.axisConstraint;
            if (axis != AxisConstraint.None)
            {
                Vector3 current = t.getter();
                if (axis != AxisConstraint.X) v.x = current.x;
                if (axis != AxisConstraint.Y) v.y = current.y;
                if (axis != AxisConstraint.Z) v.z = current.z;
            }
            if (t.plugOptions.snapping) { v.x = Snap.R(v.x); v.y = Snap.R(v.y); v.z = Snap.R(v.z); }
            return v;
        }
    }
}
