/*
 * Plays game 1 on seat 1 while steering the server's SplitPilot through its CrashChance. The tests
 * step through the game by named model events via _heard, and check payouts against the server's
 * balance. xUnit builds a new instance for each test, so the constructor resets place 1 to 10000
 * every time. Dispose forces a crash, waits until the flight is over and puts back the chance of
 * 0.04, which leaves the seat idle in the lobby for the next test.
 */
using System;
using SolreTec;
using Xunit;
using static Tests.Cabinet;

namespace Tests
{
    /// <summary>
    /// Cappadocia (split pilot) on seat 1, against the stand-in server's pushed ticks.
    /// </summary>
    [Collection("Engine")]
    public class CappadociaTests : IDisposable
    {
        private readonly Cabinet _cabinet;
        private readonly Heard _heard;

        public CappadociaTests(Cabinet cabinet)
        {
            _cabinet = cabinet;
            _cabinet.SetBalance(1, 10000);
            _heard = new Heard(SeatModel(1), "AwaitingBet", "StartFly", "TakeMoney", "GameLost", "UI_CantLeaveToLobby");
        }

        /// <summary>
        /// The property is set-only and forwards straight to the server's game, so each test can
        /// pick how likely a crash is.
        /// </summary>
        private double CrashChance { set => _cabinet.Server.Games.SplitPilot.CrashChance = value; }

        /// <summary>
        /// A bet is placed by pressing B0 while the game awaits one. The bet that flew is then read
        /// from BetValue.
        /// </summary>
        private ulong Launch()
        {
            Enter(1, 1);
            _heard.Next("AwaitingBet");
            Click(1, "B0");
            _heard.Next("StartFly");
            return SeatModel(1).Get<ulong>("BetValue");
        }

        public void Dispose()
        {
            // A chance of 1 ends any flight still going, so that Flying turns false before the
            // seat is sent to the lobby.
            CrashChance = 1;
            Pump(() => _cabinet.Server.Games.SplitPilot.Flying(1) == false);
            _heard.Dispose();
            CrashChance = 0.04;
            ToLobby(1);
        }

        [Fact]
        public void ATakeDuringTheFlightPaysTheBetTimesTheMultiplierAtThatTick()
        {
            // A chance of 0 keeps the flight alive until the take.
            CrashChance = 0;
            var bet = Launch();
            // KfValue is in hundredths, so 120 means 1.20x. A bet of 100 must then win at least
            // 120.
            Assert.True(Pump(() => SeatModel(1).Get<ulong>("KfValue") >= 120));
            Click(1, "B0");
            _heard.Next("TakeMoney");
            var win = SeatModel(1).Get<ulong>("WinAmount");
            Assert.True(win >= bet * 120 / 100);
            // For example, a bet of 100 and a win of 130 leave 10000 - 100 + 130 = 10030.
            Assert.Equal(10000 - bet + win, _cabinet.Server.Balance(1));
            // Forcing a crash ends the next flight, bringing the game back to awaiting a bet.
            CrashChance = 1;
            _heard.Next("GameLost");
            _heard.Next("AwaitingBet");
            // The UI shows the balance divided by 100 with two decimals: 10030 shows as "100.30".
            Assert.True(Pump(() => Text(1, "UI/Balance") == ((10000 - bet + win) / 100d).ToString("F2")));
        }

        [Fact]
        public void AFlightLeftAloneCrashesAndTheBetIsLost()
        {
            CrashChance = 0.3;
            var bet = Launch();
            _heard.Next("GameLost");
            Assert.Equal(0, _heard.Count("TakeMoney"));
            Assert.Equal(10000 - bet, _cabinet.Server.Balance(1));
            _heard.Next("AwaitingBet");
            // The multiplier is back at 100, which is 1.00x, once a new bet is awaited.
            Assert.Equal(100UL, SeatModel(1).Get<ulong>("KfValue"));
        }

        [Fact]
        public void LeavingMidFlightIsRefused()
        {
            CrashChance = 0;
            Launch();
            // Holding B0 and pressing B1 is the two-button gesture. Mid-flight it raises the
            // refusal event exactly once and the lobby stays hidden.
            Command("press 1 B0");
            Command("press 1 B1");
            Command("release 1 B1");
            Command("release 1 B0");
            Assert.Equal(1, _heard.Count("UI_CantLeaveToLobby"));
            Assert.False(Seat(1).Lobby.activeSelf);
        }
    }
}
