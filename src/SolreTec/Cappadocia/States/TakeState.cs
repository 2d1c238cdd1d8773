/*
 * Shows the cashout. On enter it raises "TakeMoney", the event BalloonAnimations binds to its
 * cashout clip, and hides tooltips. It then waits for a "SendFlyFail" event, which moves it to
 * "Fail", so a taken round ends through the same reset path as a lost one.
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

namespace SolreTec.Cappadocia.States
{
    public class TakeState : FSMScopeState
    {
        public override string StateName
        {
            get
            {
                return "Take";
            }
        }
        public TakeState(int playerIndex, og.IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
            // Leaving through Fail resets the win amount and multiplier after three seconds and
            // returns to Ready.
            Bind("SendFlyFail", ToNext);
        }

        protected override bool CanLeaveToLobbyOnStart => true;

        public void Enter() {
            Model.EventManager.Invoke("TakeMoney");
            Model.EventManager.Invoke("UI_HideAllTooltips");
        }

        private void ToNext() {
            Parent.Change("Fail", false);
        }

    }
}
