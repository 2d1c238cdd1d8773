/*
 * Runs while the bonus wheel is shown: on entry it pauses the game and raises "ShowPlinkoWheel"
 * with the stored "PlinkoWheelBonusData". The wheel's "FSMShowWheelReward" applies the reward, and
 * "FSMHideWheel" unpauses, removes the bonus data and returns to "BetAwait". The double button is
 * refused for as long as this state runs.
 */
using System.Collections.Generic;
using org.ElvoMex.Core;
using SolreTec.Common.Device;
using UnityEngine;

namespace SolreTec.Plinko.States
{
    public class WheelSpinState : FSMScopeState
    {
        public WheelSpinState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
	        Bind("FSMHideWheel", Back);
	        Bind("FSMShowWheelReward", ShowPrize);
	        Bind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", InputReceived); 
	        AddEnter(Enter);
        }

        public override string StateName => "WheelSpin";

        private void InputReceived(ECustomInputCode input, EButtonMode mode)
        {
	        if (input == ECustomInputCode.DoubleButton)
	        {
		        Model.EventManager.Invoke("UI_CantLeaveToLobby");
		        return;
	        }
        }

        private void Enter()
        {
	        Model.Set("IsGamePaused", true);
	        Model.EventManager.Invoke("ShowPlinkoWheel", Model.Get<BonusData>("PlinkoWheelBonusData"));
        }

        private void ShowPrize()
        {
	        var data = Model.Get("PlinkoWheelBonusData", default(BonusData));
	        var gameLogic = Model.Get<GameLogic>("GameLogicInstance");
	        // A positive amount goes to the game's win; otherwise the drops are added to the
	        // free-game counter, so 2 shown plus 5 drops gives 7.
	        if (data.WinAmount > 0)
	        {
		        gameLogic.AddWinAmount(data.WinAmount);
	        }
	        else
	        {
		        Model.Set("FreeGamesDisplay", Model.GetInt("FreeGamesDisplay") + data.FreeDrops);
	        }
        }

        private void Back()
        {
	        Model.Set("IsGamePaused", false);
	        Model.Remove("PlinkoWheelBonusData");
	        Parent.Change("BetAwait");
        }
    }
}
