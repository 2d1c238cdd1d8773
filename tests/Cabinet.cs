extern alias server;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using org.ElvoMex.Core.Model;
using org.ElvoMex.Tools.Internal;
using SolreTec;
using SolreTec.Common.Device;
using UnityEngine;
using Xunit;
using GameServer = server::GameServer.Server;

namespace Tests
{
    /// <summary>
    /// The program as Main builds it, against the stand-in server on a loopback port, with
    /// joystick 1 (seat 1) and mouse 1 (seat 2) plugged and places 1 and 2 in credit.
    /// </summary>
    public class Cabinet : IDisposable
    {
        public readonly GameServer Server = new GameServer(0, 0);
        public readonly CabinetMain Main;

        public Cabinet()
        {
            ADeviceManager.DataFolder = Path.Combine(Path.GetTempPath(), "cabinet-tests-" + Guid.NewGuid().ToString("N"));
            Server.Charge(1, 10000);
            Server.Charge(2, 2000);
            Server.Start();
            Main = Scene.Build(new TcpConfig { Port = Server.Port });
            Assert.True(Pump(() => Settings.Model.GetBool("GameLoaded")));
            Command("plug 1");
            Assert.True(Pump(() => Seat(1) != null));
            Command("mouse plug 1");
            Assert.True(Pump(() => Seat(2) != null));
        }

        /// <summary>
        /// Settles the round that the game has open at the place, if any, then sets the place's
        /// balance on the server, with no push.
        /// </summary>
        public void SetBalance(uint place, ulong balance, server::GameServer.StepGame game = null)
        {
            var open = game?.Open(place);
            if (open != null) game.Take(Server, place, open.Id);
            Server.Charge(place, (long)balance - (long)Server.Balance(place));
        }

        public static MiniGamePlayer Seat(int index) => MiniGamesController.ActivePlayers.GetValueOrDefault(index);
        public static DynamicModel SeatModel(int index) => Seat(index).binderScope.Model;

        public static string Text(int seat, string path) => Find<TMPro.TextMeshProUGUI>(seat, path).text;
        public static SolreTec.LobbyCarousel.CarouselLobby Carousel(int seat) => Find<SolreTec.LobbyCarousel.CarouselLobby>(seat, "Lobby/Carousel");

        public static MiniGamesController.GameData Centre(int seat) =>
            ((SolreTec.LobbyCarousel.CarouselItemLobby)Carousel(seat).items[Carousel(seat).count]).Game;

        /// <summary>
        /// Scrolls a seat's lobby to a game and picks it with the joystick of the same number.
        /// </summary>
        public static void Enter(int seat, int game)
        {
            ToLobby(seat);
            for (var i = 0; i < 10 && Centre(seat).GameID != game; i++)
            {
                Carousel(seat).Next();
                Assert.True(Pump(() => !Carousel(seat).Path.IsPlaying));
            }

            Click(seat, "B0");
        }

        public static void Click(int joystick, string button)
        {
            Command($"press {joystick} {button}");
            Command($"release {joystick} {button}");
        }

        /// <summary>
        /// Brings a seat back to its lobby, as its game's "ToLobby" state does, dropping a game
        /// that a press started.
        /// </summary>
        public static void ToLobby(int seat)
        {
            Seat(seat).CancelInvoke();
            var fsm = Seat(seat).binderScope.Fsm;
            if (fsm.ContainsState("ToLobby")) fsm.Change("ToLobby");
            else Seat(seat).ToLobby();
            Run(0.1f);
        }

        /// <summary>
        /// The seat that the device at that location has.
        /// </summary>
        public static int SeatOf(string location) =>
            org.ElvoMex.Core.Settings.GlobalModel.Get("PlayersDevices", new List<APlayerDevice>()).First(d => d.Location == location).PlayerIndex;

        public static string Joystick(int id) => new Guid(id, 0, 0, new byte[8]).ToString();

        /// <summary>
        /// A console line, then a frame, as the program takes one line a frame.
        /// </summary>
        public static void Command(string line)
        {
            EngineHost.Command(line);
            EngineHost.Frame(0.02f);
        }

        /// <summary>
        /// Runs frames until the condition holds; false if it does not within the time.
        /// </summary>
        public static bool Pump(Func<bool> until, float seconds = 5)
        {
            var clock = Stopwatch.StartNew();
            while (!until())
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                EngineHost.Frame(0.02f);
                Thread.Sleep(2);
            }

            return true;
        }

        public static void Run(float seconds) => Pump(() => false, seconds);

        /// <summary>
        /// The component at a path of child names below a seat, such as "UI/Balance".
        /// </summary>
        public static T Find<T>(int seat, string path)
        {
            var t = Seat(seat).transform;
            foreach (var name in path.Split('/')) t = Enumerable.Range(0, t.childCount).Select(t.GetChild).First(c => c.name == name);
            return t.GetComponent<T>();
        }

        public void Dispose() => Server.Stop();
    }

    /// <summary>
    /// Tests that run engine frames share the one frame loop and the one program, so they run
    /// one at a time.
    /// </summary>
    [CollectionDefinition("Engine")]
    public class EngineCollection : ICollectionFixture<Cabinet>
    {
    }
}
