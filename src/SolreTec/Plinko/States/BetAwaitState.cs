/*
 * Waits for the player's bet and turns the server's answer into drop data for the ball. On a
 * start-button release with enough balance, it sends one pull request and lowers the displayed
 * balance by the bet. It then builds a DropData, and for free-ball bonuses queues one DropData per
 * sub-result and per leaf into "FreeGamesQueue". The result is stored under "PlinkoBallDropData",
 * and SendDropEvent announces a win or loss, refreshes the gate multipliers and clears the request
 * flag. Other buttons step "BetArrayIndex", the double button is refused while balls are active or
 * queued, and "FSMHitBonus" switches to "WheelSpin".
 */
using System;
using System.Collections.Generic;
using org.ElvoMex.Core;
using SolreTec.Common.Device;
using SolreTec.MiniAppsCommon.Client;
using SolreTec.Plinko;
using ZalmeNo.Internal.Proto.QuadaNia;
using UniRx;

namespace SolreTec.Plinko.States
{
    public class BetAwaitState: FSMScopeState
    {
        /// <summary>
        /// Set when a pull is sent and cleared by Enter and SendDropEvent; it blocks a second pull
        /// until the response has been handled.
        /// </summary>
        private bool reqSent = false;

        public BetAwaitState(int playerIndex, IBinderScope scope): base(playerIndex, scope)
        {
	        AddEnter(Enter);
	        Bind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", InputReceived);
	        Bind("FSMHitBonus", OnBonusHit);
        }

        /// <summary>
        /// Leaving is allowed only when no balls are in play and no free drops are queued; a
        /// missing queue falls back to the empty default and counts as empty.
        /// </summary>
        protected override bool CanLeaveToLobbyOnStart
        {
	        get
	        {
		        var currentActiveBalls = Model.GetInt("ActiveBallsCount");
		        var currentFreeBallsInQueue = Model.Get("FreeGamesQueue", new Queue<DropData>()).Count;
		        return currentActiveBalls <= 0 && (currentFreeBallsInQueue <= 0);
	        }
        }

        public override string StateName => "BetAwait";


        public void Enter()
        {
	        Model.EventManager.Invoke("AwaitingBet");
	        reqSent = false;
	        Model.EventManager.Invoke("UI_ShowStartTooltip");
        }

