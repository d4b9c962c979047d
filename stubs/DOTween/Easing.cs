// Stand-in for DOTween's EaseManager: Robert Penner's ease equations as DOTween writes them
// (sine, quad, cubic, quart, quint, expo, circ, elastic, back, bounce). The Flash eases are not
// modelled and run linear.
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        private const float PiOver2 = (float)(Math.PI * 0.5);
        private const float TwoPi = (float)(Math.PI * 2);

        /// <summary>Eased 0..1 (it may overshoot for elastic and back) for time elapsed out of duration.</summary>
        public static float Evaluate(Ease easeType, EaseFunction customEase, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (duration <= 0f) return 1f;
            if (easeType == Ease.Unset) easeType = DOTween.defaultEaseType;
            switch (easeType)
            {
                case Ease.Linear:
                    return time / duration;
                case Ease.InSine:
                    return -(float)Math.Cos(time / duration * PiOver2) + 1f;
                case Ease.OutSine:
                    return (float)Math.Sin(time / duration * PiOver2);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * time / duration) - 1f);
                case Ease.InQuad:
                    return (time /= duration) * time;
                case Ease.OutQuad:
                    return -(time /= duration) * (time - 2f);
                case Ease.InOutQuad:
                    if ((time /= duration * 0.5f) < 1f) return 0.5f * time * time;
                    return -0.5f * ((--time) * (time - 2f) - 1f);
                case Ease.InCubic:
                    return (time /= duration) * time * time;
                case Ease.OutCubic:
                    return (time = time / duration - 1f) * time * time + 1f;
                case Ease.InOutCubic:
                    if ((time /= duration * 0.5f) < 1f) return 0.5f * time * time * time;
                    return 0.5f * ((time -= 2f) * time * time + 2f);
                case Ease.InQuart:
                    return (time /= duration) * time * time * time;
                case Ease.OutQuart:
                    return -((time = time / duration - 1f) * time * time * time - 1f);
                case Ease.InOutQuart:
                    if ((time /= duration * 0.5f) < 1f) return 0.5f * time * time * time * time;
                    return -0.5f * ((time -= 2f) * time * time * time - 2f);
                case Ease.InQuint:
                    return (time /= duration) * time * time * time * time;
                case Ease.OutQuint:
                    return (time = time / duration - 1f) * time * time * time * time + 1f;
                case Ease.InOutQuint:
                    if ((time /= duration * 0.5f) < 1f) return 0.5f * time * time * time * time * time;
                    return 0.5f * ((time -= 2f) * time * time * time * time + 2f);
                case Ease.InExpo:
                    return time == 0f ? 0f : (float)Math.Pow(2, 10 * (time / duration - 1));
                case Ease.OutExpo:
                    if (time >= duration) return 1f;
                    return -(float)Math.Pow(2, -10 * time / duration) + 1f;
                case Ease.InOutExpo:
                    if (time == 0f) return 0f;
                    if (time >= duration) return 1f;
                    if ((time /= duration * 0.5f) < 1f) return 0.5f * (float)Math.Pow(2, 10 * (time - 1));
                    return 0.5f * (-(float)Math.Pow(2, -10 * --time) + 2f);
                case Ease.InCirc:
                    return -((float)Math.Sqrt(1 - (time /= duration) * time) - 1f);
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1 - (time = time / duration - 1f) * time);
                case Ease.InOutCirc:
                    if ((time /= duration * 0.5f) < 1f) return -0.5f * ((float)Math.Sqrt(1 - time * time) - 1f);
                    return 0.5f * ((float)Math.Sqrt(1 - (time -= 2f) * time) + 1f);
                case Ease.InElastic:
                {
                    if (time == 0f) return 0f;
                    if ((time /= duration) >= 1f) return 1f;
                    if (period == 0f) period = duration * 0.3f;
                    float s;
                    if (overshootOrAmplitude < 1f) { overshootOrAmplitude = 1f; s = period / 4f; }
                    else s = period / TwoPi * (float)Math.Asin(1 / overshootOrAmplitude);
                    return -(overshootOrAmplitude * (float)Math.Pow(2, 10 * (time -= 1f)) * (float)Math.Sin((time * duration - s) * TwoPi / period));
                }
                case Ease.OutElastic:
                {
                    if (time == 0f) return 0f;
                    if ((time /= duration) >= 1f) return 1f;
                    if (period == 0f) period = duration * 0.3f;
                    float s;
                    if (overshootOrAmplitude < 1f) { overshootOrAmplitude = 1f; s = period / 4f; }
                    else s = period / TwoPi * (float)Math.Asin(1 / overshootOrAmplitude);
                    return overshootOrAmplitude * (float)Math.Pow(2, -10 * time) * (float)Math.Sin((time * duration - s) * TwoPi / period) + 1f;
                }
                case Ease.InOutElastic:
                {
                    if (time == 0f) return 0f;
                    if ((time /= duration * 0.5f) >= 2f) return 1f;
                    if (period == 0f) period = duration * (0.3f * 1.5f);
                    float s;
                    if (overshootOrAmplitude < 1f) { overshootOrAmplitude = 1f; s = period / 4f; }
                    else s = period / TwoPi * (float)Math.Asin(1 / overshootOrAmplitude);
                    if (time < 1f) return -0.5f * (overshootOrAmplitude * (float)Math.Pow(2, 10 * (time -= 1f)) * (float)Math.Sin((time * duration - s) * TwoPi / period));
                    return overshootOrAmplitude * (float)Math.Pow(2, -10 * (time -= 1f)) * (float)Math.Sin((time * duration - s) * TwoPi / period) * 0.5f + 1f;
                }
                case Ease.InBack:
                    return (time /= duration) * time * ((overshootOrAmplitude + 1f) * time - overshootOrAmplitude);
                case Ease.OutBack:
                    return (time = time / duration - 1f) * time * ((overshootOrAmplitude + 1f) * time + overshootOrAmplitude) + 1f;
                case Ease.InOutBack:
                    if ((time /= duration * 0.5f) < 1f) return 0.5f * (time * time * (((overshootOrAmplitude *= 1.525f) + 1f) * time - overshootOrAmplitude));
                    return 0.5f * ((time -= 2f) * time * (((overshootOrAmplitude *= 1.525f) + 1f) * time + overshootOrAmplitude) + 2f);
                case Ease.InBounce:
                    return BounceIn(time, duration);
                case Ease.OutBounce:
                    return BounceOut(time, duration);
                case Ease.InOutBounce:
                    if (time < duration * 0.5f) return BounceIn(time * 2f, duration) * 0.5f;
                    return BounceOut(time * 2f - duration, duration) * 0.5f + 0.5f;
                case Ease.Flash:
                case Ease.InFlash:
                case Ease.OutFlash:
                case Ease.InOutFlash:
                    return time / duration;
                case Ease.INTERNAL_Zero:
                    return 1f;
                case Ease.INTERNAL_Custom:
                    return customEase != null ? customEase(time, duration, overshootOrAmplitude, period) : time / duration;
                default:
                    return -(time /= duration) * (time - 2f);
            }
        }

        private static float BounceIn(float time, float duration) { return 1f - BounceOut(duration - time, duration); }

        private static float BounceOut(float time, float duration)
        {
            if ((time /= duration) < 1f / 2.75f) return 7.5625f * time * time;
            if (time < 2f / 2.75f) return 7.5625f * (time -= 1.5f / 2.75f) * time + 0.75f;
            if (time < 2.5f / 2.75f) return 7.5625f * (time -= 2.25f / 2.75f) * time + 0.9375f;
            return 7.5625f * (time -= 2.625f / 2.75f) * time + 0.984375f;
        }
    }
}
