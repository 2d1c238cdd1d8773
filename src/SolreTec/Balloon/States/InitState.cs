/*
 * Opening state: marks the player not ready, raises the load screen, then moves to Ready through
 * ToNext with 0.5f.
 */
#region usings
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
using org.ElvoMex.Core.Settings;
#endregion

namespace SolreTec.Balloon.States
{
    public class InitState : FSMScopeState
    {
        public override string StateName => "Init";

        public InitState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(() => Enter());
            AddOne(ToNext, 0.5f);
        }

        public void Enter()
        {
            // ReadyState passes !IsReady to Upd_Balance, so the first info response after Init
            // passes true.
            Model.Set("IsReady", false);
            Model.EventManager.Invoke("LoadScreenIn");
            Model.EventManager.Invoke("UI_NormalPanels");
        }

        private void ToNext()
        {
            Parent.Change("Ready");
        }
    }
}
