/*
 * Shows a lost round: on entry it raises GameLost and sets the win amount to zero. ToNext, passed
 * to AddOne with 1.5f, sets the level back to -1 and returns to Ready, which requests fresh game
 * info.
 */
#region usings
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
#endregion

namespace SolreTec.Balloon.States
{
    public class FailState : FSMScopeState
    {
        public override string StateName => "Fail";

        public FailState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(() => Enter());
            AddOne(ToNext, 1.5f);
        }

        public void Enter()
        {
            Model.EventManager.Invoke("GameLost");
            Model.Set("WinAmount", 0ul);
        }

        private void ToNext()
        {
            Model.Set("BalloonLVL", -1);
            Parent.Change("Ready");
        }
    }
}
