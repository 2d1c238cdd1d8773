using System;
using System.Net;
using System.Net.Sockets;
using org.ElvoMex.Core.Model;
using org.ElvoMex.Tools.Internal;
using SolreTec;
using SolreTec.Common.Internal.Client;
using SolreTec.MiniAppsCommon.Client;
using Xunit;
using static Tests.Cabinet;

namespace Tests
{
    /// <summary>
    /// Balloon on seat 1 (joystick 1), played as a user would against the stand-in server.
    /// </summary>
    [Collection("Engine")]
    public class BalloonTests : IDisposable
    {
        private readonly Cabinet _cabinet;
        private readonly Heard _heard;

        public BalloonTests(Cabinet cabinet)
        {
            _cabinet = cabinet;
            _cabinet.SetBalance(1, 10000, _cabinet.Server.Games.Balloon);
            _heard = new Heard(SeatModel(1), "AwaitingBet", "GameLost", "GameWon", "TakeMoney", "UI_CantLeaveToLobby",
                "UI_ShowGameDisabled", "UI_ShowErrorMessage", "UI_InsufficientBalance");
        }

        private DynamicModel Seat1 => SeatModel(1);
        private double Chance { set => _cabinet.Server.Games.Balloon.SurviveChance = value; }

        /// <summary>
        /// Enters Balloon with the bet scrolled to the second one, 2.00.
        /// </summary>
        private void EnterBalloon()
        {
            Enter(1, 0);
            _heard.Next("AwaitingBet");
            // Each move sets the Y axis and then returns it to 0. The loop stops once
            // BetArrayIndex is 1, which is the 200 in the server's bets 100, 200, 500, 1000, 2000,
            // and it gives up after five moves.
            Command("axis 1 Y -1");
            Command("axis 1 Y 0");
            for (var i = 0; i < 5 && Seat1.GetInt("BetArrayIndex") != 1; i++)
            {
                Command("axis 1 Y 1");
                Command("axis 1 Y 0");
            }
        }

        /// <summary>
        /// Clicks B0 for one pull, then waits for the named event; AwaitingBet follows a pull that
        /// survives while the round goes on.
        /// </summary>
        private void Pull(string then = "AwaitingBet")
        {
            Click(1, "B0");
            _heard.Next(then);
        }

        public void Dispose()
        {
            _heard.Dispose();
            _cabinet.Server.Games.Balloon.SurviveChance = 0.75;
            ToLobby(1);
        }

        [Fact]
        public void CashingOutPaysTheBetTimesTheMultiplierOfTheStepReached()
        {
            Chance = 1;
            EnterBalloon();
            Assert.Equal(200UL, Seat1.Get<ulong>("BetValue"));
            Assert.Equal("2.00", Text(1, "UI/Bet"));
            var mask = Find<SolreTec.Balloon.InverseMask>(1, "Balloon(Clone)/Mask");
            // Two reads of materialForRendering must give the same object, so the mask does not
            // build a new material on each read.
            Assert.Same(mask.materialForRendering, mask.materialForRendering);

            // With the 200 bet, the expected wins mean multipliers of 120 and 150 hundredths for
            // steps 0 and 1: 200 × 120 / 100 = 240 and 200 × 150 / 100 = 300.
            Pull();
            Assert.Equal(0, Seat1.GetInt("BalloonLVL"));
            Assert.Equal(240UL, Seat1.Get<ulong>("WinAmount"));
            Pull();
            Assert.Equal(1, Seat1.GetInt("BalloonLVL"));
            Assert.Equal(300UL, Seat1.Get<ulong>("WinAmount"));
            Click(1, "B1");
            _heard.Next("TakeMoney");
            // 10000 − 200 for the bet + 300 for the take = 10100. The shown balance may come
            // later, so it is waited for with Pump.
            Assert.Equal(10100UL, _cabinet.Server.Balance(1));
            _heard.Next("AwaitingBet");
            // Level −1 is the state before any pull of a round.
            Assert.Equal(-1, Seat1.GetInt("BalloonLVL"));
            Assert.True(Pump(() => Text(1, "UI/Balance") == "101.00"));
        }

        [Fact]
        public void APopLosesTheBetAndTheNextRoundStartsOver()
        {
            Chance = 0;
            EnterBalloon();
            Pull("GameLost");
            Assert.Equal(0, Seat1.GetInt("BalloonLVL"));
            Assert.Equal(0UL, Seat1.Get<ulong>("WinAmount"));
            // The pop keeps only the charge, 10000 − 200 = 9800, and the seat's model must show
            // the same balance.
            Assert.Equal(9800UL, _cabinet.Server.Balance(1));
            _heard.Next("AwaitingBet");
            Assert.Equal(-1, Seat1.GetInt("BalloonLVL"));
            Assert.Equal(9800UL, Seat1.Get<ulong>("BalanceValue"));
        }

        [Fact]
        public void TheEighthSurvivalIsTheTopWinPaidWithoutATake()
        {
            Chance = 1;
            EnterBalloon();
            // Seven surviving pulls reach level 6. The eighth survives the last step, which
            // StepGame settles as a win with no take.
            for (var step = 0; step < 7; step++) Pull();
            Assert.Equal(6, Seat1.GetInt("BalloonLVL"));
            Pull("GameWon");
            Assert.Equal(7, Seat1.GetInt("BalloonLVL"));
            Assert.Equal(4000UL, Seat1.Get<ulong>("WinAmount"));
            // 9800 + 200 × 2000 / 100 = 13800, so the top step's multiplier is 2000 hundredths,
            // which gives the 4000 win.
            Assert.Equal(13800UL, _cabinet.Server.Balance(1));
            _heard.Next("TakeMoney");
            _heard.Next("AwaitingBet", 8);
            Assert.Equal(-1, Seat1.GetInt("BalloonLVL"));
        }

