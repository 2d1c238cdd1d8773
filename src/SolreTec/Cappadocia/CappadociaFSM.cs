/*
 * Sets up and runs the per-player state machine for the game. Start finds the parent
 * BinderScopeExt and points an optional Canvas at a camera in the parent's hierarchy. It then
 * replaces any machine already on the scope with a new one holding the game states plus the shared
 * lobby and error states, subscribes to this player's server responses, and starts in "Init".
 * Update then advances the machine by each frame's delta time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using og = org.ElvoMex.Core;
using ogs = org.ElvoMex.Core.Settings;
using SolreTec.Cappadocia.States;
using ZalmeNo.Internal.Proto.QuadaNia.MiniApps;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace SolreTec.Cappadocia
{
    public class CappadociaFSM : MonoBehaviour
    {
        [NonSerialized]
        private BinderScopeExt m_scope;
        /// <summary>
        /// Found on first use and cached; Start throws if no parent carries one, because every
        /// state is built with it.
        /// </summary>
        private BinderScopeExt scope
        {
            get
            {
                if (m_scope == null)
                {
                    m_scope = GetComponentInParent<BinderScopeExt>();
                }

                return m_scope;
            }

        }

        void Start()
        {

            if (scope == null)
            {
                throw new ArgumentNullException("Scope for FSM of " + gameObject.name + " is not found!");
            }

            Canvas c = null;

            if (TryGetComponent(out c))
            {
                c.renderMode = RenderMode.ScreenSpaceCamera;
                // Searches the parent's children, inactive ones included, so the canvas renders
                // through the camera in this player's own hierarchy.
                c.worldCamera = transform.parent.GetComponentInChildren<Camera>(true);
            }

            // Disposes a machine left on the scope by an earlier instance before replacing it.
            scope.Fsm?.Dispose();
            scope.Fsm = new og.FiniteStateMachine.FSM();
            scope.Fsm.Add(new InitState(scope.PlayerIndex, scope), "");
            scope.Fsm.Add(new ReadyState(scope.PlayerIndex, scope), "");
            scope.Fsm.Add(new BetAwaitState(scope.PlayerIndex, scope), "");
            scope.Fsm.Add(new FlyState(scope.PlayerIndex, scope), "");
            scope.Fsm.Add(new TakeAwaitState(scope.PlayerIndex, scope), "");
            scope.Fsm.Add(new TakeState(scope.PlayerIndex, scope), "");
            scope.Fsm.Add(new FailState(scope.PlayerIndex, scope), "");

            scope.Fsm.Add(new CommonStates.ToLobbyState(scope.PlayerIndex, scope), "");
            scope.Fsm.Add(new CommonStates.OnErrorState(scope.PlayerIndex, scope), "");

            // The event name includes the player index, so player 2 listens to
            // "OnP2SplitPilotResponseChanged" and each machine sees only its own responses.
            // OnDestroy unbinds the same name.
            ogs.Model.EventManager.Bind<PClientResponse>("OnP" + scope.PlayerIndex + "SplitPilotResponseChanged", OnNewResponse);

            // Started only after every state is added and the response binding is in place.
            scope.Fsm.Start("Init");

            og.Log.Info("Start " + GetType().Name + " on player " + scope.PlayerIndex);
        }

        private void OnDestroy() {
            ogs.Model.EventManager.UnBind<PClientResponse>("OnP" + scope.PlayerIndex + "SplitPilotResponseChanged", OnNewResponse);
        }

        private void OnNewResponse(PClientResponse res) {
            ServerToClient.Upd_PilotState(scope.PlayerIndex, res);
        }

        // Update is called once per frame
        void Update()
        {
            scope.Fsm.DoUpdate(Time.deltaTime);
        }
    }
}
