/*
 * Plays Frogger, game 2, on seat 1 through button clicks and server settings. The constructor
 * fixes the bonus chance and the balance and starts recording seat events. Each test sets the
 * survive chance, enters the game and hops, then checks the recorded events and the server
 * balance. Dispose unbinds the recorder, restores both chances and returns the seat to the lobby.
 */
using System;
using System.Linq;
using SolreTec;
using SolreTec.LobbyCarousel;
using Xunit;
using static Tests.Cabinet;

namespace Tests
{
    /// <summary>
    /// Frogger on seat 1, against the stand-in server.
    /// </summary>
    [Collection("Engine")]
    public class FroggerTests : IDisposable
    {
        private readonly Cabinet _cabinet;
        private readonly Heard _heard;

        public FroggerTests(Cabinet cabinet)
        {
            _cabinet = cabinet;
            _cabinet.Server.Games.FrogBonusChance = 0;
            _cabinet.SetBalance(1, 10000, _cabinet.Server.Games.Frog);
            _heard = new Heard(SeatModel(1), "AwaitingBet", "GameLost", "GameWon", "TakeMoney", "UI_CantLeaveToLobby", "SpawnMoped");
        }

        /// <summary>
        /// Write-only shortcut for the frog's survive chance on the server. The tests use 1 for
        /// hops that land and 0 for one that fails.
        /// </summary>
        private double Chance { set => _cabinet.Server.Games.Frog.SurviveChance = value; }

        private ulong EnterFrogger()
        {
            Enter(1, 2);
            _heard.Next("AwaitingBet");
            return SeatModel(1).Get<ulong>("BetValue");
        }

        private void Hop(string then = "AwaitingBet")
        {
            Click(1, "B0");
            // Waits up to 10 s for the event instead of the default 5.
            _heard.Next(then, 10);
        }

        public void Dispose()
        {
            _heard.Dispose();
            _cabinet.Server.Games.Frog.SurviveChance = 0.75;
            _cabinet.Server.Games.FrogBonusChance = 0.15;
            ToLobby(1);
        }

        [Fact]
        public void HopsThenACashOutPayTheBetTimesTheLanesMultiplier()
        {
            Chance = 1;
            var bet = EnterFrogger();
            Assert.Equal(10, SeatModel(1).GetInt("RoadPartCount"));
            Hop();
            Hop();
            // Two hops leave the frog at position 1, so positions count from 0.
            Assert.Equal(1, SeatModel(1).GetInt("FrogJumpPosition"));
            Click(1, "B1");
            _heard.Next("TakeMoney");
            // Cashing out after two lanes pays 135 percent with integer division. For example, a
            // bet of 100 wins 135, giving a balance of 10000 - 100 + 135 = 10035.
            Assert.Equal(bet * 135 / 100, SeatModel(1).Get<ulong>("WinAmount"));
            Assert.Equal(10000 - bet + bet * 135 / 100, _cabinet.Server.Balance(1));
            _heard.Next("AwaitingBet", 10);
            // After the round the position resets to -1, before any lane.
            Assert.Equal(-1, SeatModel(1).GetInt("FrogJumpPosition"));
        }

        [Fact]
        public void AHopThatFailsLosesTheBet()
        {
            Chance = 0;
            var bet = EnterFrogger();
            // A failed first hop leaves the position at 0, and the bet is deducted from the server
            // balance.
            Hop("GameLost");
            Assert.Equal(0, SeatModel(1).GetInt("FrogJumpPosition"));
            Assert.Equal(10000 - bet, _cabinet.Server.Balance(1));
            _heard.Next("AwaitingBet", 10);
        }

        [Fact]
        public void CrossingTheLastLaneIsTheTopWinAndTheMopedPaysItsBonus()
        {
            Chance = 1;
            _cabinet.Server.Games.FrogBonusChance = 1;
            var bet = EnterFrogger();
            // With the bonus chance at 1, the first nine hops must spawn the moped at least once;
            // the tenth hop crosses the last lane.
            for (var lane = 0; lane < 9; lane++) Hop();
            Assert.True(_heard.Count("SpawnMoped") >= 1);
            Hop("GameWon");
            // The expected win is 6.5 times the bet plus nine halves of it. A bet of 100 gives
            // 10000 - 100 + 650 + 450 = 11000.
            Assert.Equal(10000 - bet + bet * 650 / 100 + 9 * (bet / 2), _cabinet.Server.Balance(1));
            _heard.Next("AwaitingBet", 10);
        }

        [Fact]
        public void LeavingMidRoundIsRefused()
        {
            Chance = 1;
            EnterFrogger();
            Hop();
            // Holds B0 and B1 together mid-round. This must raise UI_CantLeaveToLobby and keep the
            // lobby hidden.
            Command("press 1 B0");
            Command("press 1 B1");
            Command("release 1 B1");
            Command("release 1 B0");
            Assert.True(_heard.Count("UI_CantLeaveToLobby") > 0);
            Assert.False(Seat(1).Lobby.activeSelf);
        }

        [Fact]
        public void ASwitchedOffFroggerSendsTheSeatBackToTheLobby()
        {
            ToLobby(1);
            _cabinet.Server.SetFlag("FrogOff", "true");
            try
            {
                ((CarouselItemLobby)Carousel(1).items.First(i => ((CarouselItemLobby)i).Game.GameID == 2)).Click();
                // The seat must return to the lobby showing "Game disabled", and game 2 must drop
                // out of the available games.
                Assert.True(Pump(() => Seat(1).Lobby.activeSelf && Text(1, "UI/Message") == "Game disabled"));
                Assert.True(Pump(() => !MiniGamesController.main.AvailableGameIndexes.Contains(2)));
            }
            finally
            {
                _cabinet.Server.SetFlag("FrogOff", "false");
                // Clears the flag and asks for lobby info again, then waits until all five games
                // are listed.
                MiniGamesController.main.CallLobbyInfo();
                Assert.True(Pump(() => MiniGamesController.main.AvailableGameIndexes.Count == 5));
            }
        }
    }
}
