/*
 * Loads the game for one player. On entry it resets the ball count, readiness and free-game queue
 * and shows the loading screen, and SendInitCall, registered through AddOne with 0.5, sends an
 * info request. The response is checked for the off switch and then for info, bets and
 * multipliers; a missing item throws into OnServerRequestError. On success the balance, bets and
 * gate multipliers are applied and the state moves to "Ready".
 */
using System;
using System.Collections.Generic;
using org.ElvoMex.Core;
using SolreTec.MiniAppsCommon.Client;
using ZalmeNo.Internal.Proto.QuadaNia;
using UniRx;

namespace SolreTec.Plinko.States
{
    public class InitState : FSMScopeState
    {
        public InitState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
	        AddEnter(Enter);
	        AddOne(SendInitCall, 0.5f);
        }

        public override string StateName => "Init";


        public void Enter()
        {
	        Model.Set("ActiveBallsCount", 0);
	        Model.Set("IsReady", false);
	        Model.Set("FreeGamesQueue", new Queue<DropData>());
	        Model.EventManager.Invoke("LoadScreenIn");
	        Model.EventManager.Invoke("UI_PlinkoPanels");
        }

        private void SendInitCall()
        {
	        Model.EventManager.Invoke("InitGame");
	        MiniAppsGameClient.Instance
		        .Request(new PPlinkoGameRequest {Info = true}, null, (uint) PlayerIndex).ObserveOnMainThread()
		        .Subscribe(OnServerResponse, OnServerRequestError);
        }

        private void OnServerResponse(PClientResponse response)
        {
	        try
	        {
		        // When the "PlinkoOff" setting is on, the state leaves without reading the
		        // response.
		        if (Settings.Model.GetBool("PlinkoOff"))
		        {
			        GameDisabledToLobby();
			        return;
		        }
		        PPlinkoGameResponse plinko = response.Plinko;
		        if (plinko.Info == null)
		        {
			        throw new Exception("'Plinko.Info' is null or empty!");
		        }
		        
		        ServerToClient.Upd_Balance(response.Balances[PlayerIndex-1], true);

		        if (plinko.Info.Bets is null || plinko.Info.Bets.Count == 0)
		        {
			        throw new Exception($"'Plinko.Info.Bets' is null or empty!");
		        }

		        ServerToClient.Upd_BetArr(PlayerIndex, plinko.Info.Bets);

		        // An existing bet index is kept across re-entries, and CheckAndSetValidBet runs
		        // only after the new bet list is set.
		        if (!Model.ContainsKey("BetArrayIndex"))
		        {
			        Model.Set("BetArrayIndex", 0);
		        }

		        ServerToClient.CheckAndSetValidBet(PlayerIndex);
		        if (plinko.Info.Kfs == null || plinko.Info.Kfs.Count == 0)
		        {
			        throw new Exception("'Plinko.Info.Kfs' is null or empty!");
		        }

		        Model.Get("GameLogicInstance", default(GameLogic)).SetNewKFs(plinko.Info.Kfs);

		        Model.Set("WinAmount", 0UL);
	        }
	        catch (Exception ex)
	        {
		        OnServerRequestError(ex);
		        return;
	        }

	        Parent.Change("Ready");
        }
    }
}
