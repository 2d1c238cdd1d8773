/*
 * Waits for the player's action before the first inflation of a round or between inflations, and
 * turns buttons into bets, bet changes or a collect. Releasing the pull button sends a bet
 * request. The response updates coefficients, balance, "JumpStatus", "BalloonLVL" and "WinAmount"
 * before the machine moves to Inflate. A "BalloonLVL" of -1 means no round is running, which
 * allows bet changes, the balance check and leaving to the lobby.
 */
#region usings
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
using SolreTec.Common.Device;
using SolreTec.MiniAppsCommon.Client;
using ZalmeNo.Internal.Proto.QuadaNia;
using UniRx;
using UnityEngine;
#endregion

namespace SolreTec.Balloon.States
{
    public class BetAwaitState : FSMScopeState
    {
        public override string StateName => "BetAwait";

        public BetAwaitState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(() => Enter());
            Bind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", InputReceived);
        }

        /// <summary>
        /// Leaving to the lobby is allowed only before the first pull of a round.
        /// </summary>
        protected override bool CanLeaveToLobbyOnStart => Model.GetInt("BalloonLVL") == -1;

        /// <summary>
        /// Set once a pull request is sent, so repeated releases send no second bet; cleared on
        /// Enter and when the response has an unexpected state.
        /// </summary>
        private bool reqSent;

        public void Enter()
        {
            Model.EventManager.Invoke("LoadScreenOut");
            Model.EventManager.Invoke("AwaitingBet"); 
            reqSent = false;
            
            if (Model.GetInt("BalloonLVL") == -1)
            {
                Model.EventManager.Invoke("UI_ShowStartTooltip");
            }
            else
            {
                Model.EventManager.Invoke("UI_MidGameTooltipBalloon");
            }
        }

        private void InputReceived(ECustomInputCode input, EButtonMode mode)
        {
            // During a round the double button only shows a notice, and the return keeps it from
            // reaching the checks below.
            if (input == ECustomInputCode.DoubleButton
                && Model.GetInt("BalloonLVL") > -1)
            {
                Model.EventManager.Invoke("UI_CantLeaveToLobby");
                return;
            }

            if (input == ECustomInputCode.PullButton
                && mode == EButtonMode.Up
                && !reqSent)
            {
                // The balance is checked only at the start of a round; pulls during a round skip
                // it.
                if (Model.GetInt("BalloonLVL") == -1
                    && Model.Get<ulong>("BetValue") > Model.Get<ulong>("BalanceValue"))
                {
                    Model.EventManager.Invoke("UI_InsufficientBalance"); 
                    return;
                }
                MiniAppsGameClient.Instance.Request(new PBalloonGameRequest
                {
                    Pull = new PBalloonPull
                    {
                        Bet = new PBalloonBet
                        {
                            Bet = Model.Get<ulong>("BetValue"),
                            PlaceId = (uint)PlayerIndex
                        }
                    }
                }, null, (uint) PlayerIndex).ObserveOnMainThread().Subscribe(response =>
                {
                    var response1 = response.Balloon;
                    if (response1.State?.Kfs != null && response1.State.Kfs.Count > 0)
                    {
                        ServerToClient.Upd_Kfs(PlayerIndex, response1.State.Kfs);
                    }

                    // Read before "BalloonLVL" is changed below, so it tells whether this pull
                    // started the round.
                    var demo = Model.GetInt("BalloonLVL") == -1;
                    // Balances is indexed from zero while player indexes start at 1: player 1
                    // reads Balances[0].
                    ServerToClient.Upd_Balance(response.Balances[PlayerIndex -1], demo);

                    Model.Set("JumpStatus", response1.State?.State);

                    // Win or Lose adds one to the level; otherwise the server's step count is
                    // taken, or 0 when there is no state. For example, InPlay with StepCount 3
                    // sets the level to 3.
                    if (response1.State?.State == PBalloonStateStatus.Lose || response1.State?.State == PBalloonStateStatus.Win)
                    {
                        Model.Inc("BalloonLVL");
                    }
                    else
                    {
                        if (response1.State != null)
                        {
                            Model.Set("BalloonLVL",
                            (int) response1.State.StepCount);
                        }
                        else
                        {
                            Model.Set("BalloonLVL", 0);
                        }
                    }

                    switch (response1.State?.State)
                    {
                        case PBalloonStateStatus.InPlay:
                            var kfValues = Model.Get<ulong[]>("KfValues");
                            // Multiplying before dividing keeps precision: a bet of 200 with
                            // coefficient 150 at the new level gives 200 * 150 / 100 = 300.
                            var winAmount = Model.Get<ulong>("BetValue")
                                * kfValues[Model.GetInt("BalloonLVL")] / 100ul;
                            Model.Set("WinAmount", winAmount);
                            break;
                        case PBalloonStateStatus.Lose:
                            Model.Set("WinAmount", 0ul);
                            break;
                        case PBalloonStateStatus.Win:
                            Model.Set("WinAmount", response1.State.Bet.Win);
                            break;
                        // Any other status, a missing state included, keeps the machine here and
                        // allows another pull, though the level and JumpStatus set above stay
                        // changed.
                        default:
                            Log.Error("Balloon game state is not set to IN_PLAY, WIN or LOSE");
                            reqSent = false;
                            return;
                    }

                    // Inflate reads "JumpStatus" to choose between the win and lose paths.
                    Parent.Change("Inflate");
                }, OnServerRequestError);
                reqSent = true;
            }
            else if(input == ECustomInputCode.SecondButton
                    && mode == EButtonMode.Up)
            {
                // Before a round, the second button steps the bet up; during a round it collects,
                // unless a pull is still pending.
                if (Model.GetInt("BalloonLVL") == -1)
                {
                    Model.Inc("BetArrayIndex");
                }
                else
                {
                    if (!reqSent)
                    {
                        Parent.Change("TakeAwait");
                    }
                }
            }
            // Scrolling changes the bet index only while no round is running, and acts on press
            // rather than release.
            if (Model.GetInt("BalloonLVL") == -1)
            {
                if (input == ECustomInputCode.ScrollMoveUp && mode == EButtonMode.Down)
                {
                    Model.Inc("BetArrayIndex");
                }
                else if (input == ECustomInputCode.ScrollMoveDown && mode == EButtonMode.Down)
                {
                    Model.Dec("BetArrayIndex");
                }
            }
        }
    }
}
