/*
 * State "Jump" hides tooltips and raises "FrogJump" on entry to scroll the view. After 0.6 seconds
 * it spawns any pending moped bonus, then uses "JumpStatus" from the bet reply to choose the next
 * state: Lose goes to "Fail", InPlay back to "BetAwait", Win to "GameWin".
 */
using org.ElvoMex.Core;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace SolreTec.Frogger.States
{
    public class JumpState : FSMScopeState
    {
        public override string StateName => "Jump";

        public JumpState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
            AddOne(OnJumpOver, 0.6f);
        }

        /// <summary>
        /// Reads "JumpStatus", falling back to Unspecified when it has not been set.
        /// </summary>
        private PFrogStateStatus status => Model.Get<PFrogStateStatus>("JumpStatus", PFrogStateStatus.Unspecified);

        public void Enter()
        {
            Model.EventManager.Invoke("UI_HideAllTooltips");
            Model.EventManager.Invoke("FrogJump");
        }

        private void OnJumpOver()
        {
            if (Model.GetBool("NeedToSpawnMoped"))
            {
                // The flag is cleared right after the spawn, so each prize increase produces one
                // moped.
                Model.EventManager.Invoke("SpawnMoped", Model.Get("PrizeSumDelta"));
                Model.Set("NeedToSpawnMoped", false);
            }
            switch (status)
            {
                case PFrogStateStatus.Lose:
                    Model.EventManager.Invoke("BetLose");
                    Parent.Change("Fail");
                    // A lost run clears the pending win amount.
                    Model.Set("WinAmount", 0ul);
                    break;
                case PFrogStateStatus.InPlay:
                    Model.EventManager.Invoke("BetWin");
                    Parent.Change("BetAwait");
                    break;
                case PFrogStateStatus.Win:
                    Model.EventManager.Invoke("BetWin");
                    Parent.Change("GameWin");
                    break;
                // Any other status only logs an error; no timer or event in this state moves the
                // machine on, so it stays in "Jump".
                default:
                    Log.Error("GD_Values.JumpStatus is not set into IN_PLAY or LOSE.\nState is: " + status);
                    break;
            }
        }

        private void OnError(System.Exception err) =>
            Log.Error("Server Request error during " + GetType().Name + ": " + err);
    }
}
