/*
 * Loads game info from the server before the first round. On enter it marks the player not ready
 * and shows the load screen; half a second later it raises "InitGame" and sends an info request. A
 * "SplitPilotOff" setting in the reply path sends the player to the lobby, and missing info, bets
 * or state is handled like a request failure. A game still running on the server re-enters this
 * state after one second. Otherwise win amount, multiplier and tick interval are reset and the
 * machine moves to "Ready".
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
using System;
using og = org.ElvoMex.Core;
using Settings = org.ElvoMex.Core.Settings;
using Logger = org.ElvoMex.Core.Log;
using SolreTec.Common;
using SolreTec.MiniAppsCommon.Client;
using SolreTec;
using ZalmeNo.Internal.Proto.QuadaNia;
using UnityEngine;
using SolreTec.Cappadocia;
using ZalmeNo.Internal.Proto.MinigameCommon;
using ZalmeNo.Internal.Proto.QuadaNia.MiniApps;
using static ZalmeNo.Internal.Proto.MinigameCommon.PCell;
using UniRx;
using System.ComponentModel.Design.Serialization;

namespace SolreTec.Cappadocia.States
{
    public class InitState : FSMScopeState
    {
        public override string StateName
        {
            get
            {
                return "Init";
            }
        }

        public InitState(int playerIndex, og.IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
            AddOne(SendInitCall, 0.5f);
        }

        public void Enter() {
            Model.Set("IsReady", false);
            Model.EventManager.Invoke("LoadScreenIn");
            Model.EventManager.Invoke("UI_NormalPanels");
        }

        private void SendInitCall() {

            Model.EventManager.Invoke("InitGame");

            MiniAppsGameClient.Instance.Request(new PSplitPilotGameRequest
            {
                Info = new PSplitPilotInfo()
            }
            , playerId: (uint)PlayerIndex).ObserveOnMainThread().Subscribe(OnServerResponse, OnServerRequestError);
        }

        private void OnServerResponse(PClientResponse response)
        {
            try
            {
                if (Settings.Model.GetBool("SplitPilotOff", false)) {
                    GameDisabledToLobby();
                    return;
                }
                
                var res = response.SplitPilot;

                // Each check throws, so the catch below routes the problem to OnServerRequestError
                // and the change to "Ready" at the end is skipped.
                if (res.Info == null) throw new Exception("'SplitPilot.Info' is null or empty!");

                ServerToClient.Upd_Balance(response.Balances[PlayerIndex - 1], true);

                if (res.Info.Bets == null || res.Info.Bets.Count == 0) throw new Exception("'SplitPilot.Info.Bets' is null or empty!");

                ServerToClient.Upd_BetArr(PlayerIndex, res.Info.Bets);

                // An index already present is kept, so a bet chosen before a re-initialization
                // survives it.
                if (!Model.ContainsKey("BetArrayIndex")) Model.Set("BetArrayIndex", 0);

                if (res.State == null) throw new Exception("'SplitPilot.State' is null or empty!");

                if (res.State.GameState != PEventGameState.Unknown)
                {
                    Logger.Warn("GameState != Unknown => Previous game is still running. Retrying in 1 sec...");
                    // Returns without touching the model; after one second the state is entered
                    // again and the check is repeated.
                    AddOne(Parent.ReEnter, 1);
                    return;
                }

                Model.Set("WinAmount", 0ul);
                Model.Set("KfValue", 100ul);
                // ViewKF reads this as milliseconds to time each multiplier step.
                Model.Set("TickInterval", res.State.TickInterval);
            }
            catch (Exception e)
            {
                OnServerRequestError(e);
                return;
            }

            Parent.Change("Ready", false);
        }
    }
}
