/*
 * Announces GameLost on entry, then ToNext, registered with 1 s, sets CurrentFloor back to -1 so
 * the next bet opens a new round, and returns to Ready.
 */
using org.ElvoMex.Core;

namespace SolreTec.Tower.States
{

    public class FailState : FSMScopeState
    {
        public override string StateName => "Fail";

        public FailState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
            AddOne(ToNext, 1f);
        }

        public void Enter()
        {
            Model.EventManager.Invoke("GameLost");
        }
        
        void ToNext()
        {
            Model.Set("CurrentFloor",-1);
            Parent.Change("Ready");
        }
    }
}