        private void InputReceived(ECustomInputCode input, EButtonMode mode)
        {
	        // When leaving is allowed, the double button falls through to checks below that never
	        // match it.
	        if (input == ECustomInputCode.DoubleButton && !CanLeaveToLobbyOnStart)
	        {
		        Model.EventManager.Invoke("UI_CantLeaveToLobby");
		        return;
	        }
	        if (input == ECustomInputCode.StartButton && mode == EButtonMode.Up && !reqSent)
	        {
		        // The bet has to fit both the server balance and the displayed balance, which this
		        // state lowers by each bet when a response arrives.
		        if (Model.Get("BetValue", 0UL) > Model.Get("BalanceValue", 0UL) ||
		            Model.Get("BetValue", 0UL) > Model.Get("ViewBalance", 0UL))
		        {
			        Model.EventManager.Invoke("UI_InsufficientBalance");
			        return;
		        }
		        MiniAppsGameClient.Instance.Request(
				        new PPlinkoGameRequest {Pull = new PPlinkoPull
				        {Bet = new PPlinkoBet {Bet = Model.Get("BetValue", 0UL), PlaceId = (uint) PlayerIndex}}},
				        null, (uint) PlayerIndex)
			        .ObserveOnMainThread()
			        .Subscribe(response =>
			        {
				        PPlinkoGameResponse plinko = response.Plinko;
				        var dropData = new DropData
				        {
					        State = plinko.State.State switch
					        {
						        PPlinkoStateStatus.Win => DropData.BallTypes.Win,
						        PPlinkoStateStatus.Bonus => DropData.BallTypes.Bonus,
						        _ => DropData.BallTypes.Lose,
					        }
				        };

				        var viewedBalance = Model.Get("ViewBalance", 0UL) - plinko.Pull.Bet.Bet;
				        Model.Set("ViewBalance", viewedBalance);

				        if (plinko.State.State == PPlinkoStateStatus.Win)
				        {
					        dropData.TargetKF = plinko.State.Kf;
					        dropData.WinAmount = (ulong) plinko.Pull.Bet.Win;
				        }
				        else if (plinko.State.State == PPlinkoStateStatus.Bonus)
				        {
					        dropData.BonusInfo = new BonusData();
					        dropData.BonusInfo.EventName = plinko.Wheel.Event;
					        // Each sub-result becomes one queued free ball, and a sub that names
					        // an 'f' event adds one ball per leaf right after it: three subs,
					        // where the second has two leaves, queue sub1, sub2, leaf1, leaf2,
					        // sub3.
					        if (plinko.Wheel.Event.StartsWith('f'))
					        {
						        dropData.BonusInfo.FreeDrops = plinko.Wheel.Sub.Count;
						        var que = Model.Get("FreeGamesQueue", new Queue<DropData>());
						        foreach (var sub in plinko.Wheel.Sub)
						        {
							        var subData = new DropData {FreeBall = true};
							        que.Enqueue(subData);
							        // A sub that names an event is itself a bonus ball; a sub
							        // without an event is a win when Win > 0 and otherwise a loss.
							        if (!string.IsNullOrWhiteSpace(sub.Event))
							        {
								        subData.State = DropData.BallTypes.Bonus;
								        subData.BonusInfo = new BonusData();
								        subData.BonusInfo.EventName = sub.Event;
								        if (sub.Event.StartsWith('f'))
								        {
									        subData.BonusInfo.FreeDrops = sub.Leafs.Count;
									        foreach (var leaf in sub.Leafs)
									        {
										        var leafData = new DropData {FreeBall = true};
										        que.Enqueue(leafData);
										        if (leaf.Win > 0)
										        {
											        leafData.State = DropData.BallTypes.Win;
											        leafData.WinAmount = (ulong) leaf.Win;
											        leafData.TargetGateID = leaf.Goal;
											        leafData.TargetKF = (ulong) leaf.Multi;
										        }
										        else
										        {
											        leafData.State = DropData.BallTypes.Lose;
										        }
									        }
									        // Nested free-ball bonuses carry FreeDrops instead of
									        // a WinAmount.
									        continue;
								        }
								        
								        subData.BonusInfo.WinAmount = (ulong) sub.Win;
							        }
							        else if (sub.Win > 0)
							        {
								        subData.State = DropData.BallTypes.Win;
								        subData.WinAmount = (ulong) sub.Win;
								        subData.TargetGateID = sub.Goal;
								        subData.TargetKF = (ulong) sub.Multi;
							        }
							        else
							        {
								        subData.State = DropData.BallTypes.Lose;
							        }
						        }

						        
					        }
					        else
					        {
						        // Bonuses that are not free-ball take their amount from the first
						        // sub only.
						        dropData.BonusInfo.WinAmount = (ulong) plinko.Wheel.Sub[0].Win;
					        }
				        }

				        // Balances is indexed by PlayerIndex - 1, so player indices start at 1.
				        ServerToClient.Upd_Balance(response.Balances[PlayerIndex - 1], false);
				        Model.Set("PlinkoBallDropData", dropData);
				        // Multipliers are kept only when present and non-empty; SendDropEvent then
				        // passes them to GameLogic and redraws the gates.
				        if (plinko.Info?.Kfs is not null)
				        {
					        if (plinko.Info?.Kfs.Count > 0)
					        {
						        dropData.ReceivedKfs = plinko.Info.Kfs;
					        }
				        }

				        SendDropEvent();
			        }, OnServerRequestError);
		        reqSent = true;
		        return;
	        }
	        if (input == ECustomInputCode.SecondButton && mode == EButtonMode.Up)
	        {
		        Model.Inc("BetArrayIndex", 1);
	        }
	        if (input == ECustomInputCode.ScrollMoveUp && mode == EButtonMode.Down)
	        {
		        Model.Inc("BetArrayIndex", 1);
	        }
	        else
	        if (input == ECustomInputCode.ScrollMoveDown && mode == EButtonMode.Down)
	        {
		        Model.Dec("BetArrayIndex", 1);
	        }
	        
        }

        public void SendDropEvent()
        {
	        // Listeners of "BetWin" and "BetLose" have to read "PlinkoBallDropData" while the
	        // event runs, because it is removed right after.
	        var data = Model.Get("PlinkoBallDropData", default(DropData));
	        // A bonus counts as a win for this event.
	        if (data.State == DropData.BallTypes.Win || data.State == DropData.BallTypes.Bonus)
	        {
		        Model.EventManager.Invoke("BetWin");
	        }
	        else
	        {
		        Model.EventManager.Invoke("BetLose");
	        }

	        if (data.ReceivedKfs is not null)
	        {
		        Model.Get("GameLogicInstance", default(GameLogic)).SetNewKFs(data.ReceivedKfs);
		        Model.EventManager.Invoke("RedrawGates");
	        }
	        
	        Model.Remove("PlinkoBallDropData");

	        reqSent = false;
        }

        private void OnBonusHit()
        {
	        Parent.Change("WheelSpin");
        }
    }
}
