// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject): a working hierarchy with active flags, components found by
// type, the lifecycle messages found by reflection, deferred Destroy and Instantiate by deep clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        internal bool Destroyed { get; set; }

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Destroyed;

        /// <summary>
        /// A destroyed object compares equal to null and is false, as in Unity.
        /// </summary>
        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object x, Object y) => IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        /// <summary>
        /// Clones the original's whole GameObject tree. The clone is parented before its Awake
        /// runs, and Awake and OnEnable of its active objects have run when this returns.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            Cloner.Clone(original, parent, worldPositionStays, root => { });

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Cloner.Clone(original, parent, false, root => root.transform.SetPositionAndRotation(position, rotation));

        /// <summary>
        /// The object goes at the end of the frame: it keeps working until then.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) EngineHost.DestroyLater(obj);
        }

        /// <summary>
        /// Scenes are not unloaded here, so every object already survives a scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject?.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.Components.OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        /// <summary>
        /// Looks at this object first, then up through its parents.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }

            return default;
        }

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.InTree(includeInactive).OfType<T>().ToArray();
        public Component[] GetComponentsInChildren(Type t) => gameObject.InTree(false).Where(t.IsInstanceOfType).ToArray();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        internal void SetEnabledQuietly(bool value) => _enabled = value;

        /// <summary>
        /// On an active object, enabling runs OnEnable and disabling runs OnDisable.
        /// </summary>
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && this is MonoBehaviour mb)
                {
                    if (value) mb.Enabled();
                    else mb.Disabled();
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator Routine;
        internal Coroutine(IEnumerator routine) => Routine = routine;
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        private readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal bool Awoken { get; private set; }

        internal bool Started { get; set; }

        /// <summary>
        /// The parameterless method of that name on the runtime type or a base, private ones
        /// included; null when there is none.
        /// </summary>
        internal static MethodInfo Find(Type type, string name)
        {
            lock (Methods)
            {
                if (Methods.TryGetValue((type, name), out var found)) return found;
                for (var t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                }

                return Methods[(type, name)] = found;
            }
        }

        internal void Send(string message) => Find(GetType(), message)?.Invoke(this, null);

        internal void Activated()
        {
            if (!Awoken)
            {
                Awoken = true;
                EngineHost.Guard(this, "Awake");
            }

            if (enabled && !Destroyed && gameObject.activeInHierarchy) Enabled();
        }

        internal void Enabled() => EngineHost.Guard(this, "OnEnable");

        internal void Disabled()
        {
            _coroutines.Clear();
            EngineHost.Guard(this, "OnDisable");
        }

        public void Invoke(string methodName, float time) => EngineHost.Schedule(this, methodName, time, () => Send(methodName));
        public void CancelInvoke() => EngineHost.Cancel(this, null);
        public void CancelInvoke(string methodName) => EngineHost.Cancel(this, methodName);

        /// <summary>
        /// Runs the routine up to its first yield now, then one step a frame after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            if (routine.MoveNext()) _coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => _coroutines.Remove(routine);
        public void StopAllCoroutines() => _coroutines.Clear();

        internal void StepCoroutines()
        {
            foreach (var coroutine in _coroutines.ToArray())
            {
                if (_coroutines.Contains(coroutine) && !coroutine.Routine.MoveNext()) _coroutines.Remove(coroutine);
            }
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Creates the asset and runs its Awake, as Unity does.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            var asset = new T { name = typeof(T).Name };
            MonoBehaviour.Find(typeof(T), "Awake")?.Invoke(asset, null);
            return asset;
        }
    }

    public sealed class GameObject : Object
    {
        private bool _activeSelf = true;
        internal readonly List<Component> Components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// A new object is active and at the root; each listed component is added in order.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            Components.Add(transform);
            EngineHost.Register(this);
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform { get; }
        public bool activeSelf => _activeSelf;
        internal void SetActiveQuietly(bool value) => _activeSelf = value;
        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Components that the type requires are added first. On an active object the new
        /// component's Awake and OnEnable run before this returns.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!Components.Any(require.Type.IsInstanceOfType)) AddComponent(require.Type);
            }

            var component = Create(type);
            if (activeInHierarchy && component is MonoBehaviour mb) mb.Activated();
            return component;
        }

        internal Component Create(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Components.Add(component);
            return component;
        }

        /// <summary>
        /// Becoming active in the hierarchy runs Awake (the first time) and OnEnable down the
        /// tree; becoming inactive runs OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            var was = activeInHierarchy;
            _activeSelf = value;
            EngineHost.Cascade(this, was);
        }

        /// <summary>
        /// This object's components and those below it, depth first.
        /// </summary>
        internal IEnumerable<Component> InTree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var component in Components.ToArray()) yield return component;
            foreach (var child in transform.Children.ToArray())
            foreach (var component in child.gameObject.InTree(includeInactive))
                yield return component;
        }
    }
}
