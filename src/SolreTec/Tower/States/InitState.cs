/*
 * Clears IsReady and starts the load screen and normal panels on entry, then ToNext, registered
 * with 0.5 s, moves to Ready.
 */
using org.ElvoMex.Core;

namespace SolreTec.Tower.States
{

    public class InitState : FSMScopeState
    {
        public override string StateName => "Init";

        public InitState(int playerIndex, IBinderScope scope):base(playerIndex, scope)
        {
            AddEnter(Enter);
            AddOne(ToNext, .5f);
        }

        public void Enter()
        {
            Model.Set("IsReady",false);
            Model.EventManager.Invoke("LoadScreenIn");
            Model.EventManager.Invoke("UI_NormalPanels");
        }
        
        void ToNext()
        {
            Parent.Change("Ready");
        }
    }
}
