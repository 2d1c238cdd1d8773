// Instantiate for the Unity stand-in: a deep clone of a GameObject tree. Each component gets the
// values of its serialized fields (public or [SerializeField], not [NonSerialized]), with lists,
// arrays and [Serializable] objects copied, and references that point into the cloned tree
// pointed at the clone. The stand-ins' own components copy all their fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly object NotCopied = new object();
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static T Clone<T>(T original, Transform parent, bool worldPositionStays, Action<GameObject> place) where T : Object
        {
            // Only a GameObject or a component can be cloned here, and anything else throws
            // ArgumentException, whereas Unity's Instantiate also clones other objects such as a
            // ScriptableObject.
            var source = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new ArgumentException($"cannot instantiate {original}");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var (from, to) in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
            {
                CopyFields(from, to, from.GetType(), map);
            }

            if (parent != null)
            {
                root.transform.SetParentQuietly(parent);
                if (worldPositionStays) root.transform.SetPositionAndRotation(source.transform.position, source.transform.rotation);
            }

            place(root);
            EngineHost.Cascade(root, false);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActiveQuietly(source.activeSelf);
            map[source] = copy;
            var from = (RectTransform)source.transform;
            var to = (RectTransform)copy.transform;
            map[from] = to;
            // Only local position, rotation, scale, pivot and sizeDelta carry over to the copy's
            // transform, whereas Unity's Instantiate copies the whole transform, anchors included.
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.pivot = from.pivot;
            to.sizeDelta = from.sizeDelta;
            foreach (var component in source.Components.Where(c => !(c is Transform)))
            {
                var clone = copy.Create(component.GetType());
                if (component is Behaviour b) ((Behaviour)clone).SetEnabledQuietly(b.enabled);
                map[component] = clone;
            }

            foreach (var child in from.Children)
            {
                CopyTree(child.gameObject, map).transform.SetParentQuietly(to);
            }

            return copy;
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (var field in t.GetFields(Fields).Where(f => IsSerialized(f, t)))
                {
                    var value = Copy(field.GetValue(from), map, 0);
                    if (value != NotCopied) field.SetValue(to, value);
                }
            }
        }

        private static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        private static bool IsSerialized(FieldInfo f, Type declaring) =>
            IsEngine(declaring) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            || !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
               && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        private static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (depth > 10) return NotCopied;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType()!, array.Length);
                for (var i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
                return copy;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) copy.Add(Copy(item, map, depth + 1));
                return copy;
            }

            var system = type.Assembly == typeof(object).Assembly || type.Namespace?.StartsWith("System") == true;
            if (type.IsValueType && system) return value;
            if (!type.IsValueType && !IsEngine(type) && (system || !type.IsSerializable)) return NotCopied;
            var result = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
            CopyFields(value, result, type, map);
            return result;
        }
    }
}