        [Fact]
        public void ABetAboveTheBalanceIsRefusedWithAMessage()
        {
            // Leaves 150 before the seat enters, which is below the 200 bet, so the pull is
            // refused and the balance stays 150.
            _cabinet.Server.Charge(1, -9850);
            EnterBalloon();
            Click(1, "B0");
            Assert.Equal(1, _heard.Count("UI_InsufficientBalance"));
            Assert.True(Pump(() => Text(1, "UI/Message") == "Insufficient balance"));
            Assert.Equal(150UL, _cabinet.Server.Balance(1));
        }

        [Fact]
        public void LeavingMidRoundIsRefusedAndAfterTheRoundTheHoldLeadsToTheLobby()
        {
            Chance = 1;
            EnterBalloon();
            Pull();
            // Holding B0 and B1 together asks to leave. Mid-round this must only raise
            // UI_CantLeaveToLobby, counted twice here.
            Command("press 1 B0");
            Command("press 1 B1");
            Command("release 1 B1");
            Command("release 1 B0");
            Assert.Equal(2, _heard.Count("UI_CantLeaveToLobby"));
            Assert.True(Pump(() => Text(1, "UI/Message") == "Finish the round before leaving"));
            // Taking ends the round, so the same hold now reaches the lobby; the buttons are
            // released only after that check.
            Click(1, "B1");
            _heard.Next("AwaitingBet");

            Command("press 1 B0");
            Command("press 1 B1");
            Assert.True(Pump(() => Seat(1).Lobby.activeSelf));
            Command("release 1 B1");
            Command("release 1 B0");
        }

        [Fact]
        public void ComingBackToAnOpenRoundResumesIt()
        {
            Chance = 1;
            EnterBalloon();
            Pull();
            Pull();
            // Starting Balloon again while the server still holds the place's open round must show
            // that round (level 1, 300 on a 200 bet) and not a new one.
            Seat(1).StartGame(MiniGamesController.main.Games[0]);
            _heard.Next("AwaitingBet");
            Assert.Equal(1, Seat1.GetInt("BalloonLVL"));
            Assert.Equal(300UL, Seat1.Get<ulong>("WinAmount"));
            Assert.Equal(200UL, Seat1.Get<ulong>("BetValue"));
            Click(1, "B1");
            _heard.Next("TakeMoney");
            Assert.Equal(10100UL, _cabinet.Server.Balance(1));
        }

        [Fact]
        public void AServerRefusalShowsTheErrorAndReturnsToTheLobby()
        {
            EnterBalloon();
            // Charge pushes nothing, so the client still has the balance it got on entering and
            // sends the pull, which the server cannot charge.
            _cabinet.Server.Charge(1, -10000);
            Pull("UI_ShowErrorMessage");
            Assert.True(Pump(() => Seat(1).Lobby.activeSelf && Text(1, "UI/Message") == "Something went wrong"));
        }

        [Fact]
        public void AnUnreachableServerShowsTheErrorAndTheSeatPlaysOnceItIsBack()
        {
            // A listener started on port 0 and stopped at once gives a loopback port where nothing
            // listens, so connecting to it fails.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            closed.Stop();
            GameClient.Instance.Init(new TcpConfig { Port = ((IPEndPoint)closed.LocalEndpoint).Port }, MiniAppsGameClient.Instance);
            try
            {
                Enter(1, 0);
                _heard.Next("UI_ShowErrorMessage");
                Assert.True(Pump(() => Seat(1).Lobby.activeSelf && Text(1, "UI/Message") == "Something went wrong"));
            }
            finally
            {
                // Puts back the cabinet's own config and waits for the reconnect, so the
                // EnterBalloon below and later tests run against the server.
                GameClient.Instance.Init(_cabinet.Main.Config, MiniAppsGameClient.Instance);
                Assert.True(Pump(() => GameClient.Instance.Connected));
            }

            EnterBalloon();
        }

        [Fact]
        public void ASwitchedOffBalloonSendsTheSeatBackToTheLobby()
        {
            try
            {
                Enter(1, 0);
                // The flag is set only after the seat has entered, so the disable comes while
                // Balloon is open.
                _cabinet.Server.SetFlag("BalloonOff", "true");
                _heard.Next("UI_ShowGameDisabled");
                Assert.True(Pump(() => Seat(1).Lobby.activeSelf && Text(1, "UI/Message") == "Game disabled"));
                // The lobby reply of the seat's return lands before the flag goes off again.
                Assert.True(Pump(() => !MiniGamesController.main.AvailableGameIndexes.Contains(0)));
            }
            finally
            {
                // Switches the flag back and asks for the lobby again so the client clears
                // BalloonOff; the test ends only when all five games are available again.
                _cabinet.Server.SetFlag("BalloonOff", "false");
                MiniGamesController.main.CallLobbyInfo();
                Assert.True(Pump(() => !SolreTec.Settings.Model.GetBool("BalloonOff") && MiniGamesController.main.AvailableGameIndexes.Count == 5));
            }
        }
    }
}
