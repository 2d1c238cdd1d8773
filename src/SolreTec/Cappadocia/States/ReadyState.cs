/*
 * Prepares the view for a new round and moves on at once. On enter it shows the start tooltip,
 * sets "IsReady", hides the load screen, multiplier panel and win sum, and raises "RestartGame" so
 * the balloon and multiplier views reset. It then changes to "BetAwait" in the same call.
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
    public class ReadyState : FSMScopeState
    {
        public override string StateName
        {
            get
            {
                return "Ready";
            }
        }
        public ReadyState(int playerIndex, og.IBinderScope scope) : base(playerIndex, scope) 
        {
            AddEnter(Enter);
        }

        protected override bool CanLeaveToLobbyOnStart => true;

        public void Enter() {
            Model.EventManager.Invoke("UI_ShowStartTooltip");
            Model.Set("IsReady", true);
            Model.EventManager.Invoke("LoadScreenOut");
            Model.EventManager.Invoke("UI_HideKFPanel");
            Model.EventManager.Invoke("UI_HideWinSum");
            Model.EventManager.Invoke("RestartGame");
            // The state changes inside Enter, so the player never waits here; all the setup above
            // must run before this line.
            Parent.Change("BetAwait", false);
        }
    }
}
