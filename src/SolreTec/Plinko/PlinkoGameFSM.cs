/*
 * Builds and drives one player's Plinko state machine. On Start it finds the nearest
 * BinderScopeExt up the hierarchy and disposes any machine already stored on that scope. It then
 * registers the four game states plus the shared lobby and error states, puts the GameLogic
 * reference into the scope's model and starts in "Init". Each Update then advances that machine by
 * the frame's delta time, so Update relies on Start having already run.
 */
using System;
using org.ElvoMex.Core;
using SolreTec.Plinko.States;
using UnityEngine;
using FSM = org.ElvoMex.Core.FiniteStateMachine.FSM;

namespace SolreTec.Plinko
{
    /// <summary>
    /// Diag of global FSM transfers
    ///
    /// Init -> Ready -> BetAwait -> WheelSpin
    ///                     ^------------'
    /// </summary>
    public class PlinkoGameFSM: MonoBehaviour
    {
        [NonSerialized]
        private BinderScopeExt m_scope;


        /// <summary>
        /// Looks the scope up lazily and caches it; while the lookup returns null it is retried on
        /// every access.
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

        public GameLogic LogicInstance;

        private void Start()
        {
            if (scope == null)
            {
                throw new ArgumentNullException("Scope for FSM of " + gameObject.name + " is not found!");
            }
            if (TryGetComponent(out Canvas canvas))
            {
                canvas.renderMode = RenderMode.ScreenSpaceCamera;
                // The camera is taken from the parent's children, inactive ones included.
                canvas.worldCamera = transform.parent.GetComponentInChildren<Camera>(true);
            }

            scope.Fsm?.Dispose();
            scope.Fsm = new FSM();
            scope.Fsm.Add(new InitState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new ReadyState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new BetAwaitState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new WheelSpinState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new CommonStates.ToLobbyState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new CommonStates.OnErrorState(scope.PlayerIndex, scope));
            // Set before the machine starts, because InitState and BetAwaitState read
            // "GameLogicInstance" from the model.
            scope.Model.Set("GameLogicInstance", LogicInstance);
            scope.Fsm.Start("Init");
            
            Log.Info($"Start {GetType().Name} on player {scope.PlayerIndex}");
        }

        private void Update()
        {
            scope.Fsm.DoUpdate(Time.deltaTime);
        }
    }

}
