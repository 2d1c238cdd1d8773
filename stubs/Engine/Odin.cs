// Stand-ins for Odin (Sirenix.Serialization, Sirenix.Utilities, Sirenix.OdinInspector),
// NaughtyAttributes and DOTween: Odin's serialization here has nothing beyond Unity's to carry,
// so its calls do nothing, and the other namespaces only need to exist.
using UnityEngine;

namespace Sirenix.Serialization
{
    public struct SerializationData
    {
    }

    public interface ISupportsPrefabSerialization
    {
        SerializationData SerializationData { get; set; }
    }

    public static class UnitySerializationUtility
    {
        public static void SerializeUnityObject(Object unityObject, ref SerializationData data)
        {
        }

        public static void DeserializeUnityObject(Object unityObject, ref SerializationData data)
        {
        }
    }
}

namespace Sirenix.Utilities
{
    public static class UnityExtensions
    {
        /// <summary>
        /// True for null and for a destroyed object.
        /// </summary>
        public static bool SafeIsUnityNull(this Object obj) => obj == null;
    }
}

namespace Sirenix.OdinInspector
{
    internal static class Anchor
    {
    }
}

namespace NaughtyAttributes
{
    internal static class Anchor
    {
    }
}

namespace DG.Tweening
{
    internal static class Anchor
    {
    }
}
