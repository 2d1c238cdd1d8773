/*
 * Plays Plinko, game 3, on seat 1 through the game server's Plinko settings. Tests set the lose
 * and bonus chances or gate multipliers, enter, drop a ball with B0, and check the drop data,
 * balances and recorded events. The last test walks the path finder of the board the scene built,
 * from start nails to every gate and exit. Dispose restores the settings and sends the seat back
 * to the lobby.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using SolreTec.Plinko;
using UniRx;
using Xunit;
using static Tests.Cabinet;

namespace Tests
{
    /// <summary>
    /// Plinko on seat 1, against the stand-in server, and the path finder on the board that the
    /// scene builds.
    /// </summary>
    [Collection("Engine")]
    public class PlinkoTests : IDisposable
    {
        private readonly Cabinet _cabinet;
        private readonly Heard _heard;
        /// <summary>
        /// ViewBalance as seen while the ball is still falling, which the win test checks.
        /// </summary>
        private ulong _shownWhileFalling;

        public PlinkoTests(Cabinet cabinet)
        {
            _cabinet = cabinet;
            _cabinet.SetBalance(1, 10000);
            _heard = new Heard(SeatModel(1), "AwaitingBet", "BetWin", "BetLose", "ShowPlinkoWheel");
        }

        /// <summary>
        /// The server-side Plinko settings, reached through the server assembly's alias.
        /// </summary>
        private server::GameServer.Plinko Server => _cabinet.Server.Games.Plinko;

        private ulong EnterPlinko()
        {
            Enter(1, 3);
            _heard.Next("AwaitingBet");
            return SeatModel(1).Get<ulong>("BetValue");
        }

        private DropData Drop()
        {
            DropData drop = null;
            // Keeps the last drop data that the model announces during this drop.
            org.ElvoMex.Core.DEventMethod<DropData> keep = d => drop = d;
            SeatModel(1).EventManager.Bind("OnPlinkoBallDropDataChanged", keep);
            Click(1, "B0");
            Assert.True(Pump(() => SeatModel(1).GetInt("ActiveBallsCount") > 0));
            // Read as soon as a ball is active, before the win is shown.
            _shownWhileFalling = SeatModel(1).Get<ulong>("ViewBalance");
            // The drop is over only when no ball is active, no free ball is queued and the game is
            // not paused. The 20 s limit leaves time for a bonus wheel and its free balls.
            Assert.True(Pump(() => SeatModel(1).GetInt("ActiveBallsCount") == 0 && SeatModel(1).Get("FreeGamesQueue", new System.Collections.Generic.Queue<DropData>()).Count == 0
                                   && !SeatModel(1).GetBool("IsGamePaused"), 20));
            SeatModel(1).EventManager.UnBind("OnPlinkoBallDropDataChanged", keep);
            return drop;
        }

        public void Dispose()
        {
            _heard.Dispose();
            Server.LoseChance = 0.4;
            Server.BonusChance = 0.1;
            Server.Kfs[2] = 50;
            ToLobby(1);
        }

        [Fact]
        public void AWinningBallEndsInAGateAndPaysTheBetTimesItsMultiplier()
        {
            Server.LoseChance = 0;
            Server.BonusChance = 0;
            // Copies multiplier 1 into slot 2; the gates must then carry the multipliers from
            // index 1 onward, in order.
            Server.Kfs[2] = Server.Kfs[1];
            var bet = EnterPlinko();
            var gates = SeatModel(1).Get<GameLogic>("GameLogicInstance").Gates;
            Assert.Equal(Server.Kfs.Skip(1).Select(k => (ulong)k), gates.Select(g => g.TrueKF));
            var drop = Drop();
            Assert.Equal(DropData.BallTypes.Win, drop.State);
            // The win is the bet times the gate's multiplier in hundredths, with integer division;
            // for example, 100 × 150 / 100 = 150.
            Assert.Equal(bet * drop.TargetKF / 100, drop.WinAmount);
            Assert.Equal(10000 - bet + drop.WinAmount, _cabinet.Server.Balance(1));
            // While the ball falls, the view shows only the bet deducted; it later catches up to
            // the server balance.
            Assert.Equal(10000 - bet, _shownWhileFalling);
            Assert.True(Pump(() => SeatModel(1).Get<ulong>("ViewBalance") == _cabinet.Server.Balance(1)));
            Assert.Equal(1, _heard.Count("BetWin"));
        }

        [Fact]
        public void ALostBallLeavesByAnExitAndTheBetIsGone()
        {
            Server.LoseChance = 1;
            Server.BonusChance = 0;
            var bet = EnterPlinko();
            Assert.Equal(DropData.BallTypes.Lose, Drop().State);
            Assert.Equal(10000 - bet, _cabinet.Server.Balance(1));
            Assert.Equal(1, _heard.Count("BetLose"));
        }

        [Fact]
        public void ABonusSpinsTheWheelAndItsFreeBallsDropAndPayBeforePlayResumes()
        {
            Server.LoseChance = 0;
            Server.BonusChance = 1;
            EnterPlinko();
            var arrow = Seat(1).GetComponentInChildren<PlinkoWheel>(true).Arrow;
            var tilts = new List<float>();
            DropData drop;
            // Maps the arrow's z angle into -180 to 180 and records each change while the ball
            // drops.
            using (arrow.ObserveEveryValueChanged(a => a.localEulerAngles.z > 180 ? a.localEulerAngles.z - 360 : a.localEulerAngles.z).Subscribe(tilts.Add))
                drop = Drop();
            Assert.Equal(DropData.BallTypes.Bonus, drop.State);
            // The wheel must tilt past 1 degree one way and never past -1 degree the other way.
            Assert.Contains(tilts, t => t > 1);
            Assert.DoesNotContain(tilts, t => t < -1);
            Assert.True(_heard.Count("ShowPlinkoWheel") >= 1);
            Assert.True(Pump(() => SeatModel(1).Get<ulong>("ViewBalance") == _cabinet.Server.Balance(1)));
            Assert.Equal(_cabinet.Server.Balance(1), SeatModel(1).Get<ulong>("BalanceValue"));
            // AwaitingBet is heard twice: once on entering and once when play resumes after the
            // free balls.
            Assert.Equal(2, _heard.Count("AwaitingBet"));
        }

        [Fact]
        public void TheBoardHasARouteToEveryGateAndExitAndNoneThroughABlockedSide()
        {
            EnterPlinko();
            var logic = SeatModel(1).Get<GameLogic>("GameLogicInstance");
            // Routes start from start nail 4 and must end at each gate's or bonus gate's nail,
            // with that gate on the last step.
            var start = logic.AimBall.StartNails[4];
            foreach (var gate in logic.Gates.Concat(logic.BonusGates))
            {
                var path = logic.Pathfinder.FindPath(start, gate.RelatedNail);
                Assert.NotEmpty(path);
                Assert.Same(gate, path[^1].Gate);
            }

            // Exit nails are those at y 2 or higher that neighbour an Out item, and each must be
            // reachable.
            var exits = logic.Pathfinder.GetComponentsInChildren<Nail>().Where(n => n.Position.y >= 2
                && n.Near.Any(p => p.Type == PathItem.Types.Out)).ToList();
            Assert.NotEmpty(exits);
            foreach (var exit in exits) Assert.NotEmpty(logic.Pathfinder.FindPath(start, exit));
            // Routes to the gates from start nail 0 must never step on CantMove or Out items.
            foreach (var path in logic.Gates.Select(g => logic.Pathfinder.FindPath(logic.AimBall.StartNails[0], g.RelatedNail)))
                Assert.DoesNotContain(path, step => step.Type == PathItem.Types.CantMove || step.Type == PathItem.Types.Out);
        }
    }
}
