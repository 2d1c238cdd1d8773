using System;
using org.ElvoMex.Core;

namespace SolreTec.CommonStates
{
    /// <summary>
    /// Leaves the game: the seat's "ToLobby" hides the game and shows the lobby.
    /// </summary>
    public class ToLobbyState : FSMScopeState
    {
        public override string StateName => "ToLobby";

        public ToLobbyState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(() => Model.EventManager.Invoke("ToLobby"));
        }
    }

    /// <summary>
    /// Shows the request error that "LastRequestError" holds, then leaves for the lobby.
    /// </summary>
    public class OnErrorState : FSMScopeState
    {
        public override string StateName => "OnError";

        public OnErrorState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(() =>
            {
                Model.EventManager.Invoke("UI_ShowErrorMessage", Model.Get<Exception>("LastRequestError")?.Message ?? "");
                Parent.Change("ToLobby");
            });
        }
    }
}
