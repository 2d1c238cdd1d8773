using System;
using System.Collections.Generic;
using org.ElvoMex.Core.Path;
using UnityEngine;

namespace org.ElvoMex.Core
{
    /// <summary>
    /// A component whose lifecycle handlers are registered, usually in the constructor: each
    /// runs in the lifecycle method of its kind, in the order added. Update runs the update
    /// handlers, the loops and one-shots on Time.deltaTime, then the paths; an override that
    /// skips base.Update skips them all.
    /// </summary>
    public class MonoBehaviourTool : MonoBehaviourPath
    {
        private readonly List<Action> _awake = new List<Action>();
        private readonly List<Action> _start = new List<Action>();
        private readonly List<Action> _update = new List<Action>();
        private readonly List<Action<float>> _updateDelta = new List<Action<float>>();
        private readonly List<Action> _enable = new List<Action>();
        private readonly List<Action> _disable = new List<Action>();
        private readonly List<Action> _destroy = new List<Action>();
        private readonly List<Timer> _timers = new List<Timer>();

        protected void AddAwake(Action action) => _awake.Add(action);
        protected void AddStart(Action action) => _start.Add(action);
        protected void AddUpdate(Action action) => _update.Add(action);
        protected void AddUpdate(Action<float> action) => _updateDelta.Add(action);
        protected void AddEnable(Action action) => _enable.Add(action);
        protected void AddDisable(Action action) => _disable.Add(action);
        protected void AddDestroy(Action action) => _destroy.Add(action);

        /// <summary>
        /// Runs the action delay seconds from the first update (a negative delay counts as 0),
        /// then every interval seconds.
        /// </summary>
        protected void AddLoop(Action action, float interval, float delay = 0) =>
            _timers.Add(new Timer { Action = action, Interval = interval, Left = Math.Max(0, delay), Repeat = true });

        protected void AddOne(Action action, float delay) =>
            _timers.Add(new Timer { Action = action, Left = delay });

        protected virtual void Awake() => Run(_awake);
        protected virtual void Start() => Run(_start);

        protected virtual void OnEnable() => Run(_enable);

        protected virtual void OnDisable() => Run(_disable);
        protected virtual void OnDestroy() => Run(_destroy);

        protected override void Update()
        {
            Run(_update);
            foreach (var action in _updateDelta.ToArray()) action(Time.deltaTime);
            foreach (var timer in _timers.ToArray())
            {
                if ((timer.Left -= Time.deltaTime) > 0) continue;
                if (timer.Repeat) timer.Left += Math.Max(timer.Interval, Time.deltaTime);
                else _timers.Remove(timer);
                timer.Action();
            }

            UpdatePaths(Time.deltaTime);
        }

        private static void Run(List<Action> actions)
        {
            foreach (var action in actions.ToArray()) action();
        }

        private class Timer
        {
            public Action Action;
            public float Interval;
            public float Left;
            public bool Repeat;
        }
    }
}
