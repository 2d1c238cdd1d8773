/*
 * Drives seat state machines directly, without a scene. Each test adds real game states or
 * MarkState recorders to an FSM over a bare Scope. It then moves the machine with Start, Change,
 * Invoke and DoUpdate and checks the entry order and model values. MarkState stands in for states
 * a test does not exercise and can raise a server error on demand.
 */
using System;
using System.Collections.Generic;
using org.ElvoMex.Core;
using org.ElvoMex.Core.FiniteStateMachine;
using org.ElvoMex.Core.Model;
using SolreTec;
using Xunit;
using ZalmeNo.Internal.Proto.QuadaNia;
using TowerDrop = SolreTec.Tower.States.DropState;
using TowerFail = SolreTec.Tower.States.FailState;
using TowerInit = SolreTec.Tower.States.InitState;

namespace Tests
{
    /// <summary>
    /// Minimal binder scope: only a fresh DynamicModel for the states to share.
    /// </summary>
    public class Scope : IBinderScope
    {
        public DynamicModel Model { get; } = new DynamicModel();
    }

    /// <summary>A seat state that only records its entries, standing for the states a test does not need.</summary>
    public class MarkState : FSMScopeState
    {
        private readonly string _name;
        public MarkState(string name, IBinderScope scope, List<string> entered) : base(1, scope)
        {
            _name = name;
            // Records the name on each entry, into the list that the test reads.
            AddEnter(() => entered.Add(name));
        }

        public override string StateName => _name;
        /// <summary>
        /// Reports a request error to the base state's error handling, whose routing the
        /// server-error test checks.
        /// </summary>
        public void FailRequest() => OnServerRequestError(new Exception("server down"));
    }

    public class FsmTests
    {
        private readonly Scope _scope = new Scope();
        private readonly List<string> _entered = new List<string>();
        private readonly FSM _fsm = new FSM();

        private MarkState Mark(string name)
        {
            var state = new MarkState(name, _scope, _entered);
            _fsm.Add(state);
            return state;
        }

        [Fact]
        public void TowerDropThatLosesGoesToFailWhichSeesTheOldWinThenReturnsToReady()
        {
            _fsm.Add(new TowerDrop(1, _scope));
            _fsm.Add(new TowerFail(1, _scope));
            Mark("Ready");
            // Starts at 1 so that a handler that never ran cannot pass as having read 0.
            ulong winSeenByFail = 1;
            _scope.Model.EventManager.Bind("GameLost", () => winSeenByFail = _scope.Model.Get<ulong>("WinAmount"));
            _scope.Model.Set("WinAmount", 500UL);
            _fsm.Start("Drop");

            // A lost status plus HouseAnimationFinished takes Drop to Fail. GameLost must fire
            // while WinAmount is still 500, and the win is cleared to 0 after that.
            _scope.Model.Set("TGameStatus", PTowerStateStatus.Lose);
            _fsm.Invoke("HouseAnimationFinished");

            Assert.Equal(500UL, winSeenByFail);
            Assert.Equal(0UL, _scope.Model.Get<ulong>("WinAmount"));
            // Fail returns to Ready after more than 0.6 s but within 1.2 s, and resets
            // CurrentFloor to -1.
            _fsm.DoUpdate(0.6f);
            Assert.Empty(_entered);
            _fsm.DoUpdate(0.6f);
            Assert.Equal(new[] { "Ready" }, _entered);
            Assert.Equal(-1, _scope.Model.GetInt("CurrentFloor"));
        }

        [Fact]
        public void OneShotTimerIsCancelledOnExitAndRearmedOnEachEntry()
        {
            _fsm.Add(new TowerInit(1, _scope));
            Mark("Ready");
            Mark("Other");
            _fsm.Start("Init");
            _fsm.DoUpdate(0.4f);
            _fsm.Change("Other");
            // Leaving Init at 0.4 s and coming back restarts its timer. Another 0.4 s is not
            // enough, but 0.2 s after that Ready is entered, so the delay lies between 0.4 and 0.6
            // s and counts from the latest entry.
            _fsm.Change("Init");
            _fsm.DoUpdate(0.4f);
            Assert.Equal(new[] { "Other" }, _entered);
            _fsm.DoUpdate(0.2f);
            Assert.Equal(new[] { "Other", "Ready" }, _entered);
            // A further 5 s enters nothing more, so the timer fires only once per entry.
            _fsm.DoUpdate(5f);
            Assert.Equal(2, _entered.Count);
        }

        [Fact]
        public void ChangeFromInsideEnterLeavesTheNewStateCurrent()
        {
            _fsm.Add(new SolreTec.Plinko.States.ReadyState(1, _scope));
            Mark("BetAwait");
            Mark("ToLobby");
            // Ready changes to BetAwait from inside its own enter. The later exit event reaching
            // ToLobby shows that BetAwait, not Ready, is current.
            _fsm.Start("Ready");
            Assert.Equal(new[] { "BetAwait" }, _entered);
            Assert.True(_scope.Model.GetBool("IsReady"));
            _scope.Model.Set("CanLeaveToLobby", true);
            _fsm.Invoke("ExitToLobbyEvent");
            Assert.Equal(new[] { "BetAwait", "ToLobby" }, _entered);
        }

        [Fact]
        public void LeavingToLobbyNeedsCanLeaveToLobbyWhichEachEntryResets()
        {
            Mark("Play");
            Mark("ToLobby");
            _scope.Model.Set("CanLeaveToLobby", true);
            // Entering Play resets CanLeaveToLobby to false even though it was set before Start,
            // so the first exit event is ignored. The default of true passed to GetBool proves
            // that false is stored.
            _fsm.Start("Play");
            _fsm.Invoke("ExitToLobbyEvent");
            Assert.Equal(new[] { "Play" }, _entered);
            Assert.False(_scope.Model.GetBool("CanLeaveToLobby", true));

            _scope.Model.Set("CanLeaveToLobby", true);
            _fsm.Invoke("ExitToLobbyEvent");
            Assert.Equal(new[] { "Play", "ToLobby" }, _entered);
        }

        [Fact]
        public void ServerErrorGoesToOnErrorWhenItExistsElseToLobby()
        {
            var play = Mark("Play");
            Mark("ToLobby");
            _fsm.Start("Play");
            play.FailRequest();
            // Without an OnError state, the error sends the seat to ToLobby and stores the
            // exception as LastRequestError.
            Assert.Equal("ToLobby", _entered[^1]);
            Assert.Equal("server down", _scope.Model.Get<Exception>("LastRequestError").Message);

            // A state added after Start is still used: once OnError exists, the same error goes
            // there.
            Mark("OnError");
            _fsm.Change("Play");
            play.FailRequest();
            Assert.Equal("OnError", _entered[^1]);
        }

        [Fact]
        public void DisposedMachineIgnoresEventsAndTime()
        {
            _fsm.Add(new TowerInit(1, _scope));
            Mark("Ready");
            _fsm.Start("Init");
            // After Dispose, neither time nor events move the machine, so Init never reaches
            // Ready.
            _fsm.Dispose();
            _fsm.DoUpdate(1f);
            _fsm.Invoke("ExitToLobbyEvent");
            Assert.Empty(_entered);
        }
    }
}
