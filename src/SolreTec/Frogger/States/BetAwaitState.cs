/*
 * State "BetAwait" waits for the player to take the next step. A click sends at most one bet
 * request per entry; the balance is checked only before the first step. The reply updates the
 * multipliers, shown balance, "JumpStatus", "FrogJumpPosition", prize sums and moped flag, then
 * moves to "AwaitJump". Before the first step, the second button and scroll change the bet index.
 * Mid-game, the second button goes to "TakeAwait" to cash out. Request failures go to
 * OnServerRequestError.
 */
using System;
using org.ElvoMex.Core;
using SolreTec.Common.Device;
using SolreTec.MiniAppsCommon.Client;
using ZalmeNo.Internal.Proto.QuadaNia;
using UniRx;

namespace SolreTec.Frogger.States
{
    public class BetAwaitState : FSMScopeState
    {
        public override string StateName => "BetAwait";

        public BetAwaitState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
            Bind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", InputReceived);
        }

        /// <summary>
        /// Set when a request goes out and reset on Enter, so repeated clicks in one wait send one
        /// request, and cash-out is refused while a reply is pending.
        /// </summary>
        private bool reqSent = false;
        /// <summary>
        /// Leaving to the lobby at the start is allowed only before the first step, at position -1.
        /// </summary>
        protected override bool CanLeaveToLobbyOnStart => Model.GetInt("FrogJumpPosition") == -1;

        public void Enter()
        {
            Model.EventManager.Invoke("AwaitingBet");
            reqSent = false;
            // Position -1 means no step has been taken yet, so the start tooltip shows; otherwise
            // the mid-game tooltip shows.
            if (Model.GetInt("FrogJumpPosition") == -1)
                Model.EventManager.Invoke("UI_ShowStartTooltip");
            else
                Model.EventManager.Invoke("UI_MidGameTooltipFrogger");
        }

        private void InputReceived(ECustomInputCode input, EButtonMode mode)
        {
            if (input == ECustomInputCode.DoubleButton && Model.GetInt("FrogJumpPosition") > -1)
            {
                Model.EventManager.Invoke("UI_CantLeaveToLobby");
                return;
            }
            if (input == ECustomInputCode.ClickButton && mode == EButtonMode.Up)
            {
                if (!reqSent)
                {
                    // The bet is compared with the balance only when a new run starts; later steps
                    // skip this check.
                    if (Model.GetInt("FrogJumpPosition") == -1 &&
                        Model.Get<ulong>("BetValue") > Model.Get<ulong>("BalanceValue"))
                    {
                        Model.EventManager.Invoke("UI_InsufficientBalance");
                        return;
                    }

                    MiniAppsGameClient.Instance.Request(new PFrogGameRequest()
                        {
                            Pull = new PFrogPull()
                            {
                                Bet = new PFrogBet()
                                {
                                    Bet = Model.Get<ulong>("BetValue"),
                                    PlaceId = (uint) PlayerIndex
                                }
                            }
                        }, null, (uint) PlayerIndex)
                        .ObserveOnMainThread()
                        .Subscribe(response =>
                        {
                            var frog = response.Frog;
                            if (frog.State?.Kfs != null)
                            {
                                if (frog.State.Kfs.Count > 0)
                                    ServerToClient.Upd_Kfs(PlayerIndex, frog.State.Kfs);
                            }

                            if (Model.GetInt("FrogJumpPosition") == -1)
                            {
                                // The stake is taken from the displayed balance only on the
                                // opening step of a run.
                                Model.Set("ViewBalance",
                                    Model.Get<ulong>("ViewBalance") - Model.Get<ulong>("BetValue"));
                            }
                            
                            Model.Set("JumpStatus", frog.State?.State);

                            // On Lose or Win the position advances by one. On any other state the
                            // server's StepCount is used, and with no state at all the position
                            // becomes 0.
                            if (frog.State?.State == PFrogStateStatus.Lose ||
                                frog.State?.State == PFrogStateStatus.Win)
                            {
                                Model.Inc("FrogJumpPosition");
                            }
                            else if (frog.State != null)
                            {
                                Model.Set("FrogJumpPosition", (int) frog.State.StepCount);
                            }
                            else
                            {
                                Model.Set("FrogJumpPosition", 0);
                            }

                            if (frog.State?.State == PFrogStateStatus.InPlay)
                            {
                                // A changed prize sum stores the difference for the moped bonus
                                // and flags it for JumpState: a sum rising from 500 to 800 stores
                                // a delta of 300.
                                var sumOnServer = frog.State.PrizeSum;
                                var oldSum = Model.Get<ulong>("PrizeSum");
                                if (sumOnServer != oldSum)
                                {
                                    Model.Set("PrizeSumDelta", sumOnServer - oldSum);
                                    Model.Set("PrizeSum", sumOnServer);
                                    Model.Set("NeedToSpawnMoped", true);
                                }
                            }
                            else if (frog.State?.State == PFrogStateStatus.Win)
                                Model.Set("WinAmount", frog.State.Bet.Win);
                            // The balances are indexed by PlayerIndex - 1, so player indices count
                            // from 1 here.
                            ServerToClient.Upd_Balance(response.Balances[PlayerIndex - 1]);
                            Parent.Change("AwaitJump");
                        },
                        OnServerRequestError);
                    // Tooltips are hidden as soon as the request is sent, before any reply
                    // arrives.
                    Model.EventManager.Invoke("UI_HideAllTooltips");
                    reqSent = true;
                }
                
                return;
            }

            if (input == ECustomInputCode.SecondButton && mode == EButtonMode.Up)
            {
                if (Model.GetInt("FrogJumpPosition") == -1)
                {
                    // Before the first step, the second button also raises the bet index, the same
                    // as scrolling up.
                    Model.Inc("BetArrayIndex");
                }
                else
                {
                    if (!reqSent)
                    {
                        Parent.Change("TakeAwait");
                        return;
                    }
                }
            }

            // Scrolling changes the bet only before the first step; mid-game it does nothing.
            if (Model.GetInt("FrogJumpPosition") == -1)
            {
                if (input == ECustomInputCode.ScrollMoveUp && mode == EButtonMode.Down)
                {
                    Model.Inc("BetArrayIndex");
                    return;
                }

                if (input == ECustomInputCode.ScrollMoveDown && mode == EButtonMode.Down)
                {
                    Model.Dec("BetArrayIndex");
                }
            }
        }
    }
}
