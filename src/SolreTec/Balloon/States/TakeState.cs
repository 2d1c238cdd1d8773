/*
 * Shows the collected sum: Enter raises TakeMoney, hides tooltips and passes "WinAmount" with 3f
 * and 1f to UI_ShowWinSum. ToNext, registered through AddOne with 3f, clears the level and win
 * amount and returns to Ready for a new round.
 */
#region usings
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
#endregion

namespace SolreTec.Balloon.States
{
    public class TakeState : FSMScopeState
    {
        public override string StateName => "Take";

        public TakeState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(() => Enter());
            AddOne(ToNext, 3f);
        }

        public void Enter()
        {
            Model.EventManager.Invoke("TakeMoney");
            Model.EventManager.Invoke("UI_HideAllTooltips");
            Model.EventManager.Invoke("UI_ShowWinSum", Model.Get<ulong>("WinAmount"), 3f, 1f);
        }

        private void ToNext()
        {
            Model.Set("BalloonLVL", -1);
            Model.Set("WinAmount", 0ul);
            Parent.Change("Ready");
        }
    }
}
