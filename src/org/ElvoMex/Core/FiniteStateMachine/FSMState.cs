using System;
using System.Collections.Generic;
using log4net;
using org.ElvoMex.Core.Model;

namespace org.ElvoMex.Core.FiniteStateMachine
{
    /// <summary>
    /// A state: enter handlers run on each entry in the order they were added, one-shot timers
    /// run once a visit and are cancelled on exit, and Bind handlers hear the FSM's events while
    /// the state is current.
    /// </summary>
    public abstract class FSMState
    {
        private readonly List<Action> _enter = new List<Action>();
        private readonly List<(Action action, float delay)> _ones = new List<(Action, float)>();
        private readonly List<Timer> _timers = new List<Timer>();
        private int _visit;

        protected ILog _log;

        protected FSMState()
        {
            _log = LogManager.GetLogger(GetType());
        }

        public abstract string StateName { get; }

        protected virtual DynamicModel Model => Settings.Model.Current;

        protected internal FSM Parent { get; internal set; }

        internal EventManager Events { get; } = new EventManager();

        protected void AddEnter(Action action) => _enter.Add(action);

        /// <summary>
        /// Added before the state is current, the action runs delay seconds after each entry.
        /// Added while it is current, it runs once, delay seconds from now, on this visit only.
        /// </summary>
        protected void AddOne(Action action, float delay)
        {
            if (Parent != null && Parent.IsCurrent(this)) _timers.Add(new Timer(action, delay));
            else _ones.Add((action, delay));
        }

        protected void Bind(string ev, DEventMethod handler) => Events.Bind(ev, handler);
        protected void Bind<T1, T2>(string ev, DEventMethod<T1, T2> handler) => Events.Bind(ev, handler);

        internal void Enter()
        {
            var visit = ++_visit;
            _log.Info($"-> {StateName}");
            _timers.Clear();
            foreach (var (action, delay) in _ones) _timers.Add(new Timer(action, delay));
            foreach (var action in _enter.ToArray())
            {
                action();
                if (visit != _visit || !Parent.IsCurrent(this)) return;
            }
        }

        internal void Exit()
        {
            _visit++;
            _timers.Clear();
        }

        internal void Tick(float deltaTime)
        {
            var visit = _visit;
            foreach (var timer in _timers.ToArray())
            {
                if (visit != _visit) return;
                timer.Left -= deltaTime;
                if (timer.Left > 0) continue;
                _timers.Remove(timer);
                timer.Action();
            }
        }

        private class Timer
        {
            public readonly Action Action;
            public float Left;

            public Timer(Action action, float left)
            {
                Action = action;
                Left = left;
            }
        }
    }
}
