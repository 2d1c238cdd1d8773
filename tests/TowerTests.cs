/*
 * Plays Tower, game 4, on seat 1. The constructor sets the balance and starts recording seat
 * events. Each test sets the survive chance, drops blocks with B0, and checks the events and the
 * server balance. Dispose unbinds the recorder, restores the chance to 0.75 and sends the seat to
 * the lobby.
 */
using System;
using Xunit;
using static Tests.Cabinet;

namespace Tests
{
    /// <summary>
    /// Tower on seat 1, against the stand-in server.
    /// </summary>
    [Collection("Engine")]
    public class TowerTests : IDisposable
    {
        private readonly Cabinet _cabinet;
        private readonly Heard _heard;

        public TowerTests(Cabinet cabinet)
        {
            _cabinet = cabinet;
            _cabinet.SetBalance(1, 10000, _cabinet.Server.Games.Tower);
            _heard = new Heard(SeatModel(1), "AwaitingBet", "GameLost", "GameWon", "TakeMoney", "UI_ShowWinSum", "UI_CantLeaveToLobby");
        }

        /// <summary>
        /// Write-only shortcut for the server's tower survive chance. The tests use 1 for blocks
        /// that land and 0 for a miss.
        /// </summary>
        private double Chance { set => _cabinet.Server.Games.Tower.SurviveChance = value; }

        private ulong EnterTower()
        {
            Enter(1, 4);
            _heard.Next("AwaitingBet");
            return SeatModel(1).Get<ulong>("BetValue");
        }

        private void Drop(string then = "AwaitingBet")
        {
            Click(1, "B0");
            // Waits up to 10 s for the event instead of the default 5.
            _heard.Next(then, 10);
        }

        public void Dispose()
        {
            _heard.Dispose();
            _cabinet.Server.Games.Tower.SurviveChance = 0.75;
            ToLobby(1);
        }

        [Fact]
        public void BlocksThatLandCashOutForTheBetTimesTheFloorsMultiplier()
        {
            Chance = 1;
            var bet = EnterTower();
            Drop();
            Drop();
            // Two landed blocks leave CurrentFloor at 1, so floors count from 0.
            Assert.Equal(1, SeatModel(1).GetInt("CurrentFloor"));
            Click(1, "B1");
            _heard.Next("TakeMoney");
            // Cashing out at that floor pays 130 percent with integer division. A bet of 100 gives
            // 10000 - 100 + 130 = 10030, and the paid amount is checked after UI_ShowWinSum.
            Assert.Equal(10000 - bet + bet * 130 / 100, _cabinet.Server.Balance(1));
            _heard.Next("UI_ShowWinSum");
            Assert.Equal(bet * 130 / 100, SeatModel(1).Get<ulong>("WinAmount"));
            _heard.Next("AwaitingBet", 10);
            // The round ends with the floor reset to -1.
            Assert.Equal(-1, SeatModel(1).GetInt("CurrentFloor"));
        }

        [Fact]
        public void AMissedBlockFellsTheTowerAndTheBetIsLost()
        {
            Chance = 0;
            var bet = EnterTower();
            Drop("GameLost");
            Assert.Equal(10000 - bet, _cabinet.Server.Balance(1));
            _heard.Next("AwaitingBet", 10);
            Assert.Equal(-1, SeatModel(1).GetInt("CurrentFloor"));
        }

        [Fact]
        public void TheTopFloorIsTheTopWin()
        {
            Chance = 1;
            var bet = EnterTower();
            // Nine landings, then a tenth that wins, reaching floor 9 and paying ten times the
            // bet.
            for (var floor = 0; floor < 9; floor++) Drop();
            Drop("GameWon");
            Assert.Equal(9, SeatModel(1).GetInt("CurrentFloor"));
            Assert.Equal(10000 - bet + bet * 10, _cabinet.Server.Balance(1));
            _heard.Next("AwaitingBet", 10);
        }

        [Fact]
        public void LeavingMidRoundIsRefused()
        {
            Chance = 1;
            EnterTower();
            Drop();
            // Holding B0 and B1 together mid-round must be refused with UI_CantLeaveToLobby, and
            // the lobby must stay hidden.
            Command("press 1 B0");
            Command("press 1 B1");
            Command("release 1 B1");
            Command("release 1 B0");
            Assert.True(_heard.Count("UI_CantLeaveToLobby") > 0);
            Assert.False(Seat(1).Lobby.activeSelf);
        }
    }
}
