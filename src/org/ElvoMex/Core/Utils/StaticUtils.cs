using UnityEngine;

namespace org.ElvoMex.Core.Utils
{
    public static class StaticUtils
    {
        /// <summary>
        /// The colour with its alpha replaced.
        /// </summary>
        public static Color SetA(this Color c, float a) => new Color(c.r, c.g, c.b, a);
    }
}
