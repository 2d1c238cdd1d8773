/*
 * Ends a lost round. On enter it raises "EndFly" and "GameLost". Three seconds later it resets the
 * win amount to 0 and the multiplier to 100 and returns to "Ready".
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
    public class FailState : FSMScopeState
    {
        public override string StateName
        {
            get
            {
                return "Fail";
            }
        }

        public FailState(int playerIndex, og.IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
            AddOne(ToNext, 3);
        }

        protected override bool CanLeaveToLobbyOnStart => true;

        public void Enter() {
            Model.EventManager.Invoke("EndFly");
            Model.EventManager.Invoke("GameLost");
        }

        private void ToNext()
        {
            // 100 is the neutral multiplier: ViewKF divides by 100 and shows it as 1.00x.
            Model.Set("WinAmount", 0ul);
            Model.Set("KfValue", 100ul);
            // Ready raises "RestartGame", so the views reset before the next bet.
            Parent.Change("Ready", false);
        }
    }
}
