/*
 * Entry state of the tower game for one player. It resets the floor, raises InitGame and asks the
 * server for game info, handling the reply on the main thread. OnServerResponse calls
 * GameDisabledToLobby when TowerOff is set. Otherwise it checks and applies balance, factors and
 * bets, then resumes or resets the round. Any exception goes to OnServerRequestError and skips the
 * rest of the method. Success marks the player ready, resets the round visuals and moves to
 * BetAwait.
 */
using System;
using org.ElvoMex.Core;
using SolreTec.MiniAppsCommon.Client;
using ZalmeNo.Internal.Proto.QuadaNia;
using UniRx;
using Model = org.ElvoMex.Core.Settings.Model;

namespace SolreTec.Tower.States
{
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
            Model.Set("CurrentFloor", -1);
            Model.EventManager.Invoke("InitGame");

            MiniAppsGameClient.Instance
                .Request(new PTowerGameRequest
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
                if (org.ElvoMex.Core.Settings.Model.GetBool("TowerOff", false))
                {
                    GameDisabledToLobby();
                    return;
                }

                PTowerGameResponse towerResponse = response.Tower;
                if (towerResponse.Info == null)
                {
                    throw new Exception("'Tower.Info' is null or empty!");
                }

                // Balances are indexed from 0 and player indices from 1, so player 1 reads
                // Balances[0]. The second argument is true only until the first successful reply
                // sets IsReady.
                ServerToClient.Upd_Balance(
                    response.Balances[PlayerIndex - 1],
                    !Model.GetBool("IsReady", false)
                );

                // The balance has already been applied when this check fails.
                if (towerResponse.Info.Kfs == null || towerResponse.Info.Kfs.Count == 0)
                {
                    throw new Exception("'Tower.Info.Kfs' is null or empty!");
                }

                ServerToClient.Upd_Kfs(PlayerIndex, towerResponse.Info.Kfs);

                if (towerResponse.Info.Bets == null || towerResponse.Info.Bets.Count == 0)
                {
                    throw new Exception("'Tower.Info.Bets' is null or empty!");
                }

                ServerToClient.Upd_BetArr(PlayerIndex, towerResponse.Info.Bets);

                // A stored bet index is kept across rounds; 0 is set only the first time.
                if (!Model.ContainsKey("BetArrayIndex"))
                {
                    Model.Set("BetArrayIndex", 0);
                }

                // Only a round in play is resumed. A finished one, like none, leaves the floor at -1
                // from SendInfoCall and checks the stored bet against the new bet list.
                if (towerResponse.State?.State == PTowerStateStatus.InPlay)
                {
                    Model.Set("CurrentFloor", (int)towerResponse.State.StepCount);

                    if (towerResponse.State.Bet != null)
                    {
                        Model.Set("BetValue", towerResponse.State.Bet.Bet);
                    }
                }
                else
                {
                    ServerToClient.CheckAndSetValidBet(PlayerIndex);
                    Model.Set("CurrentFloor", -1);
                }
            }
            catch (Exception e)
            {
                OnServerRequestError(e);
                return;
            }

            Model.Set("IsReady", true);
            Model.EventManager.Invoke("LoadScreenOut");
            Model.Set("TowerFloorSize", 10);
            // Floor size defaults to 10 and follows the KfValues length when present, so 8 factors
            // give 8 floors.
            if (Model.ContainsKey("KfValues"))
            {
                Model.Set("TowerFloorSize", Model.Get<ulong[]>("KfValues").Length);
            }
            Model.Set("WinAmount", 0UL);
            Model.Set("BGHeight", 0f);
            Model.EventManager.Invoke("RestartGame");

            Parent.Change("BetAwait");
        }

        #endregion

        #endregion
    }
}
