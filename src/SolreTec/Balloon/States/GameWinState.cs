/*
 * Marks reaching the top level by raising GameWon on entry. It then moves to Take through ToNext,
 * passed to AddOne with 3f, and Take shows the win amount that BetAwait stored from the server.
 */
#region usings
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
#endregion

namespace SolreTec.Balloon.States
{
    public class GameWinState : FSMScopeState
    {
        public override string StateName => "GameWin";

        public GameWinState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(() => Enter());
            AddOne(ToNext, 3f);
        }

        private void Enter()
        {
            Model.EventManager.Invoke("GameWon");
        }

        private void ToNext()
        {
            Parent.Change("Take");
        }
    }
}
