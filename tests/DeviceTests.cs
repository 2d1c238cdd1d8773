/*
 * Checks how the device managers turn console lines into player devices and button events. Seats
 * are assigned from 1, and presses and axis moves reach "OnP1DeviceBtn" as (ECustomInputCode,
 * down) pairs. Saved places are kept across a manager restart and are reused by new devices once
 * every place is taken. Devices are read from the global model's "PlayersDevices" list. Tests bind
 * Heard to record events in order and unbind it in finally, so later tests do not add to _heard.
 */
using System.Collections.Generic;
using System.Linq;
using org.ElvoMex.Core.Settings;
using SolreTec;
using SolreTec.Common.Device;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Cabinet;

namespace Tests
{
    /// <summary>
    /// The device managers on the frame loop, fed from console lines.
    /// </summary>
    [Collection("Engine")]
    public class DeviceTests
    {
        private readonly Cabinet _cabinet;
        private readonly List<(ECustomInputCode, bool)> _heard = new List<(ECustomInputCode, bool)>();

        public DeviceTests(Cabinet cabinet) => _cabinet = cabinet;

        /// <summary>
        /// If the global model has no list yet, an empty one is used, so lookups then find nothing.
        /// </summary>
        private static List<APlayerDevice> Devices => GlobalModel.Get("PlayersDevices", new List<APlayerDevice>());
        /// <summary>
        /// FirstOrDefault gives null for an unknown location, which is why the Pumps use ?. on it.
        /// </summary>
        private static APlayerDevice Device(string location) => Devices.FirstOrDefault(d => d.Location == location);
        private void Heard(ECustomInputCode code, bool down) => _heard.Add((code, down));

        [Fact]
        public void PluggedDevicesGetSeatsFromOneAndTheirButtonsReachTheirSeat()
        {
            Assert.Equal(1, SeatOf(Joystick(1)));
            Assert.Equal(2, Device("mouse:1").PlayerIndex);
            Assert.True(Device("mouse:1").IsConnected);
            Model.EventManager.Bind<ECustomInputCode, bool>("OnP1DeviceBtn", Heard);
            try
            {
                // The expected list is built as follows. Press and release of B0 give FirstButton
                // down and up. Pressing B1 while B0 is held gives DoubleButton down and releasing
                // B1 gives DoubleButton up, while releasing B0 afterwards adds nothing. Y at 1 and
                // back to 0 gives ScrollMoveUp down and up.
                Command("press 1 B0");
                Command("release 1 B0");
                Command("press 1 B0");
                Command("press 1 B1");
                Command("release 1 B1");
                Command("release 1 B0");
                Command("axis 1 Y 1");
                Command("axis 1 Y 0");
                Assert.Equal(new[]
                {
                    (ECustomInputCode.FirstButton, true), (ECustomInputCode.FirstButton, false),
                    (ECustomInputCode.FirstButton, true), (ECustomInputCode.DoubleButton, true), (ECustomInputCode.DoubleButton, false),
                    (ECustomInputCode.ScrollMoveUp, true), (ECustomInputCode.ScrollMoveUp, false),
                }, _heard);
            }
            finally
            {
                Model.EventManager.UnBind<ECustomInputCode, bool>("OnP1DeviceBtn", Heard);
                // The presses may have acted on seat 1's game, so the seat is sent back to the
                // lobby.
                ToLobby(1);
            }
        }

        [Fact]
        public void AnUnpluggedDeviceKeepsItsSeatAcrossARestart()
        {
            Command("mouse plug 7");
            Assert.True(Pump(() => Device("mouse:7")?.IsConnected == true));
            var seat = Device("mouse:7").PlayerIndex;
            Command("mouse unplug 7");
            // After unplugging, the entry stays in the list with DeviceId -1, keeping its place.
            Assert.True(Pump(() => Device("mouse:7").DeviceId == -1));

            // Destroying the Devices object and adding a new MultiDeviceManager serves as a
            // restart. The frame in between lets the deferred Destroy take effect first.
            Object.Destroy(_cabinet.Main.Devices);
            EngineHost.Frame(0.02f);
            _cabinet.Main.Devices = new GameObject("Devices", typeof(MultiDeviceManager));
            Command("mouse plug 7");
            Assert.True(Pump(() => Device("mouse:7")?.IsConnected == true));
            // The replugged mouse gets its saved place back rather than a new one.
            Assert.Equal(seat, Device("mouse:7").PlayerIndex);
            Command("mouse unplug 7");
        }

        [Fact]
        public void OnceEveryPlaceIsSavedANewDeviceTakesOneWhoseDeviceIsGoneAndGetsItsSeat()
        {
            // Three more mice plus the fixture's two devices fill places 1 to 5. The Pump waits
            // until each place has a connected device.
            Command("mouse plug 11");
            Command("mouse plug 12");
            Command("mouse plug 13");
            Assert.True(Pump(() => Enumerable.Range(1, 5).All(i => Devices.Any(d => d.PlayerIndex == i && d.IsConnected))));
            var place = Device("mouse:12").PlayerIndex;
            // Unplugging mouse 12 leaves its place saved but with no device. Joystick 3 then takes
            // that place and brings the seat back without the overlay.
            Command("mouse unplug 12");
            Command("plug 3");
            Assert.True(Pump(() => Device(Joystick(3))?.IsConnected == true));
            Assert.Equal(place, SeatOf(Joystick(3)));
            Assert.True(Pump(() => Seat(place) != null && !Seat(place).DisconnectMessage.DisconnectVisible));
            Command("unplug 3");
            Command("mouse unplug 11");
            Command("mouse unplug 13");
        }

        [Fact]
        public void TheJoystickManagerMapsItsNamedButtonsAndF1OpensTheAdminScene()
        {
            // The object is inactive while the fields are set. In Unity the component's startup
            // then waits until SetActive(true), so it sees the button names given here.
            var go = new GameObject("Rewired");
            go.SetActive(false);
            var manager = go.AddComponent<RewiredJsDeviceManager>();
            manager.DeviceFileName = "players_rewired.device";
            manager.FirstButton = new List<string> { "B2" };
            manager.SecondButton = new List<string> { "B3" };
            manager.ScrollMoveUp = new List<string>();
            manager.ScrollMoveDown = new List<string> { "X_minus" };
            go.SetActive(true);
            Model.EventManager.Bind<ECustomInputCode, bool>("OnP1DeviceBtn", Heard);
            try
            {
                Command("press 1 B2");
                Command("axis 1 X -1");
                Command("axis 1 X 1");
                // B2 is the first button. X at -1 matches "X_minus", giving ScrollMoveDown down,
                // and X at 1 lifts it.
                Assert.Equal(new[] { (ECustomInputCode.FirstButton, true), (ECustomInputCode.ScrollMoveDown, true), (ECustomInputCode.ScrollMoveDown, false) }, _heard);
                Command("key F1");
                Assert.Equal("Admin", SceneManager.GetActiveScene().name);
            }
            finally
            {
                Model.EventManager.UnBind<ECustomInputCode, bool>("OnP1DeviceBtn", Heard);
                // The button and axis are put back and the game scene is reloaded, so later tests
                // find the seats in their lobby.
                Command("release 1 B2");
                Command("axis 1 X 0");
                Object.Destroy(go);
                SceneManager.LoadScene("GAME_MiniApps");
                ToLobby(1);
            }
        }
    }
}
