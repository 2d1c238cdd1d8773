// The host side of the Unity stand-in, the part the engine itself would play: the frame loop that
// sends the lifecycle messages, timers for Invoke and animation events, the main-thread queue,
// per-frame pollers, deferred Destroy, and the console commands that feed the input stand-ins.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly List<GameObject> All = new List<GameObject>();
        private static readonly List<Object> ToDestroy = new List<Object>();
        private static readonly List<Timer> Timers = new List<Timer>();
        private static readonly List<Func<bool>> Pollers = new List<Func<bool>>();
        private static readonly ConcurrentQueue<Action> MainThread = new ConcurrentQueue<Action>();
        private static readonly ConcurrentQueue<string> ConsoleLines = new ConcurrentQueue<string>();
        private static readonly Dictionary<string, (string usage, Action<string[]> run)> Commands =
            new Dictionary<string, (string, Action<string[]>)>();

        /// <summary>
        /// Runs at the end of every frame, after LateUpdate and the destroys.
        /// </summary>
        public static event Action FrameEnded;

        static EngineHost()
        {
            AddCommand("key", "key F1: presses a keyboard key for one frame", Input.Press);
            Rewired.ReInput.AddCommands();
            MultiMouse.MouseInput.AddCommands();
        }

        internal static void Register(GameObject go)
        {
            lock (All) All.Add(go);
        }

        /// <summary>
        /// Queues an action for the main thread; the next frame runs it first thing.
        /// </summary>
        public static void Post(Action action) => MainThread.Enqueue(action);

        /// <summary>
        /// Calls fn every frame until it returns false.
        /// </summary>
        public static void AddPoller(Func<bool> poller) => Pollers.Add(poller);

        /// <summary>
        /// Runs one frame of dt seconds.
        /// </summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            // As in Unity, the behaviours made since the last frame start before this frame's
            // updates, where the main-thread queue runs; those made from here on start next frame.
            var behaviours = Live().ToList();
            foreach (var b in behaviours.Where(b => !b.Started))
            {
                b.Started = true;
                Guard(b, "Start");
            }

            while (MainThread.TryDequeue(out var action)) Guard(action);
            if (ConsoleLines.TryDequeue(out var line)) Command(line);
            foreach (var poller in Pollers.ToArray())
            {
                if (!poller()) Pollers.Remove(poller);
            }

            foreach (var b in behaviours.Where(IsLive)) Guard(b, "Update");
            foreach (var timer in Timers.ToArray())
            {
                if ((timer.Left -= dt) > 0 || !Timers.Remove(timer)) continue;
                if (!timer.Owner.Destroyed) Guard(timer.Run);
            }

            foreach (var b in behaviours.Where(IsLive)) Guard(b.StepCoroutines);
            foreach (var b in behaviours.Where(IsLive)) Guard(b, "LateUpdate");
            Canvas.RaiseWillRenderCanvases();
            DestroyQueued();
            Guard(() => FrameEnded?.Invoke());
            Input.EndFrame();
        }

        /// <summary>
        /// Runs frames at a steady rate until the process ends.
        /// </summary>
        public static void Run(int framesPerSecond)
        {
            var dt = 1f / framesPerSecond;
            var clock = Stopwatch.StartNew();
            for (long frame = 1; ; frame++)
            {
                Frame(dt);
                var wait = (int)(frame * 1000 / framesPerSecond - clock.ElapsedMilliseconds);
                if (wait > 0) Thread.Sleep(wait);
            }
        }

        /// <summary>
        /// Reads console lines on a thread of their own and runs them as commands on the main
        /// thread, one a frame, so a press and a release typed together are two frames apart.
        /// </summary>
        public static void ReadConsole(TextReader reader)
        {
            new Thread(() =>
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    ConsoleLines.Enqueue(line);
                }
            }) { IsBackground = true, Name = "console" }.Start();
        }

        public static void AddCommand(string name, string usage, Action<string[]> run) => Commands[name] = (usage, run);

        /// <summary>
        /// Runs one console line: its first word names the command, the rest are its arguments.
        /// "help" lists the commands.
        /// </summary>
        public static void Command(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            if (Commands.TryGetValue(words[0].ToLowerInvariant(), out var command))
            {
                try
                {
                    command.run(words.Skip(1).ToArray());
                }
                catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
                {
                    Debug.LogWarning($"usage: {command.usage}");
                }
            }
            else
            {
                Debug.Log("commands:\n" + string.Join("\n", Commands.Values.Select(c => "  " + c.usage)));
            }
        }

        private static IEnumerable<MonoBehaviour> Live()
        {
            GameObject[] all;
            lock (All) all = All.ToArray();
            return all.Where(go => !go.Destroyed && go.activeInHierarchy)
                .SelectMany(go => go.Components.OfType<MonoBehaviour>().ToArray()).Where(IsLive);
        }

        internal static T FindFirst<T>() where T : Behaviour
        {
            GameObject[] all;
            lock (All) all = All.ToArray();
            return all.Where(go => !go.Destroyed && go.activeInHierarchy).SelectMany(go => go.Components.OfType<T>()).FirstOrDefault(c => c.enabled);
        }

        private static bool IsLive(MonoBehaviour b) => !b.Destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Guard(MonoBehaviour b, string message) => Guard(() => b.Send(message));

        /// <summary>
        /// An exception from the project's code is logged and the frame goes on, as in Unity.
        /// </summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                Debug.LogError(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// After go or its parents changed, runs Awake and OnEnable, or OnDisable, on the part of
        /// the tree whose active state changed.
        /// </summary>
        internal static void Cascade(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy == wasActive) return;
            foreach (var b in ActiveBranch(go).ToArray())
            {
                if (wasActive)
                {
                    if (b.enabled) b.Disabled();
                }
                else
                {
                    b.Activated();
                }
            }
        }

        private static IEnumerable<MonoBehaviour> ActiveBranch(GameObject go)
        {
            foreach (var b in go.Components.OfType<MonoBehaviour>().ToArray()) yield return b;
            foreach (var child in go.transform.Children.ToArray())
            {
                if (!child.gameObject.activeSelf) continue;
                foreach (var b in ActiveBranch(child.gameObject)) yield return b;
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (!ToDestroy.Contains(obj)) ToDestroy.Add(obj);
        }

        private static void DestroyQueued()
        {
            while (ToDestroy.Count > 0)
            {
                var obj = ToDestroy[0];
                ToDestroy.RemoveAt(0);
                if (obj.Destroyed) continue;
                if (obj is GameObject go) DestroyTree(go);
                else if (obj is Component c) DestroyComponent(c);
                else obj.Destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                foreach (var b in ActiveBranch(go).ToArray())
                {
                    if (b.enabled) b.Disabled();
                }
            }

            go.transform.parent?.Children.Remove(go.transform);
            Tear(go);
        }

        private static void Tear(GameObject go)
        {
            foreach (var child in go.transform.Children.ToArray()) Tear(child.gameObject);
            foreach (var c in go.Components.ToArray()) Finish(c);
            go.Destroyed = true;
            lock (All) All.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b && b.enabled && b.gameObject.activeInHierarchy) b.Disabled();
            Finish(c);
            c.gameObject.Components.Remove(c);
        }

        /// <summary>
        /// OnDestroy runs only on what had its Awake.
        /// </summary>
        private static void Finish(Component c)
        {
            if (c is MonoBehaviour b && b.Awoken) Guard(b, "OnDestroy");
            Timers.RemoveAll(t => ReferenceEquals(t.Owner, c));
            c.Destroyed = true;
        }

        internal static void Schedule(Object owner, string name, float delay, Action run) =>
            Timers.Add(new Timer { Owner = owner, Name = name, Left = delay, Run = run });

        /// <summary>
        /// Cancels the owner's timers of that name, or all of them when name is null.
        /// </summary>
        internal static void Cancel(Object owner, string name) =>
            Timers.RemoveAll(t => ReferenceEquals(t.Owner, owner) && (name == null || t.Name == name));

        private class Timer
        {
            public Object Owner;
            public string Name;
            public float Left;
            public Action Run;
        }
    }
}
