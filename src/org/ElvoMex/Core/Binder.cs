using System;
using System.Collections.Generic;
using org.ElvoMex.Core.FiniteStateMachine;
using org.ElvoMex.Core.Model;

namespace org.ElvoMex.Core
{
    /// <summary>
    /// A component bound to a model: that of the nearest scope on its object or a parent, else
    /// the scene model. AutoBind handlers are bound on that model and unbound when the component
    /// is destroyed. BindOnStart runs after the start handlers.
    /// </summary>
    public class Binder : MonoBehaviourTool
    {
        private readonly List<(DynamicModel model, string ev, Delegate handler)> _bound =
            new List<(DynamicModel, string, Delegate)>();

        protected DynamicModel Model => GetComponentInParent<IBinderScope>()?.Model ?? Settings.Model.Current;

        /// <summary>
        /// The nearest scope's FSM, read at call time; with no scope, the scene FSM.
        /// </summary>
        protected virtual FSM Fsm => GetComponentInParent<BinderScope>()?.Fsm ?? SolreTec.Settings.Fsm;

        protected override void Start()
        {
            base.Start();
            BindOnStart();
        }

        protected virtual void BindOnStart()
        {
        }

        protected void AutoBind(string ev, DEventMethod handler) => Bound(ev, handler).Bind(ev, handler);
        protected void AutoBind<T>(string ev, DEventMethod<T> handler) => Bound(ev, handler).Bind(ev, handler);
        protected void AutoBind<T1, T2>(string ev, DEventMethod<T1, T2> handler) => Bound(ev, handler).Bind(ev, handler);
        protected void AutoBind<T1, T2, T3>(string ev, DEventMethod<T1, T2, T3> handler) => Bound(ev, handler).Bind(ev, handler);

        private EventManager Bound(string ev, Delegate handler)
        {
            var model = Model;
            _bound.Add((model, ev, handler));
            return model.EventManager;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            foreach (var (model, ev, handler) in _bound) model.EventManager.Remove(ev, handler);
            _bound.Clear();
        }
    }

    /// <summary>
    /// A scope with a model and an FSM of its own, for the Binders on its object and below. The
    /// FSM starts empty, so events sent before a game sets its own go nowhere.
    /// </summary>
    public class BinderScope : MonoBehaviourTool, IBinderScope
    {
        public DynamicModel Model { get; } = new DynamicModel();
        public FSM Fsm { get; set; } = new FSM();
    }
}
