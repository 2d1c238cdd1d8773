/*
 * State "AwaitJump" raises "AwaitJump" on entry so GameLogic can check whether the frog's current
 * part is clear. It moves to "Jump" when "SendJumpEvent" comes back, and a double-button press
 * during the wait only shows the can't-leave message.
 */
using SolreTec.Common.Device;
using org.ElvoMex.Core;

namespace SolreTec.Frogger.States
{
    public class AwaitJumpState : FSMScopeState
    {
        public override string StateName => "AwaitJump";

        public AwaitJumpState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
            Bind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", InputReceived);
            Bind("SendJumpEvent", ToJump);
        }

        public void Enter()
        {
            Model.EventManager.Invoke("AwaitJump");
        }

        /// <summary>
        /// Every other input is ignored while the wait lasts.
        /// </summary>
        private void InputReceived(ECustomInputCode input, EButtonMode mode)
        {
            if (input == ECustomInputCode.DoubleButton && mode == EButtonMode.Down)
            {
                Model.EventManager.Invoke("UI_CantLeaveToLobby");
                return;
            }
        }

        private void ToJump()
        {
            Parent.Change("Jump");
        }
    }
}
