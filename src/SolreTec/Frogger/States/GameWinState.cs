/*
 * State "GameWin" follows the last part. Entry moves the position to RoadPartCount so the view
 * scrolls to the end. At 0.6 seconds it shows the win sum and plays the big coin effects, and at
 * 3.6 seconds it goes to "Take". Once the win display starts, a click skips straight to "Ready"
 * with the run cleared.
 */
using org.ElvoMex.Core;
using SolreTec.Common.Device;

namespace SolreTec.Frogger.States
{
    public class GameWinState : FSMScopeState
    {
        public override string StateName => "GameWin";

        public GameWinState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
            AddOne(OnJumpOver, 0.6f);
            AddOne(ToNext, 3.6f);
            Bind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", InputReceived);
        }

        protected override bool CanLeaveToLobbyOnStart => true;

        private void Enter()
        {
            Model.Set("FrogJumpPosition", Model.GetInt("RoadPartCount"));
            Model.EventManager.Invoke("FrogJump");
            dancing = false;
        }

        /// <summary>
        /// Becomes true only when the win display starts, so clicks during the final jump are
        /// ignored. Enter resets it on each win.
        /// </summary>
        private bool dancing = false;

        private void OnJumpOver()
        {
            Model.EventManager.Invoke("UI_ShowWinSum", new object[]
            {
                Model.Get<ulong>("WinAmount"), 4f, 1f
            } );
            Model.EventManager.Invoke("GameWon");
            dancing = true;
        }

        void InputReceived(ECustomInputCode input, EButtonMode mode)
        {
            if (dancing && input == ECustomInputCode.ClickButton && mode == EButtonMode.Up)
                Skip();
        }

        private void Skip()
        {
            Model.Set("FrogJumpPosition", -1);
            Model.Set("PrizeSumDelta", 0ul);
            Model.Set("PrizeSum", 0ul);
            Parent.Change("Ready");
        }

        private void ToNext()
        {
            // Reached only if no click skipped ahead during the 3.6-second wait.
            Parent.Change("Take");
        }
    }
}
