// Stand-in for DOTween (Demigiant): the ease equations (DG.Tweening.Core.Easing), Robert Penner's formulas as DOTween uses them.
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        const float PiOver2 = (float)(Math.PI * 0.5);
        const float TwoPi = (float)(Math.PI * 2);

        /// <summary>Eased position (0 at the start, 1 at the end; Back/Elastic overshoot) for time in [0, duration].</summary>
        public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (duration <= 0f) return 1f;
            switch (easeType)
            {
                case Ease.Linear:
                    return time / duration;
                case Ease.InSine:
                    return -(float)Math.Cos(time / duration * PiOver2) + 1;
                case Ease.OutSine:
                    return (float)Math.Sin(time / duration * PiOver2);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * time / duration) - 1);
                case Ease.InQuad:
                    return (time /= duration) * time;
                case Ease.OutQuad:
                    return -(time /= duration) * (time - 2);
                case Ease.InOutQuad:
                    if ((time /= duration * 0.5f) < 1) return 0.5f * time * time;
                    return -0.5f * ((--time) * (time - 2) - 1);
                case Ease.InCubic:
                    return (time /= duration) * time * time;
                case Ease.OutCubic:
                    return ((time = time / duration - 1) * time * time + 1);
                case Ease.InOutCubic:
                    if ((time /= duration * 0.5f) < 1) return 0.5f * time * time * time;
                    return 0.5f * ((time -= 2) * time * time + 2);
                case Ease.InQuart:
                    return (time /= duration) * time * time * time;
                case Ease.OutQuart:
                    return -((time = time / duration - 1) * time * time * time - 1);
                case Ease.InOutQuart:
                    if ((time /= duration * 0.5f) < 1) return 0.5f * time * time * time * time;
                    return -0.5f * ((time -= 2) * time * time * time - 2);
                case Ease.InQuint:
                    return (time /= duration) * time * time * time * time;
                case Ease.OutQuint:
                    return ((time = time / duration - 1) * time * time * time * time + 1);
                case Ease.InOutQuint:
                    if ((time /= duration * 0.5f) < 1) return 0.5f * time * time * time * time * time;
                    return 0.5f * ((time -= 2) * time * time * time * time + 2);
                case Ease.InExpo:
                    return (time == 0) ? 0 : (float)Math.Pow(2, 10 * (time / duration - 1));
                case Ease.OutExpo:
                    if (time == duration) return 1;
                    return (-(float)Math.Pow(2, -10 * time / duration) + 1);
                case Ease.InOutExpo:
                    if (time == 0) return 0;
                    if (time == duration) return 1;
                    if ((time /= duration * 0.5f) < 1) return 0.5f * (float)Math.Pow(2, 10 * (time - 1));
                    return 0.5f * (-(float)Math.Pow(2, -10 * --time) + 2);
                case Ease.InCirc:
                    return -((float)Math.Sqrt(1 - (time /= duration) * time) - 1);
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1 - (time = time / duration - 1) * time);
                case Ease.InOutCirc:
                    if ((time /= duration * 0.5f) < 1) return -0.5f * ((float)Math.Sqrt(1 - time * time) - 1);
                    return 0.5f * ((float)Math.Sqrt(1 - (time -= 2) * time) + 1);
                case Ease.InElastic:
                {
                    float s0;
                    if (time == 0) return 0;
                    if ((time /= duration) == 1) return 1;
                    if (period == 0) period = duration * 0.3f;
                    if (overshootOrAmplitude < 1) { overshootOrAmplitude = 1; s0 = period / 4; }
                    else s0 = period / TwoPi * (float)Math.Asin(1 / overshootOrAmplitude);
                    return -(overshootOrAmplitude * (float)Math.Pow(2, 10 * (time -= 1)) * (float)Math.Sin((time * duration - s0) * TwoPi / period));
                }
                case Ease.OutElastic:
                {
                    float s1;
                    if (time == 0) return 0;
                    if ((time /= duration) == 1) return 1;
                    if (period == 0) period = duration * 0.3f;
                    if (overshootOrAmplitude < 1) { overshootOrAmplitude = 1; s1 = period / 4; }
                    else s1 = period / TwoPi * (float)Math.Asin(1 / overshootOrAmplitude);
                    return (overshootOrAmplitude * (float)Math.Pow(2, -10 * time) * (float)Math.Sin((time * duration - s1) * TwoPi / period) + 1);
                }
                case Ease.InOutElastic:
                {
                    float s;
                    if (time == 0) return 0;
                    if ((time /= duration * 0.5f) == 2) return 1;
                    if (period == 0) period = duration * (0.3f * 1.5f);
                    if (overshootOrAmplitude < 1) { overshootOrAmplitude = 1; s = period / 4; }
                    else s = period / TwoPi * (float)Math.Asin(1 / overshootOrAmplitude);
                    if (time < 1) return -0.5f * (overshootOrAmplitude * (float)Math.Pow(2, 10 * (time -= 1)) * (float)Math.Sin((time * duration - s) * TwoPi / period));
                    return overshootOrAmplitude * (float)Math.Pow(2, -10 * (time -= 1)) * (float)Math.Sin((time * duration - s) * TwoPi / period) * 0.5f + 1;
                }
                case Ease.InBack:
                    return (time /= duration) * time * ((overshootOrAmplitude + 1) * time - overshootOrAmplitude);
                case Ease.OutBack:
                    return ((time = time / duration - 1) * time * ((overshootOrAmplitude + 1) * time + overshootOrAmplitude) + 1);
                case Ease.InOutBack:
                    if ((time /= duration * 0.5f) < 1) return 0.5f * (time * time * (((overshootOrAmplitude *= (1.525f)) + 1) * time - overshootOrAmplitude));
                    return 0.5f * ((time -= 2) * time * (((overshootOrAmplitude *= (1.525f)) + 1) * time + overshootOrAmplitude) + 2);
                case Ease.InBounce:
                    return Bounce.EaseIn(time, duration);
                case Ease.OutBounce:
                    return Bounce.EaseOut(time, duration);
                case Ease.InOutBounce:
                    return Bounce.EaseInOut(time, duration);
                case Ease.Flash:
                    return Flash.Ease(time, duration, overshootOrAmplitude, period);
                case Ease.InFlash:
                    return Flash.EaseIn(time, duration, overshootOrAmplitude, period);
                case Ease.OutFlash:
                    return Flash.EaseOut(time, duration, overshootOrAmplitude, period);
                case Ease.InOutFlash:
                    return Flash.EaseInOut(time, duration, overshootOrAmplitude, period);
                case Ease.INTERNAL_Zero:
                    return 1;
                // This Evaluate takes no custom ease function, and an ease with no case of its own
                // falls to this OutQuad formula; DOTween's Evaluate also receives an EaseFunction
                // and calls it for its custom-ease value.
                default: // OutQuad, DOTween's default ease
                    return -(time /= duration) * (time - 2);
            }
        }

        internal static bool IsFlashEase(Ease ease)
        {
            return ease == Ease.Flash || ease == Ease.InFlash || ease == Ease.OutFlash || ease == Ease.InOutFlash;
        }
    }

    public static class Bounce
    {
        public static float EaseIn(float time, float duration)
        {
            return 1 - EaseOut(duration - time, duration);
        }

        public static float EaseOut(float time, float duration)
        {
            if ((time /= duration) < (1 / 2.75f)) return (7.5625f * time * time);
            if (time < (2 / 2.75f)) return (7.5625f * (time -= (1.5f / 2.75f)) * time + 0.75f);
            if (time < (2.5f / 2.75f)) return (7.5625f * (time -= (2.25f / 2.75f)) * time + 0.9375f);
            return (7.5625f * (time -= (2.625f / 2.75f)) * time + 0.984375f);
        }

        public static float EaseInOut(float time, float duration)
        {
            if (time < duration * 0.5f) return EaseIn(time * 2, duration) * 0.5f;
            return EaseOut(time * 2 - duration, duration) * 0.5f + 0.5f;
        }
    }

    /// <summary>Flash eases: overshootOrAmplitude is the number of flashes, period the weight.</summary>
    public static class Flash
    {
        static float Step(ref float time, float duration, float overshootOrAmplitude, out int stepIndex, out float stepDuration, out float dir)
        {
            stepIndex = (int)Math.Ceiling((time / duration) * overshootOrAmplitude);
            stepDuration = duration / overshootOrAmplitude;
            time -= stepDuration * (stepIndex - 1);
            dir = (stepIndex % 2 != 0) ? 1 : -1;
            if (dir < 0) time -= stepDuration;
            time *= dir;
            return time;
        }

        public static float Ease(float time, float duration, float overshootOrAmplitude, float period)
        {
            Step(ref time, duration, overshootOrAmplitude, out int stepIndex, out float stepDuration, out float dir);
            float res = time / stepDuration;
            return WeightedEase(overshootOrAmplitude, period, stepIndex, stepDuration, dir, res);
        }

        public static float EaseIn(float time, float duration, float overshootOrAmplitude, float period)
        {
            Step(ref time, duration, overshootOrAmplitude, out int stepIndex, out float stepDuration, out float dir);
            float res = (time /= stepDuration) * time;
            return WeightedEase(overshootOrAmplitude, period, stepIndex, stepDuration, dir, res);
        }

        public static float EaseOut(float time, float duration, float overshootOrAmplitude, float period)
        {
            Step(ref time, duration, overshootOrAmplitude, out int stepIndex, out float stepDuration, out float dir);
            float res = -(time /= stepDuration) * (time - 2);
            return WeightedEase(overshootOrAmplitude, period, stepIndex, stepDuration, dir, res);
        }

        public static float EaseInOut(float time, float duration, float overshootOrAmplitude, float period)
        {
            Step(ref time, duration, overshootOrAmplitude, out int stepIndex, out float stepDuration, out float dir);
            float res = (time /= stepDuration * 0.5f) < 1
                ? 0.5f * time * time
                : -0.5f * ((--time) * (time - 2) - 1);
            return WeightedEase(overshootOrAmplitude, period, stepIndex, stepDuration, dir, res);
        }

        static float WeightedEase(float overshootOrAmplitude, float period, int stepIndex, float stepDuration, float dir, float res)
        {
            float easedRes = 0;
            float finalDecimals = 0;
            if (dir > 0 && (int)overshootOrAmplitude % 2 == 0) stepIndex++;
            else if (dir < 0 && (int)overshootOrAmplitude % 2 != 0) stepIndex++;

            if (period > 0)
            {
                float finalTruncated = (float)Math.Truncate(overshootOrAmplitude);
                finalDecimals = overshootOrAmplitude - finalTruncated;
                if (finalTruncated % 2 > 0) finalDecimals = 1 - finalDecimals;
                finalDecimals = (finalDecimals * stepIndex) / overshootOrAmplitude;
                easedRes = (res * (overshootOrAmplitude - stepIndex)) / overshootOrAmplitude;
            }
            else if (period < 0)
            {
                period = -period;
                easedRes = (res * stepIndex) / overshootOrAmplitude;
            }
            float diff = easedRes - res;
            res += (diff * period) + finalDecimals;
            if (res > 1) res = 1;
            return res;
        }
    }
}
