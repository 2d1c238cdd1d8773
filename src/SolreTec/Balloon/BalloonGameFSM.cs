/*
 * Builds the balloon game's state machine for one player and drives it each frame. Start finds the
 * BinderScopeExt above this object and disposes any machine already stored on that scope. It then
 * registers the ten states with the scope's player index and starts at "Init". Update advances the
 * shared scope.Fsm by the frame time. States hand control to each other by name through
 * Parent.Change, so those names must match the registered StateName values.
 */
#region using
using System;
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
using SolreTec.Balloon.States;
using SolreTec.CommonStates;
using UnityEngine;
using UnityEngine.Rendering;
using Log = org.ElvoMex.Core.Log;
#endregion

namespace SolreTec.Balloon
{
    public class BalloonGameFSM : MonoBehaviour
    {
        [NonSerialized] private BinderScopeExt m_scope;

        /// <summary>
        /// Searched on first access and cached; while the search finds nothing, each access
        /// searches again.
        /// </summary>
        private BinderScopeExt scope
        {
            get
            {
                if (m_scope == null)
                {
                    m_scope = this.GetComponentInParent<BinderScopeExt>();
                }
                return m_scope;
            }
        }

        #region Init OffLine
        private void Start()
        {
            if (scope == null)
            {
                throw new ArgumentNullException($"{"Scope for FSM of"} {gameObject.name} {"is not found!"}");
            }

            // A Canvas on this object is switched to camera space, using the first Camera under
            // the parent, inactive ones included.
            if(TryGetComponent(out Canvas canvas))
            {
                canvas.renderMode = RenderMode.ScreenSpaceCamera;
                canvas.worldCamera = transform.parent.GetComponentInChildren<Camera>(true);
            }

            // Any machine left on the scope is disposed before the reference is overwritten.
            scope.Fsm?.Dispose();
            scope.Fsm = new FSM();
            scope.Fsm.Add(new InitState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new ReadyState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new BetAwaitState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new InflateState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new TakeAwaitState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new TakeState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new FailState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new GameWinState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new ToLobbyState(scope.PlayerIndex, scope));
            scope.Fsm.Add(new OnErrorState(scope.PlayerIndex, scope));
            scope.Fsm.Start("Init");

            Log.Info($"{"Start"} {GetType().Name} {"on player"} {scope.PlayerIndex}");
        }
        #endregion

        private void Update()
        {
            scope.Fsm.DoUpdate(Time.deltaTime);
        }
    }
}
