/*
 * Builds and runs the tower game's state machine for the player scope found on this object or its
 * parents. Start replaces any FSM the scope already holds, registers every state under its
 * StateName, stores the GameLogic in the scope Model and starts at Init. Update then advances the
 * machine once per frame with the frame's delta time. The scope must exist when Start runs, or
 * Start throws.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
using Sirenix.OdinInspector;
using UnityEngine;
using SolreTec.Tower.States;
using SolreTec.CommonStates;

namespace SolreTec.Tower
{
    public class TowerGameFSM : MonoBehaviour
    {

        public GameLogic LogicInstance;

        [System.NonSerialized] private BinderScopeExt m_scope;

        private BinderScopeExt scope
        {
            get
            {
                if (m_scope == null)
                {
                    // GetComponentInParent also checks this object itself; a found scope is
                    // cached, while a null result is looked up again on the next read.
                    m_scope = GetComponentInParent<BinderScopeExt>();
                }
                return m_scope;
            }
        }

        private void Start()
        {
            if (scope == null)
            {
                throw new System.ArgumentNullException("Scope for FSM of "+gameObject.name+" is not found!");
            }
            
            // A Canvas on this object is set to render through the first Camera under the parent,
            // inactive ones included.
            if (TryGetComponent<Canvas>(out var canvas))
            {
                canvas.renderMode = RenderMode.ScreenSpaceCamera;
                canvas.worldCamera = transform.parent.GetComponentInChildren<Camera>(true);
            }
            
            scope.Fsm?.Dispose();
            scope.Fsm = new FSM();
            var initState = new InitState(scope.PlayerIndex, scope);
            scope.Fsm.Add(initState);
            var readyState = new ReadyState(scope.PlayerIndex, scope);
            scope.Fsm.Add(readyState);
            var betState = new BetAwaitState(scope.PlayerIndex, scope);
            scope.Fsm.Add(betState);
            var dropState = new DropState(scope.PlayerIndex, scope);
            scope.Fsm.Add(dropState);
            var takeAwaitState = new TakeAwaitState(scope.PlayerIndex, scope);
            scope.Fsm.Add(takeAwaitState);
            var takeState = new TakeState(scope.PlayerIndex, scope);
            scope.Fsm.Add(takeState);
            var failedState = new FailState(scope.PlayerIndex, scope);
            scope.Fsm.Add(failedState);
            var gameWinState = new GameWinState(scope.PlayerIndex, scope);
            scope.Fsm.Add(gameWinState);
            scope.Fsm.Add(new ToLobbyState(scope.PlayerIndex, scope));
			scope.Fsm.Add(new OnErrorState(scope.PlayerIndex, scope));
            
            // GameLogicInstance is stored before Start("Init"), and the block and miss-marker code
            // reads it from the Model.
            scope.Model.Set("GameLogicInstance",LogicInstance);
            scope.Fsm.Start("Init");
            Log.Info($"Start {GetType().Name} on player {scope.PlayerIndex}");
        }
        
        private void Update()
        {
            scope.Fsm.DoUpdate(Time.deltaTime);
        }
    }
}
