// Stand-ins for Unity's engine services and data components (Time, Debug, Input, PlayerPrefs,
// Animator, AnimationCurve, Camera, Canvas, CanvasGroup, ParticleSystem, Material, Sprite, the
// inspector attributes): they hold their data and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to a log4net logger named "Unity" rather than to Unity's console and player
        /// log.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger("Unity");

        public static void Log(object message) => Logger.Info(message);
        public static void LogWarning(object message) => Logger.Warn(message);
        public static void LogError(object message) => Logger.Error(message);
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these two keys are defined here, while Unity's enum lists every key. Any other name
        /// given to the key command fails to parse.
        /// </summary>
        None = 0,
        F1 = 282,
    }

    /// <summary>
    /// Keys come from the console command "key NAME" and count as pressed for that frame.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);

        internal static void Press(string[] args) => Down.Add(Enum.Parse<KeyCode>(args[0], true));
        internal static void EndFrame() => Down.Clear();
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public static void SetString(string key, string value) => Values[key] = value;

        /// <summary>
        /// Nothing is written here, unlike Unity, which writes the stored values to disk.
        /// </summary>
        public static void Save()
        {
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value, float inTangent = 0, float outTangent = 0)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        public Keyframe[] keys { get; set; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, slope), new Keyframe(timeEnd, valueEnd, slope, 0));
        }

        /// <summary>
        /// Hermite interpolation between the keys around time, using their tangents; outside the
        /// keys the curve holds the first or last value.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            var last = keys[^1];
            if (time >= last.time) return last.value;
            var i = 1;
            while (keys[i].time < time) i++;
            var k0 = keys[i - 1];
            var k1 = keys[i];
            var dt = k1.time - k0.time;
            var t = (time - k0.time) / dt;
            var t2 = t * t;
            var t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * k0.value + (t3 - 2 * t2 + t) * dt * k0.outTangent
                   + (-2 * t3 + 3 * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
        }
    }

    /// <summary>
    /// Holds states, triggers and parameters. Because in Unity the animation events live in the
    /// clips, the scene says here which events a state, trigger or bool leads to: Play(state),
    /// SetTrigger(name) and SetBool(name, value) fire the events registered under state, name
    /// and "name=value", after each event's delay, on the components of this object.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        public List<AnimationEvent> events = new List<AnimationEvent>();

        public string State { get; private set; }

        public void AddEvent(string on, string method, float delay = 0, object argument = null) =>
            events.Add(new AnimationEvent { on = on, method = method, delay = delay, argument = argument });

        public void Play(string stateName)
        {
            State = stateName;
            Fire(stateName);
        }

        public void SetTrigger(string name) => Fire(name);

        public void SetBool(string name, bool value)
        {
            if (_parameters.TryGetValue(name, out var old) && old is bool b && b == value) return;
            _parameters[name] = value;
            Fire($"{name}={(value ? "true" : "false")}");
        }

        public void SetFloat(string name, float value) => _parameters[name] = value;

        private void Fire(string on)
        {
            foreach (var e in events.Where(e => e.on == on))
            {
                EngineHost.Schedule(this, null, e.delay, () => Call(e));
            }
        }

        private void Call(AnimationEvent e)
        {
            if (!gameObject.activeInHierarchy) return;
            foreach (var b in gameObject.Components.OfType<MonoBehaviour>().ToArray())
            {
                var method = b.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == e.method && m.GetParameters().Length == (e.argument == null ? 0 : 1));
                method?.Invoke(b, e.argument == null ? null : new[] { e.argument });
            }
        }

        [Serializable]
        public class AnimationEvent
        {
            public string on;
            public string method;
            public float delay;
            public object argument;
        }
    }

    public sealed class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        /// <summary>
        /// The first live camera; screen space is world space here.
        /// </summary>
        public static Camera main => EngineHost.FindFirst<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2,
    }

    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();

        public static event WillRenderCanvases willRenderCanvases;

        public Camera worldCamera { get; set; }
        public RenderMode renderMode { get; set; }

        internal static void RaiseWillRenderCanvases() => willRenderCanvases?.Invoke();
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        internal float rateOverTimeMultiplier { get; set; } = 1;
        internal float simulationSpeed { get; set; } = 1;

        public EmissionModule emission => new EmissionModule(this);
        public MainModule main => new MainModule(this);

        /// <summary>
        /// The forms without an argument affect only this system here. In Unity they include the
        /// child systems as well.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => ForTree(withChildren, ps => ps.Play());
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => ForTree(withChildren, ps => ps.Stop());

        /// <summary>
        /// No particles exist here, so there is nothing to remove; Unity removes the live
        /// particles.
        /// </summary>
        public void Clear()
        {
        }

        private void ForTree(bool withChildren, Action<ParticleSystem> act)
        {
            foreach (var ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) act(ps);
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;
            internal EmissionModule(ParticleSystem system) => _system = system;

            public float rateOverTimeMultiplier
            {
                set => _system.rateOverTimeMultiplier = value;
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) => _system = system;

            public float simulationSpeed
            {
                set => _system.simulationSpeed = value;
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, int> _ints = new Dictionary<string, int>();

        public Material()
        {
        }

        public Material(Material source)
        {
            if (source == null) return;
            foreach (var pair in source._ints) _ints[pair.Key] = pair.Value;
        }

        public void SetInt(string name, int value) => _ints[name] = value;
    }

    public sealed class Sprite : Object
    {
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored and the result is always true, since screen space is world
            // space here. Unity projects the point through the camera and returns false when the
            // ray misses the rectangle's plane.
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    [Flags]
    public enum DrivenTransformProperties
    {
        None = 0,
        Scale = 0x7000,
    }

    public struct DrivenRectTransformTracker
    {
        public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
        {
        }

        public void Clear()
        {
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        /// <summary>
        /// The height is dropped here, unlike Unity, which keeps it in the attribute's height field
        /// for the inspector.
        /// </summary>
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here, unlike Unity, which keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) => Type = requiredComponent;
        internal Type Type { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteAlways : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.Rendering
{
    public enum CompareFunction
    {
        NotEqual = 6,
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// Loading a scene only records it as the active one and logs it: the scene's objects are
    /// built in code.
    /// </summary>
    public static class SceneManager
    {
        private static Scene _active = new Scene { name = "GAME_MiniApps" };

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(string sceneName)
        {
            Debug.Log($"load scene {sceneName}");
            // The new scene is active as soon as this returns. Unity switches on the next frame,
            // so until then its GetActiveScene still gives the old scene.
            _active = new Scene { name = sceneName };
        }
    }
}

namespace UnityEngine.Networking
{
    internal static class Anchor
    {
    }
}

namespace UnityEngine.Assertions
{
    internal static class Anchor
    {
    }
}

namespace UnityEngine.Serialization
{
    internal static class Anchor
    {
    }
}
