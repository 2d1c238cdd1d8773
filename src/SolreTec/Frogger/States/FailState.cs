/*
 * State "Fail" raises "GameLost" on entry so a car runs over the frog. Three seconds later it
 * resets the position to -1, clears both prize sums and returns to "Ready" for a new run.
 */
using org.ElvoMex.Core;

namespace SolreTec.Frogger.States
{
    public class FailState : FSMScopeState
    {
        public override string StateName => "Fail";

        public FailState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
            AddOne(ToNext, 3f);
        }

        public void Enter()
        {
            Model.EventManager.Invoke("GameLost");
        }

        private void ToNext()
        {
            Model.Set("FrogJumpPosition", -1);
            Model.Set("PrizeSumDelta", 0ul);
            Model.Set("PrizeSum", 0ul);
            Parent.Change("Ready");
        }
    }
}
