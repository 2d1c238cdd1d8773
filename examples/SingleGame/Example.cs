// An example of the single-game seat library: a PlayerList that gives each device a seat whose
// PlayerMain runs a small FSM counting the device's presses, with a pop-up controller showing the
// jackpots and final bonuses that the server pushes for that seat.
using System;
using System.Collections.Generic;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using org.ElvoMex.Core.FiniteStateMachine;
using org.ElvoMex.Tools.Internal;
using SolreTec;
using SolreTec.Common.Device;
using SolreTec.Common.GameComponents.GameEvent;
using SolreTec.Common.GameComponents.GameEvent.Popup;
using SolreTec.SingleGameCommon.Players;
using TMPro;
using UnityEngine;

namespace SingleGameExample
{
    /// <summary>
    /// A seat whose FSM counts the presses of its device.
    /// </summary>
    public class CounterPlayer : PlayerMain
    {
        public TextMeshProUGUI Presses;

        protected override FSM CreatePlayerFsm(int playerIndex)
        {
            name = $"Seat {playerIndex}";
            var fsm = new FSM();
            fsm.Add(new Counting(this, playerIndex));
            return fsm;
        }

        private class Counting : FSMState
        {
            private int _count;

            public Counting(CounterPlayer player, int playerIndex) =>
                Bind<ECustomInputCode, bool>("OnDeviceEvent", (code, down) =>
                {
                    if (down) player.Presses.text = $"Player {playerIndex}: {++_count} presses";
                });

            public override string StateName => "Init";
        }
    }

    public static class Example
    {
        /// <summary>
        /// The seat list, with its seat template out of the running scene.
        /// </summary>
        public static PlayerList Build()
        {
            var prefabs = new GameObject("ExamplePrefabs");
            prefabs.SetActive(false);
            var seat = Scene.Make<CounterPlayer>("Seat", prefabs.transform, p =>
            {
                p.Presses = Scene.Node("Presses", p.transform).AddComponent<TextMeshProUGUI>();
                var overlay = Scene.Node("Disconnected", p.transform, false);
                var message = new SolreTec.SingleGameCommon.Players.PlayerDisconnectMessage();
                Scene.Set(message, "_disconnectMessage", overlay);
                Scene.Set(message, "_tDisconnectMessage", overlay.AddComponent<TextMeshProUGUI>());
                Scene.Set(p, "_disconnectMessage", message);
                Scene.Make<PlayerPopupController>("Popups", p.transform, c =>
                {
                    Scene.Set(c, "_bindOnGameEvent", true);
                    Scene.Set(c, "popups", new List<APlayerPopup>
                    {
                        Scene.Popup("Jackpot", EGameEventType.Jackpot, c.transform),
                        Scene.Popup("FinalBonus", EGameEventType.FinalBonus, c.transform),
                    });
                });
            });
            return Scene.Make<PlayerList>("Players", null, l =>
            {
                Scene.Set(l, "_proto", seat);
                Scene.Set(l, "_disconnectedAllDevices", Scene.Node("NoDevices", l.transform));
            });
        }

        /// <summary>
        /// Connects to the server (--port P, default 8400), then runs the seats on the frame
        /// loop with the device console.
        /// </summary>
        public static void Main(string[] args)
        {
            var appender = new ConsoleAppender { Layout = new PatternLayout("%date{HH:mm:ss.fff} %-5level %logger - %message%newline"), Threshold = log4net.Core.Level.Info };
            appender.ActivateOptions();
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(Example).Assembly), appender);
            var main = Scene.Make<CabinetMain>("Main", null, m =>
            {
                m.Config = new TcpConfig { Port = args.Length > 1 && args[0] == "--port" ? int.Parse(args[1]) : 8400 };
                m.Devices = Scene.Node("Devices", null, false);
                m.Devices.AddComponent<MultiDeviceManager>();
            });
            Build();
            EngineHost.ReadConsole(Console.In);
            EngineHost.Run(50);
        }
    }
}
