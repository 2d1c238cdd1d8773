/*
 * Base for per-player state-machine states. Each state reads and writes its owning scope's model
 * instead of a shared one, and logs under a name tagged with the player index. On every entry it
 * resets "CanLeaveToLobby" to the subclass default. "ExitToLobbyEvent" leaves only while that flag
 * is set. Server errors and disabled games move the parent machine to "OnError" or "ToLobby".
 */
using System;
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
using org.ElvoMex.Core.Model;

namespace SolreTec
{
    /// <summary>
    /// State of the scope finite-state-machine.
    /// </summary>
    public abstract class FSMScopeState : FSMState
    {
        private IBinderScope _scope;

        protected int PlayerIndex { get; private set; }

        /// <summary>
        /// Base-class code that uses Model sees this player's scope model, so keys such as
        /// "CanLeaveToLobby" are kept per player.
        /// </summary>
        protected override DynamicModel Model => _scope.Model;

        public FSMScopeState(int playerIndex, IBinderScope scope)
        {
            PlayerIndex = playerIndex;
            _scope = scope;
            _log = log4net.LogManager.GetLogger($"{GetType().Name}.<color=green>[{PlayerIndex}]</color>");

            // The reset runs on each entry, so a permission granted by an earlier state does not
            // carry over into this one.
            AddEnter(SetLeaveToLobbyOnEnter);
            Bind("ExitToLobbyEvent", ExitToLobby);
        }

        protected virtual bool CanLeaveToLobbyOnStart => false;

        protected virtual void SetLeaveToLobbyOnEnter()
        {
            Model.Set("CanLeaveToLobby", CanLeaveToLobbyOnStart);
        }

        protected virtual void OnServerRequestError(Exception err)
        {
            org.ElvoMex.Core.Log.Error($"Server Request error during {GetType().Name}: {err}");
            Model.Set("LastRequestError", err);
            // Parent machines without an "OnError" state send the player back to the lobby
            // instead.
            if (Parent.ContainsState("OnError"))
            {
                Parent.Change("OnError");
            }
            else
            {
                Parent.Change("ToLobby");
            }
        }

        protected virtual void GameDisabledToLobby()
        {
            Model.EventManager.Invoke("UI_ShowGameDisabled");
            Parent.Change("ToLobby");
        }

        protected virtual void ExitToLobby()
        {
            if (Model.GetBool("CanLeaveToLobby", false))
            {
                Parent.Change("ToLobby");
            }
        }
    }
}
