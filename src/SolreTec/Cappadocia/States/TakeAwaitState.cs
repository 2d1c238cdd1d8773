/*
 * Requests the cashout and waits for the server's answer. On enter it turns off "KfToWinAmount" so
 * the win amount stops following the shown multiplier, then sends a take request for this player.
 * The reply updates the balance, stores the server's win amount, shows its multiplier and moves to
 * "Take". Request errors go to OnServerRequestError.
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
using static ZalmeNo.Internal.Proto.MinigameCommon.PCell;
using UniRx;
using ZalmeNo.Internal.Proto.QuadaNia.MiniApps;

namespace SolreTec.Cappadocia.States
{
    public class TakeAwaitState : FSMScopeState
    {
        public override string StateName
        {
            get
            {
                return "TakeAwait";
            }
        }
        public TakeAwaitState(int playerIndex, og.IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
        }

        private PSplitPilotState State => Settings.Model.Get<PSplitPilotState>($"P{PlayerIndex}State");

        public void Enter() {
            // Cleared before the request, so a multiplier tick that lands while waiting cannot
            // overwrite the server's win amount through ViewWinSetter.
            Model.Set("KfToWinAmount", false);

            MiniAppsGameClient.Instance.Request(new PSplitPilotGameRequest
            {
                Take = new PSplitPilotTake
                {
                    Place = (uint)PlayerIndex
                }
            }, playerId: (uint)PlayerIndex).ObserveOnMainThread().Subscribe(response =>
            {
                ServerToClient.Upd_Balance(response.Balances[PlayerIndex - 1], false);

                // Without bet info, the error is logged and the state still changes to "Take",
                // keeping the win amount already in the model.
                if (response.SplitPilot.State?.Bet != null)
                {
                    Model.Set("WinAmount", response.SplitPilot.State.Bet.Win);
                    Model.EventManager.Invoke("UI_ShowKFPanel", response.SplitPilot.State.Bet.Kf, float.PositiveInfinity);
                }
                else
                {
                    Logger.Error("No bet info is received after take!");
                }

                Parent.Change("Take", false);

            }, OnServerRequestError);
        }
    }
}
