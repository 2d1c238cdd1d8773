/*
 * Marks the game ready on entry, hides the loading screen, zeroes the win, requests a balance
 * sync, gate redraw and restart, then moves straight on to "BetAwait".
 */
using org.ElvoMex.Core;

namespace SolreTec.Plinko.States
{
    public class ReadyState : FSMScopeState
    {
        public ReadyState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
	        AddEnter(Enter);
        }

        public override string StateName => "Ready";


        public void Enter()
        {
	        Model.Set("IsReady", true);
	        Model.EventManager.Invoke("LoadScreenOut");
	        Model.Set("WinAmount", 0UL);
	        Model.EventManager.Invoke("SyncBalance");
	        Model.EventManager.Invoke("RedrawGates");
	        Model.EventManager.Invoke("RestartGame");
	        Parent.Change("BetAwait");
        }
    }
}
