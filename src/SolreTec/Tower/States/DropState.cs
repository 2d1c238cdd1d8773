/*
 * Plays the drop of a block and, when HouseAnimationFinished arrives, chooses the next state from
 * the TGameStatus set by BetAwaitState's response: Fail with WinAmount cleared on Lose, BetAwait
 * on InPlay, GameWin on Win. Any other status, including Unspecified when none is stored, logs an
 * error and stays in Drop.
 */
using org.ElvoMex.Core;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace SolreTec.Tower.States
{

    public class DropState : FSMScopeState
    {
        public override string StateName => "Drop";

        PTowerStateStatus status => Model.Get<PTowerStateStatus>("TGameStatus", PTowerStateStatus.Unspecified);
        
        public DropState(int playerIndex, IBinderScope scope):base(playerIndex, scope)
        {
            AddEnter(Enter);
            Bind("HouseAnimationFinished", OnAnimDone);
        }

        public void Enter()
        {
            Model.EventManager.Invoke("UI_HideAllTooltips");
            Model.EventManager.Invoke("TowerDrop");
        }

        void OnAnimDone()
        {
            switch (status)
            {
                case PTowerStateStatus.Lose:
                    Model.EventManager.Invoke("BetLose");
                    Parent.Change("Fail");
                    Model.Set("WinAmount", 0UL);
                    break;
                case PTowerStateStatus.InPlay:
                    Model.EventManager.Invoke("BetWin");
                    Parent.Change("BetAwait");
                    break;
                case PTowerStateStatus.Win:
                    Model.EventManager.Invoke("BetWin");
                    Parent.Change("GameWin");
                    break;
                default:
                    Log.Error("GD_Values.GameStatus is not set into IN_PLAY or LOSE.\nState is: " + status);
                    break;
            }
        }
        
    }
}
