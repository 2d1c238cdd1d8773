/*
 * Resets the round, requests game info from the server and loads it into the model before betting
 * starts. Enter sets the level to -1 and sends an Info request. OnServerResponse checks the
 * switch-off setting, then validates and stores balance, coefficients and bets. It then either
 * resumes a round the server reports as in play or clears the round. Any thrown exception goes to
 * OnServerRequestError and the state stays here; only a full pass marks the player ready and moves
 * to BetAwait.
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
    public class ReadyState : FSMScopeState
    {
        public override string StateName => "Ready";

        public ReadyState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(() => Enter());
        }

        public void Enter()
        {
            SendInfoCall();
        }
        
        private void SendInfoCall()
        {
            Model.Set("BalloonLVL", -1);
            Model.EventManager.Invoke("InitGame");
            MiniAppsGameClient.Instance.Request(new PBalloonGameRequest
            {
                Info = true
            }, null, (uint)PlayerIndex).ObserveOnMainThread().Subscribe(OnServerResponse, OnServerRequestError);
        }
        
        private void OnServerResponse(PClientResponse response)
        {
            try
            {
                // Read through the Settings Model type directly; when set, the player leaves to
                // the lobby and IsReady is not set.
                if (org.ElvoMex.Core.Settings.Model.GetBool("BalloonOff"))
                {
                    GameDisabledToLobby();
                    return;
                }
                var response1 = response.Balloon;
                if (response1.Info == null)
                {
                    throw new System.Exception("'Balloon.Info' is null or empty!");
                }
                
                ServerToClient.Upd_Balance(response.Balances[PlayerIndex -1], !Model.GetBool("IsReady"));

                // Coefficients are stored here, before the in-play branch below reads "KfValues"
                // by level.
                if (response1.Info.Kfs == null || response1.Info.Kfs.Count == 0)
                {
                    throw new System.Exception("'Balloon.Info.Kfs' is null or empty!");
                }
                
                ServerToClient.Upd_Kfs(PlayerIndex, response1.Info.Kfs);

                if (response1.Info.Bets == null || response1.Info.Bets.Count == 0)
                {
                    throw new System.Exception("'Balloon.Info.Bets' is null or empty!");
                }
                
                ServerToClient.Upd_BetArr(PlayerIndex, response1.Info.Bets);
                // Set only when absent, so the chosen bet position carries over to later rounds.
                if (!Model.ContainsKey("BetArrayIndex"))
                {
                    Model.Set("BetArrayIndex", 0);
                }

                // A round the server still has in play resumes at its step count with its bet; for
                // example, a bet of 100 at a level with coefficient 250 gives a WinAmount of 250.
                if (response1.State?.State == PBalloonStateStatus.InPlay)
                {
                    Model.Set("BalloonLVL", 
                        (int)response1.State.StepCount);
                    if (response1.State.Bet != null)
                    {
                        Model.Set("BetValue", response1.State.Bet.Bet);
                        var kfValues = Model.Get<ulong[]>("KfValues");
                        var winAmount = response1.State.Bet.Bet
                            * kfValues[Model.GetInt("BalloonLVL")] / 100ul;
                        Model.Set("WinAmount", winAmount);
                    }
                }
                else
                {
                    // With no round in play from the server, the current bet is checked against
                    // the new bet list.
                    ServerToClient.CheckAndSetValidBet(PlayerIndex);
                    Model.Set("BalloonLVL", -1);
                    Model.Set("WinAmount", 0ul);
                }
            }
            catch (System.Exception e)
            {
                OnServerRequestError(e);
                return;
            }
            // InflateState compares the level against this maximum of 8, and RestartGame resets
            // the win display in WinAmountUI.
            Model.Set("IsReady", true);
            Model.Set("BalloonMaxLVL", 8);
            Model.EventManager.Invoke("RestartGame");
            Parent.Change("BetAwait");
        }
    }
}
