/*
 * Runs while the round is in flight. On enter it hides tooltips, turns on "KfToWinAmount" so
 * ViewWinSetter keeps the win amount following the shown multiplier, and raises "StartFly".
 * Releasing Select moves to "TakeAwait" to cash out, and a "SendFlyFail" event moves to "Fail".
 * Pressing both buttons only raises a notice that leaving to the lobby is blocked.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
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
    public class FlyState : FSMScopeState
    {
        public override string StateName
        {
            get
            {
                return "Fly";
            }
        }

        public FlyState(int playerIndex, og.IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);

            Bind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", InputReceived);
            Bind("SendFlyFail", OnFlyOut);
        }



        public void Enter()
        {
            Model.EventManager.Invoke("UI_HideAllTooltips");
            // TakeAwaitState turns this off again, so the amount stops following the multiplier
            // once a take is requested.
            Model.Set("KfToWinAmount", true);
            Model.EventManager.Invoke("StartFly");
        }

        void InputReceived(ECustomInputCode input, EButtonMode mode)
        {
            if(input == ECustomInputCode.DoubleButton && mode == EButtonMode.Down)
            {
                Model.EventManager.Invoke("UI_CantLeaveToLobby");
                return;
            }

            if (input == ECustomInputCode.Select && mode == EButtonMode.Up)
            {
                Parent.Change("TakeAwait", false);
                return;
            }
        }

        public void OnFlyOut()
        {
            Parent.Change("Fail", false);
        }
    }
}
