/*
 * State "Init" marks the game not ready, which stops GameLogic from spawning cars. It raises the
 * loading screen and normal panels, then moves to "Ready" after half a second.
 */
using org.ElvoMex.Core;

namespace SolreTec.Frogger.States
{
    public class InitState : FSMScopeState
    {
        public override string StateName => "Init";

        public InitState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
            AddOne(ToNext, 0.5f);
        }

        public void Enter()
        {
            Model.Set("IsReady", false);
            Model.EventManager.Invoke("LoadScreenIn");
            Model.EventManager.Invoke("UI_NormalPanels");
        }

        void ToNext()
        {
            Parent.Change("Ready");
        }
    }
}
