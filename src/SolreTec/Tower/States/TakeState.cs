/*
 * Plays the cash-out: on entry it raises TakeMoney and hides all tooltips. ToNext, registered with
 * AddOne at 3.3, resets CurrentFloor to -1 and returns to Ready.
 */
using org.ElvoMex.Core;

namespace SolreTec.Tower.States
{
    public class TakeState : FSMScopeState
    {
        public override string StateName => "Take";

        public TakeState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
            AddOne(ToNext, 3.3f);
        }

        #region FSM

        public void Enter()
        {
            Model.EventManager.Invoke("TakeMoney");
            Model.EventManager.Invoke("UI_HideAllTooltips");
        }

        private void ToNext()
        {
            Model.Set("CurrentFloor", -1);
            Parent.Change("Ready");
        }

        #endregion
    }
}
