/*
 * Appends eased tween steps to a CPath. The path supplies progress from 0 to 1, a curve reshapes
 * it, and Ease maps the result onto the from–to range.
 */
using System;

namespace org.ElvoMex.Core.Path
{
    /// <summary>
    /// Tween steps: each appends a step of duration seconds that calls updateAction with a value
    /// going from from to to along its easing curve, ending exactly on to.
    /// </summary>
    public static class EasingPath
    {
        public static CPath EasingLinear(this CPath path, float duration, float from, float to, Action<float> updateAction) =>
            Ease(path, duration, from, to, updateAction, t => t);

        public static CPath EasingQuadEaseIn(this CPath path, float duration, float from, float to, Action<float> updateAction) =>
            Ease(path, duration, from, to, updateAction, t => t * t);

        /// <summary>
        /// The two quadratic halves meet at t = 0.5 with value 0.5; for example, t = 0.25 gives
        /// 0.125 and t = 0.75 gives 0.875.
        /// </summary>
        public static CPath EasingQuadEaseInOut(this CPath path, float duration, float from, float to, Action<float> updateAction) =>
            Ease(path, duration, from, to, updateAction, t => t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t);

        public static CPath EasingCubicEaseIn(this CPath path, float duration, float from, float to, Action<float> updateAction) =>
            Ease(path, duration, from, to, updateAction, t => t * t * t);

        /// <summary>
        /// Starts fast and slows down: t = 0.5 already gives 0.875.
        /// </summary>
        public static CPath EasingCubicEaseOut(this CPath path, float duration, float from, float to, Action<float> updateAction) =>
            Ease(path, duration, from, to, updateAction, t => (t - 1) * (t - 1) * (t - 1) + 1);

        /// <summary>
        /// For example, t = 0.25 gives 0.0625 and t = 0.75 gives 0.9375.
        /// </summary>
        public static CPath EasingCubicEaseInOut(this CPath path, float duration, float from, float to, Action<float> updateAction) =>
            Ease(path, duration, from, to, updateAction, t => t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1);

        /// <summary>
        /// A quarter-circle curve that stays low early on; t = 0.5 gives about 0.134.
        /// </summary>
        public static CPath EasingCircEaseIn(this CPath path, float duration, float from, float to, Action<float> updateAction) =>
            Ease(path, duration, from, to, updateAction, t => 1 - MathF.Sqrt(1 - t * t));

        public static CPath EasingCircEaseOut(this CPath path, float duration, float from, float to, Action<float> updateAction) =>
            Ease(path, duration, from, to, updateAction, t => MathF.Sqrt(1 - (t - 1) * (t - 1)));

        /// <summary>
        /// With from 10 and to 30, a curve value of 0.5 gives 20. A from above to counts downward,
        /// and a duration of zero or less yields to on the step's first update.
        /// </summary>
        private static CPath Ease(CPath path, float duration, float from, float to, Action<float> update, Func<float, float> curve) =>
            path.Tween(duration, t => update(from + (to - from) * curve(t)));
    }
}
