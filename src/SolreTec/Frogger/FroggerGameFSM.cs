/*
 * Builds and runs the per-player state machine for the frog road game. On Start it finds the
 * enclosing BinderScopeExt and points any attached Canvas at a camera found under the parent. It
 * then disposes any state machine already stored in the scope, registers eleven states, publishes
 * the GameLogic reference in the model and starts in "Init". Each frame, Update advances that
 * machine by the frame's delta time, so Start must have succeeded before updates do anything.
 */
using System;
using SolreTec.CommonStates;
using SolreTec.Frogger.Components;
using SolreTec.Frogger.States;
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
using UnityEngine;
using UnityEngine.UI;

namespace SolreTec.Frogger
{
    public class FroggerGameFSM : MonoBehaviour
    {
        /// <summary>
        /// Cached scope lookup, marked NonSerialized so Unity does not persist it; the scope
        /// property fills it lazily.
        /// </summary>
        [NonSerialized] private BinderScopeExt m_scope;

        /// <summary>
        /// Shortcut to scope
        /// </summary>
        private BinderScopeExt scope
        {
            get
            {
                // The parent hierarchy is searched only while nothing is cached, so a missing
                // scope is searched for again on every access until one exists.
                if (m_scope == null)
                {
                    m_scope = GetComponentInParent<BinderScopeExt>();
                }

                return m_scope;
            }
        }

        public GameLogic LogicInstance;

        /// <summary>
        /// Initialization of states
        /// </summary>
        private void Start()
        {
            if (scope == null)
            {
                // None of the states can be built without a scope, so Start stops here.
                throw new ArgumentNullException("Scope for FSM of " + gameObject.name + " is not found!");
            }

            if (TryGetComponent<Canvas>(out var canvas))
            {
                canvas.renderMode = RenderMode.ScreenSpaceCamera;
                // The true argument includes inactive objects, so a camera that is currently
                // disabled can still be chosen.
                canvas.worldCamera = transform.parent.GetComponentInChildren<Camera>(true);
            }


            // Disposing the previous machine before replacing it keeps a second Start on the same
            // scope from leaving the old states alive alongside the new ones.
            scope.Fsm?.Dispose();

            scope.Fsm = new FSM();

            scope.Fsm.Add(new InitState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new ReadyState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new BetAwaitState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new AwaitJumpState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new JumpState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new TakeAwaitState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new TakeState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new FailState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new GameWinState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new ToLobbyState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new OnErrorState(scope.PlayerIndex, scope));
            // Stored before Start is called, so every state from "Init" onward can read the logic
            // instance from the model.
            scope.Model.Set("GameLogicInstance", LogicInstance);

            // The names given to Start and Change must match each state's StateName exactly.
            scope.Fsm.Start("Init");
            Log.Info($"Start {GetType().Name} on player {scope.PlayerIndex}");
        }

        /// <summary>
        /// Just updating state machine
        /// </summary>
        private void Update()
        {
            scope.Fsm.DoUpdate(Time.deltaTime);
        }
    }
}
