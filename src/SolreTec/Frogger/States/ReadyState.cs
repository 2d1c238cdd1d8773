/*
 * On entering Ready, fetches the seat's game info from the server and checks it. It writes
 * multipliers, bets, balance and road length into the scope model, and restores step, bet and
 * prize sum when the server reports a round in play. Only a fully applied response marks the seat
 * ready, fires "LoadScreenOut" and "RestartGame" and moves to "BetAwait". A failed request, or a
 * response missing info, multipliers or bets, goes to OnServerRequestError instead.
 */
using System;
using org.ElvoMex.Core;
using SolreTec.MiniAppsCommon.Client;
using UniRx;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace SolreTec.Frogger.States
{
    /// <summary>
    /// Asks the server for the multipliers and bets, lays out a road of one part a multiplier,
    /// resumes a round left in play, then waits for a bet.
    /// </summary>
    public class ReadyState : FSMScopeState
    {
        public override string StateName => "Ready";

        public ReadyState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
        }

        #region FSM

        public void Enter()
        {
            SendInfoCall();
        }

        #region Private

        private void SendInfoCall()
        {
            // -1 means the frog stands on no lane yet. It stays so unless the reply resumes a
            // round.
            Model.Set(GD_Values.FrogJumpPosition, -1);
            Model.EventManager.Invoke("InitGame");

            // The null leaves the trx to the client. ObserveOnMainThread makes both handlers run
            // on Unity's main thread, where they touch the model and the FSM.
            MiniAppsGameClient.Instance
                .Request(new PFrogGameRequest
                {
                    Info = true
                }, null, (uint)PlayerIndex)
                .ObserveOnMainThread()
                .Subscribe(OnServerResponse, OnServerRequestError);
        }

        private void OnServerResponse(PClientResponse response)
        {
            try
            {
                // When Frogger is switched off, the player is sent to the lobby and none of the
                // response is applied.
                if (org.ElvoMex.Core.Settings.Model.GetBool("FrogOff", false))
                {
                    GameDisabledToLobby();
                    return;
                }

                var frog = response.Frog;
                if (frog.Info == null)
                {
                    throw new Exception("'Frog.Info' is null or empty!");
                }

                // Balances are indexed from 0 and seats from 1, so seat 1 reads element 0. The
                // second argument is true until a first successful reply sets "IsReady". This runs
                // before the multiplier check, so a reply that fails that check has still updated
                // the balance.
                ServerToClient.Upd_Balance(response.Balances[PlayerIndex - 1], !Model.GetBool("IsReady"));
                if (frog.Info.Kfs.Count == 0)
                {
                    throw new Exception("'Frog.Info.Kfs' is null or empty!");
                }

                ServerToClient.Upd_Kfs(PlayerIndex, frog.Info.Kfs);
                if (frog.Info.Bets.Count == 0)
                {
                    throw new Exception("'Frog.Info.Bets' is null or empty!");
                }

                ServerToClient.Upd_BetArr(PlayerIndex, frog.Info.Bets);
                // An existing bet choice survives re-entry; only a seat with none starts at the
                // first bet.
                if (!Model.ContainsKey("BetArrayIndex"))
                {
                    Model.Set("BetArrayIndex", 0);
                }

                // One road part per multiplier.
                Model.Set(GD_Values.RoadPartCount, frog.Info.Kfs.Count);
                Model.Set(GD_Values.PrizeSumDelta, 0ul);
                Model.Set("WinAmount", 0ul);
                if (frog.State?.State == PFrogStateStatus.InPlay)
                {
                    // Example: a round in play after three jumps puts the frog at position 3, with
                    // the server's bet and prize sum.
                    Model.Set(GD_Values.FrogJumpPosition, (int)frog.State.StepCount);
                    Model.Set("BetValue", frog.State.Bet.Bet);
                    Model.Set(GD_Values.PrizeSum, frog.State.PrizeSum);
                }
                else
                {
                    Model.Set(GD_Values.PrizeSum, 0ul);
                    ServerToClient.CheckAndSetValidBet(PlayerIndex);
                }
            }
            catch (Exception e)
            {
                // The return skips the ready steps below.
                OnServerRequestError(e);
                return;
            }

            Model.Set("IsReady", true);
            Model.EventManager.Invoke("LoadScreenOut");
            Model.EventManager.Invoke("RestartGame");
            Parent.Change("BetAwait");
        }

        #endregion

        #endregion
    }
}
