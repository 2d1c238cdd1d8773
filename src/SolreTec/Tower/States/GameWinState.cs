/*
 * Shows the stored WinAmount and announces GameWon on entry, then ToNext, registered with 3 s,
 * resets CurrentFloor to -1 so the next bet starts a new round, and returns to Ready.
 */
using org.ElvoMex.Core;
using UnityEngine;

namespace SolreTec.Tower.States
{

    public class GameWinState : FSMScopeState
    {
        public override string StateName => "GameWin";

        public GameWinState(int playerIndex, IBinderScope scope):base(playerIndex, scope)
        {
            AddEnter(Enter);
            AddOne(ToNext, 3f);
        }

        void Enter()
        {
            Model.EventManager.Invoke("UI_ShowWinSum", Model.Get<ulong>("WinAmount"), 3f, 1f);    
            Model.EventManager.Invoke("GameWon");
        }

        void ToNext()
        {
            Model.Set("CurrentFloor",-1);
            Parent.Change("Ready");
        }
    }
}
