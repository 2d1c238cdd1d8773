/*
 * Waits for the player to bet or to take the next step of a tower round, with CurrentFloor -1
 * meaning no round is running. At -1 the bet can be changed, the balance is checked and leaving to
 * the lobby is allowed; mid-round the second button cashes out through TakeAwait. The first button
 * sends one pull request and switches to Drop at once without waiting. The response later sets
 * TGameStatus, CurrentFloor, WinAmount, balances and LastBlockWin, which DropState and the block
 * animations read.
 */
using System;
using org.ElvoMex.Core;
using UnityEngine.Assertions;
using UniRx;
using SolreTec.Common.Device;
using SolreTec.MiniAppsCommon.Client;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace SolreTec.Tower.States
{
    public class BetAwaitState : FSMScopeState
    {
        public override string StateName => "BetAwait";

        /// <summary>
        /// reqSent blocks a second request from this state, and Enter clears it each time the state
        /// is entered.
        /// </summary>
        private bool reqSent;

        protected override bool CanLeaveToLobbyOnStart => Model.GetInt("CurrentFloor", 0) == -1;

        public BetAwaitState(int playerIndex, IBinderScope scope):base(playerIndex, scope)
        {
            AddEnter(Enter);
            Bind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", InputReceived);
        }
        
        public void Enter()
        {
            Model.Remove("TGameStatus");
            Model.EventManager.Invoke("AwaitingBet");
            reqSent = false;

            if (Model.GetInt("CurrentFloor", 0) == -1)
            {
                Model.EventManager.Invoke("UI_ShowStartTooltip");
            }
            else
            {
                Model.EventManager.Invoke("UI_MidGameTooltipTower");
            }
        }
        
        void InputReceived(ECustomInputCode input, EButtonMode mode)
        {
            if (input == ECustomInputCode.DoubleButton && Model.GetInt("CurrentFloor", 0) > -1)
            {
                Model.EventManager.Invoke("UI_CantLeaveToLobby");
                return;
            }

            // Acts on button release only, and the balance check applies only to the opening bet,
            // where BetValue must not exceed BalanceValue.
            if (input == ECustomInputCode.FirstButton && mode == EButtonMode.Up && !reqSent)
            {
                if (Model.GetInt("CurrentFloor", 0) == -1 && Model.Get<ulong>("BetValue", 0UL) > Model.Get<ulong>("BalanceValue", 0UL))
                {
                    Model.EventManager.Invoke("UI_InsufficientBalance");
                    return;
                }

                // LastBlockWin is cleared through SilentSet before the request, and the response
                // sets it again with Set.
                Model.SilentSet("LastBlockWin", false);
                MiniAppsGameClient.Instance.Request(new PTowerGameRequest
                    {
                        Pull = new PTowerPull
                        {
                            Bet = new PTowerBet
                            {
                                Bet = Model.Get<ulong>("BetValue", 0UL),
                                PlaceId = (uint)PlayerIndex
                            }
                        }
                    }, null, (uint)PlayerIndex)
                    .ObserveOnMainThread()
                    .Subscribe(response =>
                    {
                        PTowerGameResponse towerResponse = response.Tower;
                        if (towerResponse.State?.Kfs != null && towerResponse.State.Kfs.Count > 0)
                        {
                            ServerToClient.Upd_Kfs(PlayerIndex, towerResponse.State.Kfs);
                            if (Model.ContainsKey("KfValues"))
                            {
                                Model.Set("TowerFloorSize", Model.Get<ulong[]>("KfValues").Length);
                            }
                        }

                        Model.Set("TGameStatus", towerResponse.State?.State);
                        // Lose or Win moves one floor up from the current value, InPlay takes the
                        // server's StepCount, and a response with no state sets floor 0.
                        if (towerResponse.State?.State == PTowerStateStatus.Lose || towerResponse.State?.State == PTowerStateStatus.Win)
                        {
                            Model.Inc("CurrentFloor", 1);
                        }
                        else if (towerResponse.State != null)
                        {
                            Model.Set("CurrentFloor", (int)towerResponse.State.StepCount);
                        }
                        else
                        {
                            Model.Set("CurrentFloor", 0);
                        }

                        bool updateView = true;
                        // On a win the amount is stored and the balance update below is passed
                        // updateView false.
                        if (towerResponse.State?.State == PTowerStateStatus.Win)
                        {
                            Model.Set("WinAmount", towerResponse.State.Bet.Win);
                            updateView = false;
                        }

                        // Balances is indexed by PlayerIndex - 1, so player 1 reads entry 0.
                        ServerToClient.Upd_Balance(response.Balances[PlayerIndex - 1], updateView);
                        // True when the round continues or ended in a win, false on a loss or any
                        // other status.
                        bool lastBlockWin = towerResponse.State?.State == PTowerStateStatus.InPlay || towerResponse.State?.State == PTowerStateStatus.Win;
                        Model.Set("LastBlockWin", lastBlockWin);
                    }, OnServerRequestError);

                reqSent = true;
                // On the opening bet ViewBalance drops by the bet at once: 1000 with a bet of 50
                // shows 950.
                if (Model.GetInt("CurrentFloor", 0) == -1)
                {
                    Model.Set("ViewBalance", Model.Get<ulong>("ViewBalance", 0UL) - Model.Get<ulong>("BetValue", 0UL));
                }

                Parent.Change("Drop");
                return;
            }

            // The second button raises the bet index at floor -1, and mid-round, with no request
            // sent, it goes to TakeAwait.
            if (input == ECustomInputCode.SecondButton && mode == EButtonMode.Up)
            {
                if (Model.GetInt("CurrentFloor", 0) == -1)
                {
                    Model.Inc("BetArrayIndex", 1);
                }
                else if (!reqSent)
                {
                    Parent.Change("TakeAwait");
                    return;
                }
            }

            // Scroll input changes the bet index only before a round starts, and only on press.
            if (Model.GetInt("CurrentFloor", 0) == -1)
            {
                if (input == ECustomInputCode.ScrollMoveUp && mode == EButtonMode.Down)
                {
                    Model.Inc("BetArrayIndex", 1);
                    return;
                }

                if (input == ECustomInputCode.ScrollMoveDown && mode == EButtonMode.Down)
                {
                    Model.Dec("BetArrayIndex", 1);
                }
            }
        }
        
    }
}
