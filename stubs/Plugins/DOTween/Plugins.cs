// Stand-in for DOTween (Demigiant): the value plug-ins (DG.Tweening.Plugins.Core) that take a tween's start value,
// and put the eased value through the setter: float, Vector2, Vector3, Color (alpha only for DOFade),
// paths (Linear / Catmull-Rom at constant speed) and shake waypoints.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Core
{
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct, IPlugOptions
    {
        public abstract T2 ConvertToStartValue(TweenerCore<T1, T2, TPlugOptions> t, T1 value);
        public abstract void SetChangeValue(TweenerCore<T1, T2, TPlugOptions> t);
        /// <summary>Puts the value at eased place e (0 start, 1 end), plus 'increments' whole changes (incremental loops).</summary>
        public abstract void EvaluateAndApply(TweenerCore<T1, T2, TPlugOptions> t, float e, int increments);
    }

    internal sealed class FloatPlugin : ABSTweenPlugin<float, float, FloatOptions>
    {
        internal static readonly FloatPlugin Instance = new FloatPlugin();
        public override float ConvertToStartValue(TweenerCore<float, float, FloatOptions> t, float value) { return value; }
        public override void SetChangeValue(TweenerCore<float, float, FloatOptions> t) { t.changeValue = t.endValue - t.startValue; }
        public override void EvaluateAndApply(TweenerCore<float, float, FloatOptions> t, float e, int increments)
        {
            float v = t.startValue + t.changeValue * (e + increments);
            if (t.plugOptions.snapping) v = (float)System.Math.Round(v);
            t.setter(v);
        }
    }

    internal sealed class Vector2Plugin : ABSTweenPlugin<Vector2, Vector2, VectorOptions>
    {
        internal static readonly Vector2Plugin Instance = new Vector2Plugin();
        public override Vector2 ConvertToStartValue(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 value) { return value; }
        public override void SetChangeValue(TweenerCore<Vector2, Vector2, VectorOptions> t) { t.changeValue = t.endValue - t.startValue; }
        public override void EvaluateAndApply(TweenerCore<Vector2, Vector2, VectorOptions> t, float e, int increments)
        {
            Vector2 v = t.startValue + t.changeValue * (e + increments);
            if (t.plugOptions.snapping) v = new Vector2(Mathf.Round(v.x), Mathf.Round(v.y));
            t.setter(v);
        }
    }

    internal sealed class Vector3Plugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
    {
        internal static readonly Vector3Plugin Instance = new Vector3Plugin();
        public override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value) { return value; }
        public override void SetChangeValue(TweenerCore<Vector3, Vector3, VectorOptions> t) { t.changeValue = t.endValue - t.startValue; }
        public override void EvaluateAndApply(TweenerCore<Vector3, Vector3, VectorOptions> t, float e, int increments)
        {
            Vector3 v = t.startValue + t.changeValue * (e + increments);
            if (t.plugOptions.snapping) v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
            t.setter(v);
        }
    }

    internal sealed class ColorPlugin : ABSTweenPlugin<Color, Color, ColorOptions>
    {
        internal static readonly ColorPlugin Instance = new ColorPlugin();
        public override Color ConvertToStartValue(TweenerCore<Color, Color, ColorOptions> t, Color value) { return value; }
        public override void SetChangeValue(TweenerCore<Color, Color, ColorOptions> t)
        {
            t.changeValue = new Color(t.endValue.r - t.startValue.r, t.endValue.g - t.startValue.g, t.endValue.b - t.startValue.b, t.endValue.a - t.startValue.a);
        }
        public override void EvaluateAndApply(TweenerCore<Color, Color, ColorOptions> t, float e, int increments)
        {
            float k = e + increments;
            float a = t.startValue.a + t.changeValue.a * k;
            if (t.plugOptions.alphaOnly)
            {
                Color c = t.getter();
                c.a = a;
                t.setter(c);
                return;
            }
            t.setter(new Color(t.startValue.r + t.changeValue.r * k, t.startValue.g + t.changeValue.g * k, t.startValue.b + t.changeValue.b * k, a));
        }
    }

    /// <summary>Moves along a path whose first waypoint is the target's position when the tween starts.</summary>
    internal sealed class PathPlugin : ABSTweenPlugin<Vector3, Path, PathOptions>
    {
        internal static readonly PathPlugin Instance = new PathPlugin();
        public override Path ConvertToStartValue(TweenerCore<Vector3, Path, PathOptions> t, Vector3 value)
        {
            t.endValue.Build(value);
            return t.endValue;
        }
        public override void SetChangeValue(TweenerCore<Vector3, Path, PathOptions> t) { t.changeValue = t.endValue; }
        public override void EvaluateAndApply(TweenerCore<Vector3, Path, PathOptions> t, float e, int increments)
        {
            Path p = t.endValue;
            // Only the position is set and plugOptions.mode is never read; DOTween's PathPlugin
            // also uses the path mode when it turns the target along the path for an orientation
            // setting.
            Vector3 v = p.GetPoint(e);
            if (increments > 0) v = v + (p.LastPoint - p.FirstPoint) * increments;
            t.setter(v);
        }
    }

    /// <summary>Goes through a row of waypoints (offsets from the start value), each in its share of the duration.</summary>
    internal sealed class Vector3ArrayPlugin : ABSTweenPlugin<Vector3, Vector3[], Vector3ArrayOptions>
    {
        internal static readonly Vector3ArrayPlugin Instance = new Vector3ArrayPlugin();
        public override Vector3[] ConvertToStartValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, Vector3 value)
        {
            return new[] { value };
        }
        public override void SetChangeValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t) { t.changeValue = t.endValue; }
        public override void EvaluateAndApply(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, float e, int increments)
        {
            // increments is ignored, so incremental loops replay the same waypoints; DOTween's
            // Vector3ArrayPlugin moves each incremental loop on by the whole change from first to
            // last waypoint.
            Vector3 origin = t.startValue[0];
            Vector3[] offsets = t.endValue;
            float[] durations = t.plugOptions.durations;
            if (offsets.Length == 0) { t.setter(origin); return; }
            float total = 0f;
            for (int i = 0; i < durations.Length; i++) total += durations[i];
            float at = Mathf.Clamp01(e) * total;
            Vector3 from = Vector3.zero;
            for (int i = 0; i < offsets.Length; i++)
            {
                float d = durations[i];
                if (at <= d || i == offsets.Length - 1)
                {
                    float k = d <= 0f ? 1f : Mathf.Clamp01(at / d);
                    t.setter(origin + from + (offsets[i] - from) * k);
                    return;
                }
                at -= d;
                from = offsets[i];
            }
        }
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>A path of waypoints; lengths are sampled so the target moves at constant speed.</summary>
    public class Path
    {
        internal PathType type;
        internal Vector3[] givenWaypoints;
        internal int subdivisionsXSegment = 10;
        Vector3[] wps;
        readonly List<Vector3> samples = new List<Vector3>();
        readonly List<float> lengths = new List<float>();

        internal Path(PathType type, Vector3[] waypoints, int subdivisionsXSegment)
        {
            this.type = type;
            givenWaypoints = waypoints ?? new Vector3[0];
            if (subdivisionsXSegment > 0) this.subdivisionsXSegment = subdivisionsXSegment;
        }

        internal Vector3 FirstPoint { get { return wps[0]; } }
        internal Vector3 LastPoint { get { return wps[wps.Length - 1]; } }

        internal void Build(Vector3 start)
        {
            wps = new Vector3[givenWaypoints.Length + 1];
            wps[0] = start;
            for (int i = 0; i < givenWaypoints.Length; i++) wps[i + 1] = givenWaypoints[i];
            samples.Clear();
            lengths.Clear();
            samples.Add(wps[0]);
            lengths.Add(0f);
            int segs = wps.Length - 1;
            for (int s = 0; s < segs; s++)
            {
                int n = type == PathType.Linear ? 1 : subdivisionsXSegment;
                for (int k = 1; k <= n; k++)
                {
                    Vector3 p = SegmentPoint(s, (float)k / n);
                    lengths.Add(lengths[lengths.Count - 1] + Vector3.Distance(samples[samples.Count - 1], p));
                    samples.Add(p);
                }
            }
        }

        Vector3 SegmentPoint(int s, float t)
        {
            Vector3 p1 = wps[s];
            Vector3 p2 = wps[s + 1];
            if (type == PathType.Linear) return p1 + (p2 - p1) * t;
            Vector3 p0 = s > 0 ? wps[s - 1] : p1;
            Vector3 p3 = s + 2 < wps.Length ? wps[s + 2] : p2;
            float t2 = t * t, t3 = t2 * t;
            return ((p1 * 2f) + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2 + (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f;
        }

        /// <summary>Point at a share (0..1) of the path's length.</summary>
        internal Vector3 GetPoint(float perc)
        {
            if (samples.Count == 1) return samples[0];
            float total = lengths[lengths.Count - 1];
            if (total <= 0f) return samples[samples.Count - 1];
            float d = Mathf.Clamp01(perc) * total;
            for (int i = 1; i < lengths.Count; i++)
            {
                if (d <= lengths[i] || i == lengths.Count - 1)
                {
                    float seg = lengths[i] - lengths[i - 1];
                    float k = seg <= 0f ? 1f : (d - lengths[i - 1]) / seg;
                    return samples[i - 1] + (samples[i] - samples[i - 1]) * k;
                }
            }
            return samples[samples.Count - 1];
        }
    }
}
