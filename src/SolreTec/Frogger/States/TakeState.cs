using org.ElvoMex.Core;

namespace SolreTec.Frogger.States
{
    /// <summary>
    /// Pays the win out, on the road after a cash-out or on the far bank after the top win, then
    /// after the cash-out time starts over from Ready.
    /// </summary>
    public class TakeState : FSMScopeState
    {
        public override string StateName => "Take";

        public TakeState(int playerIndex, IBinderScope scope) : base(playerIndex, scope)
        {
            AddEnter(Enter);
            AddOne(ToNext, GD_Values.CASHOUT_DURATION);
        }

        public void Enter()
        {
            Model.EventManager.Invoke("TakeMoney");
            Model.EventManager.Invoke("UI_HideAllTooltips");
            // The top win has shown its sum already, on entering GameWin.
            if (Model.GetInt(GD_Values.FrogJumpPosition) < Model.GetInt(GD_Values.RoadPartCount))
            {
                Model.EventManager.Invoke("UI_ShowWinSum", Model.Get<ulong>("WinAmount"), 3f, 1f);
            }
        }

        private void ToNext()
        {
            Model.Set(GD_Values.FrogJumpPosition, -1);
            Model.Set(GD_Values.PrizeSum, 0ul);
            Model.Set(GD_Values.PrizeSumDelta, 0ul);
            Model.Set("WinAmount", 0ul);
            Parent.Change("Ready");
        }
    }
}
