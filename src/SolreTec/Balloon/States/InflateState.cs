/*
 * Plays one inflation after a pull and picks the next state from the stored result. Enter raises
 * InflateEvent, plus a win or lose event based on "JumpStatus". OnAnimOver, passed to AddOne with
 * 1f, then moves to Fail, GameWin or back to BetAwait.
 */
#region usings
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
using ZalmeNo.Internal.Proto.QuadaNia;
#endregion

namespace SolreTec.Balloon.States
{
    public class InflateState : FSMScopeState
    {
        public override string StateName => "Inflate";
        
        public InflateState (int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(() => Enter());
            AddOne(OnAnimOver, 1f);
        }

        private bool Win;

        public void Enter()
        {
            Model.EventManager.Invoke("UI_HideAllTooltips");
            Model.EventManager.Invoke("InflateEvent");
            // Only Lose counts as a loss, so both InPlay and Win take the win path.
            Win = Model.Get<PBalloonStateStatus>("JumpStatus") != PBalloonStateStatus.Lose;
            if (Win)
            {
                Model.EventManager.Invoke("BetWin");
            }
            else
            {
                Model.EventManager.Invoke("BetLose");
            }
        }

        private void OnAnimOver()
        {
            if (Win)
            {
                // With "BalloonMaxLVL" at 8, as ReadyState sets it, a level of 7 or higher ends in
                // GameWin.
                if (Model.GetInt("BalloonLVL") >= Model.GetInt("BalloonMaxLVL") - 1)
                {
                    Model.EventManager.Invoke("BigWinBalloonEvent");
                    Parent.Change("GameWin");
                }
                else
                {
                    Parent.Change("BetAwait");
                }
            }
            else
            {
                Parent.Change("Fail");
            }
        }
    }
}
