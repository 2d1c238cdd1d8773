using System;
using System.Collections.Generic;

namespace org.ElvoMex.Core.FiniteStateMachine
{
    /// <summary>
    /// A state machine whose states are keyed by their StateName. Change is synchronous: the old
    /// state exits, the new one becomes current, then its enter handlers run. Events and time
    /// reach the current state only.
    /// </summary>
    public class FSM : IDisposable
    {
        private readonly Dictionary<string, FSMState> _states = new Dictionary<string, FSMState>();
        private FSMState _current;
        private bool _disposed;

        public string Name { get; set; }

        /// <summary>
        /// The group name is accepted and not used.
        /// </summary>
        public void Add(FSMState state, string group = null)
        {
            state.Parent = this;
            _states[state.StateName] = state;
        }

        public bool ContainsState(string stateName) => _states.ContainsKey(stateName);

        public void Start(string stateName) => Change(stateName, true);

        /// <summary>
        /// A change to the current state re-enters it only when reEnter is set.
        /// </summary>
        public void Change(string stateName, bool reEnter = false)
        {
            if (_disposed) return;
            if (!_states.TryGetValue(stateName, out var next))
                throw new ArgumentException($"FSM {Name} has no state '{stateName}'");
            if (next == _current && !reEnter) return;
            _current?.Exit();
            _current = next;
            next.Enter();
        }

        /// <summary>
        /// Exits and enters the current state again, re-arming its timers.
        /// </summary>
        public void ReEnter()
        {
            if (_current != null) Change(_current.StateName, true);
        }

        public void DoUpdate(float deltaTime)
        {
            if (!_disposed) _current?.Tick(deltaTime);
        }

        public void Invoke(string ev, params object[] args)
        {
            if (!_disposed) _current?.Events.Invoke(ev, args);
        }

        internal bool IsCurrent(FSMState state) => !_disposed && _current == state;

        /// <summary>
        /// Stops the machine: later changes, events and updates do nothing.
        /// </summary>
        public void Dispose()
        {
            _current?.Exit();
            _current = null;
            _disposed = true;
            _states.Clear();
        }
    }
}
