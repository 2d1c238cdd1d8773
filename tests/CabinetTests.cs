/*
 * Drives seat-level behaviour end to end through the shared Cabinet fixture. Console commands plug
 * devices and press buttons, and the server holds balances and flags. Each test then pumps engine
 * frames until the seats' UI text or models reach the expected state. The tests share one program
 * and one frame loop, so state carries over from test to test. For that reason several tests first
 * send seats back to the lobby or reset balances, and the timing and logging changes are put back
 * in finally blocks.
 */
using System.Linq;
using System.Threading;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Repository.Hierarchy;
using SolreTec;
using SolreTec.Common.Internal.Client;
using SolreTec.LobbyCarousel;
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Cabinet;

namespace Tests
{
    /// <summary>
    /// The seat-level jobs, run as a user would: devices from the console, the stand-in server
    /// pushing and answering.
    /// </summary>
    [Collection("Engine")]
    public class CabinetTests
    {
        private readonly Cabinet _cabinet;

        /// <summary>
        /// xUnit injects the collection fixture, so every test class in "Engine" gets the same
        /// Cabinet, built once.
        /// </summary>
        public CabinetTests(Cabinet cabinet) => _cabinet = cabinet;


        [Fact]
        public void EachPluggedDeviceHasASeatInTheLobbyWithItsBalance()
        {
            // Both seats go back to the lobby and both places get their starting balances again,
            // undoing whatever earlier tests left behind.
            ToLobby(1);
            ToLobby(2);
            _cabinet.SetBalance(1, 10000);
            _cabinet.SetBalance(2, 2000);
            // Zeroing ViewBalance before asking for lobby info means the shown balance can only
            // come from the new lobby reply.
            SeatModel(1).Set("ViewBalance", 0UL);
            SeatModel(2).Set("ViewBalance", 0UL);
            MiniGamesController.main.CallLobbyInfo();
            // Balances are in hundredths: 10000 shows as "100.00" and 2000 as "20.00".
            Assert.True(Pump(() => Text(1, "UI/Balance") == "100.00" && Text(2, "UI/Balance") == "20.00"));
            Assert.True(Seat(1).Lobby.activeSelf);
            Assert.True(Seat(2).Lobby.activeSelf);
            // Seat 2 belongs to the mouse that the fixture plugged.
            Assert.Equal("Player 2", Seat(2).name);
        }

        [Fact]
        public void NextScrollsTheCarouselAndClickStartsTheCentreGame()
        {
            ToLobby(2);
            var first = Centre(2);
            Command("mouse down 1 right");
            Command("mouse up 1 right");
            // A right click moves the centre to the next GameID, wrapping over five: a centre of 4
            // is expected to become 0.
            Assert.True(Pump(() => Centre(2).GameID == (first.GameID + 1) % 5));

            Command("mouse down 1 left");
            Command("mouse up 1 left");
            // The Pump treats the current game object as a Unity bool, so it waits until a game
            // has been instantiated.
            Assert.True(Pump(() => Seat(2).CurrentGameObj));
            // Unity names an instantiated copy of a prefab with a "(Clone)" suffix, which ties the
            // running game to the centre item.
            Assert.Equal(Centre(2).GamePrefab.name + "(Clone)", Seat(2).CurrentGameObj.name);
            Assert.False(Seat(2).Lobby.activeSelf);
            // The seat goes back to the lobby so that later tests find its carousel.
            ToLobby(2);
        }

        [Fact]
        public void AGameSwitchedOffLeavesTheCarouselAndIsRefusedWhilePicked()
        {
            // With the local setting on, clicking game 3's carousel item directly is refused with
            // the generic lobby error.
            SolreTec.Settings.Model.Set("PlinkoOff", true);
            ((CarouselItemLobby)Carousel(1).items.First(i => ((CarouselItemLobby)i).Game.GameID == 3)).Click();
            Assert.True(Pump(() => Find<SolreTec.LobbyErrorGeneric>(1, "UI/Message").gameObject.activeSelf));
            Assert.Equal("Game disabled", Text(1, "UI/Message"));

            // The server-side flag only takes effect after the next lobby reply, which drops game
            // 3 from the available indexes and then from the carousel.
            _cabinet.Server.SetFlag("PlinkoOff", "true");
            MiniGamesController.main.CallLobbyInfo();
            Assert.True(Pump(() => !MiniGamesController.main.AvailableGameIndexes.Contains(3)));
            Assert.True(Pump(() => Carousel(1).items.All(i => ((CarouselItemLobby)i).Game.GameID != 3)));
            // Clearing the flag and asking again brings the count of available games back to five.
            _cabinet.Server.SetFlag("PlinkoOff", "false");
            MiniGamesController.main.CallLobbyInfo();
            Assert.True(Pump(() => MiniGamesController.main.AvailableGameIndexes.Count == 5));
        }

