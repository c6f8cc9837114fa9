// Stand-in for DOTween (Demigiant): the enums the game's scripts name (DG.Tweening).
namespace DG.Tweening
{
    /// <summary>Ease curves; evaluated by DG.Tweening.Core.Easing.EaseManager.</summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash,
        INTERNAL_Zero,
        INTERNAL_Custom
    }

    /// <summary>How a tween with more than one loop starts its next loop.</summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    /// <summary>How the waypoints of a path are joined.</summary>
    public enum PathType
    {
        Linear,
        CatmullRom,
        CubicBezier
    }

    /// <summary>How a path tween orients its target (no orientation is applied by this stand-in).</summary>
    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D
    }
}
