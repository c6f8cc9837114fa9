// Stand-in for DOTween (Demigiant): the plug-in option structs (DG.Tweening.Plugins.Options).
namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions
    {
        void Reset();
    }

    public struct FloatOptions : IPlugOptions
    {
        public bool snapping;
        public void Reset() { snapping = false; }
    }

    public struct VectorOptions : IPlugOptions
    {
        public bool snapping;
        public void Reset() { snapping = false; }
    }

    public struct ColorOptions : IPlugOptions
    {
        public bool alphaOnly;
        public void Reset() { alphaOnly = false; }
    }

    /// <summary>
    /// Holds only mode; DOTween's PathOptions also carries orientation and axis-lock settings.
    /// </summary>
    public struct PathOptions : IPlugOptions
    {
        public PathMode mode;
        public void Reset() { mode = PathMode.Ignore; }
    }

    public struct Vector3ArrayOptions : IPlugOptions
    {
        public float[] durations;
        public bool snapping;
        public void Reset() { durations = null; snapping = false; }
    }
}