        [Fact]
        public void ACashInShowsOnItsSeatAndRaisesTheBalance()
        {
            // The place is reset to 2000, shown as "20.00", so the cash moves below have a known
            // base.
            _cabinet.SetBalance(2, 2000);
            SeatModel(2).Set("ViewBalance", 0UL);
            MiniGamesController.main.CallLobbyInfo();
            Assert.True(Pump(() => Text(2, "UI/Balance") == "20.00"));
            // A cash in of 5000 on 2000 gives 7000, shown as "70.00", and the popup shows the
            // moved amount, "50.00".
            Assert.True(_cabinet.Server.CashMove(2, 5000));
            Assert.True(Pump(() => Text(2, "UI/Balance") == "70.00"));
            Assert.Equal("50.00", Text(2, "Popups/CashIn/Value"));
            Assert.Equal("Cash in", Text(2, "Popups/CashIn/Title"));
            // The negative move undoes the cash in, so the shared place ends at 2000 again.
            Assert.True(_cabinet.Server.CashMove(2, -5000));
            Assert.True(Pump(() => Text(2, "UI/Balance") == "20.00"));
        }

        [Fact]
        public void ANewSeatHasStartedWhenTheLobbyReplyOfItsFirstFrameReachesIt()
        {
            // Any seat 5 left over is removed, and a frame lets that removal settle before a fresh
            // seat is made.
            if (Seat(5) != null) MiniGamesController.main.RemovePlayer(5);
            EngineHost.Frame(0.02f);
            // Error-level events are collected from the log4net repository of the UnityEngine
            // assembly. The test passes only if none are logged.
            var errors = new MemoryAppender { Threshold = Level.Error };
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(Debug).Assembly), errors);
            try
            {
                // The sleep gives the lobby reply time to arrive, so Update hands it on just
                // before seat 5 is created. This is the order a real frame runs in.
                MiniGamesController.main.CallLobbyInfo();
                Thread.Sleep(300);
                // As in a frame: the client hands on the replies in, then the device loop makes a seat.
                GameClient.Instance.Update();
                MiniGamesController.main.CreateNewPlayer(5);
                Thread.Sleep(100);
                Run(0.5f);
                Assert.Empty(errors.GetEvents());
            }
            finally
            {
                ((Hierarchy)LogManager.GetRepository(typeof(Debug).Assembly)).Root.RemoveAppender(errors);
                MiniGamesController.main.RemovePlayer(5);
            }
        }

        [Fact]
        public void AnUnpluggedSeatShowsTheOverlayAndGoesUnlessItHasCredit()
        {
            // A short hide time lets a seat without credit leave within the Pump's five seconds.
            // The finally block puts back 15.
            MiniGamesController.main.HidePlayerTime = 0.5f;
            try
            {
                Command("plug 4");
                // Joystick 4 takes whichever seat is free, so the seat number is looked up through
                // SeatOf rather than assumed.
                Assert.True(Pump(() => Seat(SeatOf(Joystick(4))) != null));
                var seat = SeatOf(Joystick(4));
                Command("unplug 4");
                Assert.True(Pump(() => Seat(seat)?.DisconnectMessage.DisconnectVisible == true));
                Assert.Equal($"Player {seat} disconnected", Text(seat, "Disconnected"));
                // That seat's place has no credit, so after the overlay the seat is removed.
                Assert.True(Pump(() => Seat(seat) == null));

                // Place 1 holds a balance, so seat 1 shows the overlay but is still there after
                // 1.5 seconds, well past the 0.5-second hide time.
                Command("unplug 1");
                Assert.True(Pump(() => Seat(1).DisconnectMessage.DisconnectVisible));
                Run(1.5f);
                Assert.NotNull(Seat(1));
            }
            finally
            {
                MiniGamesController.main.HidePlayerTime = 15;
                // Replugging joystick 1 hands seat 1 back to later tests with its overlay hidden.
                Command("plug 1");
                Assert.True(Pump(() => !Seat(1).DisconnectMessage.DisconnectVisible));
            }
        }
    }
}
