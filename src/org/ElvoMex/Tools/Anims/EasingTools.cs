using System;
using org.ElvoMex.Core.Path;

namespace org.ElvoMex.Tools.Anims
{
    /// <summary>
    /// The easing curves of EasingPath, chosen by name in the inspector.
    /// </summary>
    public enum EEasingType
    {
        Linear,
        QuadEaseIn,
        QuadEaseInOut,
        CubicEaseIn,
        CubicEaseOut,
        CubicEaseInOut,
        CircEaseIn,
        CircEaseOut,
    }

    public static class EasingTools
    {
        /// <summary>
        /// The EasingPath method of that type, called as (path, duration, from, to, update).
        /// </summary>
        public static Func<CPath, float, float, float, Action<float>, CPath> GetEasingFunc(EEasingType type) => type switch
        {
            EEasingType.QuadEaseIn => EasingPath.EasingQuadEaseIn,
            EEasingType.QuadEaseInOut => EasingPath.EasingQuadEaseInOut,
            EEasingType.CubicEaseIn => EasingPath.EasingCubicEaseIn,
            EEasingType.CubicEaseOut => EasingPath.EasingCubicEaseOut,
            EEasingType.CubicEaseInOut => EasingPath.EasingCubicEaseInOut,
            EEasingType.CircEaseIn => EasingPath.EasingCircEaseIn,
            EEasingType.CircEaseOut => EasingPath.EasingCircEaseOut,
            _ => EasingPath.EasingLinear,
        };
    }
}
