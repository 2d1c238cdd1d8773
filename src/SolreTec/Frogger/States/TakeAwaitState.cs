using org.ElvoMex.Core;
using SolreTec.MiniAppsCommon.Client;
using UniRx;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace SolreTec.Frogger.States
{
    /// <summary>
    /// Cashes out the round that the last hop left in play, then shows the win.
    /// </summary>
    public class TakeAwaitState : FSMScopeState
    {
        public override string StateName => "TakeAwait";

        public TakeAwaitState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
        }

        /// <summary>
        /// The seat's round as the last reply left it, kept by the client's frog module.
        /// </summary>
        private PFrogState State => org.ElvoMex.Core.Settings.Model.Get<PFrogState>($"P{PlayerIndex}State");

        public void Enter()
        {
            MiniAppsGameClient.Instance.Request(new PFrogGameRequest
                {
                    Take = new PFrogTake { Bet = new PFrogBet { Id = State.Bet.Id, StateId = State.Id, PlaceId = (uint)PlayerIndex } },
                }, null, (uint)PlayerIndex).ObserveOnMainThread()
                .Subscribe(response =>
                {
                    ServerToClient.Upd_Balance(response.Balances[PlayerIndex - 1], false);
                    Model.Set("WinAmount", response.Frog.Take.Bet.Win);
                    Parent.Change("Take");
                }, OnServerRequestError);
        }
    }
}
