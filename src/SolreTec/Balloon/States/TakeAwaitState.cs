/*
 * Collects the current winnings. Enter sends a Take request with the bet and state ids from the
 * stored per-player balloon state. On the response it updates the balance, stores the server's win
 * as "WinAmount" and moves to Take. Errors go to OnServerRequestError.
 */
#region usings
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
using org.ElvoMex.Core.Settings;
using SolreTec.MiniAppsCommon.Client;
using ZalmeNo.Internal.Proto.QuadaNia;
using UniRx;
#endregion

namespace SolreTec.Balloon.States
{
    public class TakeAwaitState : FSMScopeState
    {
        public override string StateName => "TakeAwait";

        public TakeAwaitState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(() => Enter());
        }

        /// <summary>
        /// Read from the Settings model under a per-player key, such as "P2State" for player 2;
        /// State and State.Bet must be present when Enter runs.
        /// </summary>
        PBalloonState State => org.ElvoMex.Core.Settings.Model.Get<PBalloonState>($"P{PlayerIndex}State");

        public void Enter()
        {
            MiniAppsGameClient.Instance.Request(new PBalloonGameRequest
            {
                Take = new PBalloonTake
                {
                    Bet = new PBalloonBet
                    {
                        Id = State.Bet.Id,
                        StateId = State.Id,
                        PlaceId = (uint)PlayerIndex
                    }
                }
            }, null, (uint)PlayerIndex).ObserveOnMainThread().Subscribe(response =>
                    {
                        var response1 = response.Balloon;
                        // Balances is indexed from zero, hence PlayerIndex - 1.
                        ServerToClient.Upd_Balance(response.Balances[PlayerIndex -1], false);
                        Model.Set("WinAmount", response1.Take.Bet.Win);
                        Parent.Change("Take");
                    },
                    OnServerRequestError);
        }
    }
}
