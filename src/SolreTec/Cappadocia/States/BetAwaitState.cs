/*
 * Waits for the player to place a bet. On enter it raises "AwaitingBet" and clears the sent flag.
 * Releasing Select sends a bet request with the current "BetValue" if the stored balance covers
 * it; the reply moves to "Fly" and updates balance and state. Scroll and second-button input step
 * "BetArrayIndex" to pick another bet.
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
using SolreTec.Common.Device;

namespace SolreTec.Cappadocia.States
{
    public class BetAwaitState : FSMScopeState
    {
        public override string StateName
        {
            get
            {
                return "BetAwait";
            }
        }
        public BetAwaitState(int playerIndex, og.IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
            Bind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", InputReceived);
        }

        protected override bool CanLeaveToLobbyOnStart => true;

        /// <summary>
        /// Blocks a second bet request; it is set once a request has been issued and cleared only
        /// when the state is entered again.
        /// </summary>
        bool reqSent = false;
        
        public void Enter() {
            Model.EventManager.Invoke("AwaitingBet");
            this.reqSent = false;
        }

        void InputReceived(ECustomInputCode input, EButtonMode mode)
        {

            if (!this.reqSent && input == ECustomInputCode.Select && mode == EButtonMode.Up)
            {
                // When the bet is larger than the balance, nothing is sent and reqSent stays
                // false, so the player can lower the bet and try again.
                if (Model.Get("BetValue", 0ul) > Model.Get("BalanceValue", 0ul))
                {
                    Model.EventManager.Invoke("UI_InsufficientBalance");
                    return;
                }
                else
                {
                    MiniAppsGameClient.Instance.Request(new PSplitPilotGameRequest
                    {
                        Bet = new PSplitPilotBet
                        {
                            Place = (uint)PlayerIndex,
                            Bet = Model.Get("BetValue", 0ul)
                        }
                    }, playerId: (uint)PlayerIndex).ObserveOnMainThread().Subscribe(res =>
                    {
                        Parent.Change("Fly", false);
                        // Balances is indexed from zero while players are numbered from one, so
                        // player 1 reads Balances[0].
                        ServerToClient.Upd_Balance(res.Balances[PlayerIndex - 1], true);
                        ServerToClient.Upd_PilotState(PlayerIndex, res);
                    }, OnServerRequestError);
                }

                this.reqSent = true;
            }

            // The second button on release and a scroll up on press each raise the bet index by
            // one; a scroll down lowers it by one.
            if (input == ECustomInputCode.SecondButton && mode == EButtonMode.Up)
            {
                Model.Inc("BetArrayIndex");
            }

            if (input == ECustomInputCode.ScrollMoveUp && mode == EButtonMode.Down)
            {
                Model.Inc("BetArrayIndex");
                return;
            }

            if (input == ECustomInputCode.ScrollMoveDown && mode == EButtonMode.Down)
            {
                Model.Dec("BetArrayIndex");
                return;
            }
        }
    }
}
