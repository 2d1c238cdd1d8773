/*
 * Cashes out the current round. On entry it sends a take request built from the stored
 * P{index}State. On reply it updates the balance, stores the win in WinAmount and moves to Take.
 * Request errors go to OnServerRequestError.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.Settings;
using SolreTec.MiniAppsCommon.Client;
using ZalmeNo.Internal.Proto.QuadaNia;
using UniRx;

namespace SolreTec.Tower.States
{
    public class TakeAwaitState : FSMScopeState
    {
        public override string StateName => "TakeAwait";

        public TakeAwaitState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
        }

        /// <summary>
        /// Read from the model on each access; it must hold a state with a non-null Bet before this
        /// state is entered.
        /// </summary>
        private PTowerState State => org.ElvoMex.Core.Settings.Model.Get<PTowerState>($"P{PlayerIndex}State");

        #region FSM

        public void Enter()
        {
            MiniAppsGameClient.Instance
                .Request(new PTowerGameRequest
                {
                    Take = new PTowerTake
                    {
                        Bet = new PTowerBet
                        {
                            Id = State.Bet.Id,
                            StateId = State.Id,
                            PlaceId = (uint)PlayerIndex
                        }
                    }
                }, null, (uint)PlayerIndex)
                .ObserveOnMainThread()
                .Subscribe(
                    response =>
                    {
                        PTowerGameResponse towerResponse = response.Tower;

                        // Indexed by PlayerIndex - 1, as in ReadyState.
                        ServerToClient.Upd_Balance(response.Balances[PlayerIndex - 1]);
                        Model.Set("WinAmount", towerResponse.Take.Bet.Win);

                        Parent.Change("Take");
                    }, OnServerRequestError
                );
        }

        #endregion
    }
}
