/*
 * Tracks connected Rewired joysticks, polls their buttons and axes every frame, and turns state
 * changes into player input events. Each joystick gets a RewiredJsData whose name-to-pressed map
 * is seeded at connect time. CheckEventBtn sends only on a change, so holding a button gives one
 * press and one release. Axes become two virtual buttons named with "_plus" and "_minus", and the
 * configured name lists decide which input code a name sends. Connect and disconnect events are
 * subscribed on enable and removed on disable, and every change to the device list refreshes the
 * base manager, publishes the player devices to the global model and saves.
 */
using System.Collections.Generic;
using System.Linq;
using org.ElvoMex.Core.Settings;
using org.ElvoMex.Core.Utils;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SolreTec.Common.Device
{
    /// <summary>
    /// Per-joystick record pairing the Rewired joystick with the last seen state of each button and
    /// axis half.
    /// </summary>
    public class RewiredJsData : CustomDevice
    {
        public Joystick Device;

        /// <summary>
        /// Holds one key per button name plus two per axis. CheckEventBtn reads by indexer, so
        /// every polled name must have been added at connect time.
        /// </summary>
        public Dictionary<string, bool> ButtonStates;
    }

    public class RewiredJsDeviceManager : ADeviceManager
    {
        private List<RewiredJsData> _deviceInfo;
        public override string DeviceFileName { get; set; }

        /// <summary>
        /// Names may include axis halves, such as an axis name plus "_plus". A name found in
        /// several lists maps only to the first in the order First, Second, Up, Down.
        /// </summary>
        public List<string> FirstButton;
        public List<string> SecondButton;
        public List<string> ScrollMoveUp;
        public List<string> ScrollMoveDown;

        public RewiredJsDeviceManager()
        {
            AddAwake(AwakeThis);
            AddEnable(OnEnableThis);
            AddDisable(OnDisableThis);
            AddUpdate(UpdateThis);
        }

        private void AwakeThis()
        {
            _deviceInfo = new List<RewiredJsData>();
        }

        private void OnEnableThis()
        {
            // Joysticks already connected at enable are added before subscribing, and AddDevice
            // skips duplicates by id.
            CheckAndAddAllDevices();
            ReInput.ControllerConnectedEvent += ReInputOnControllerConnectedEvent;
            ReInput.ControllerDisconnectedEvent += ReInputOnControllerDisconnectedEvent;
            // Pre-disconnect and disconnect both remove the device; the second call finds nothing
            // and does nothing.
            ReInput.ControllerPreDisconnectEvent += ReInputOnControllerDisconnectedEvent;
        }

        private void OnDisableThis()
        {
            ReInput.ControllerConnectedEvent -= ReInputOnControllerConnectedEvent;
            ReInput.ControllerDisconnectedEvent -= ReInputOnControllerDisconnectedEvent;
            ReInput.ControllerPreDisconnectEvent -= ReInputOnControllerDisconnectedEvent;
        }

        private void CheckAndAddAllDevices()
        {
            // When controllers is null, nothing is added or refreshed.
            if (ReInput.controllers != null)
            {
                foreach (Joystick joy in ReInput.controllers.Joysticks)
                {
                    AddDevice(joy);
                }

                RefreshDevice();
            }
        }

        private void UpdateThis()
        {
            // F1 toggles the admin screen: in the "Admin" scene it invokes "OnCloseAdminPanel",
            // and elsewhere it loads that scene. Either way, polling is skipped this frame.
            if (Input.GetKeyDown(KeyCode.F1))
            {
                if (SceneManager.GetActiveScene().name == "Admin")
                {
                    Fsm.Invoke("OnCloseAdminPanel");
                }
                else
                {
                    SceneManager.LoadScene("Admin");
                }

                return;
            }

            foreach (var device in _deviceInfo)
            {
                foreach (var button in device.Device.Buttons)
                {
                    CheckEventBtn(device, button.name, button.value);
                }

                foreach (var axes in device.Device.Axes)
                {
                    var value = axes.value;
                    // An axis counts as a pressed virtual button only past 0.9 in either
                    // direction, and the other half is then released. Between -0.9 and 0.9 both
                    // halves are released, which gives a dead zone against drift.
                    if (value > 0.9f)
                    {
                        CheckEventBtn(device, axes.name + "_minus", false);
                        CheckEventBtn(device, axes.name + "_plus", true);
                    }
                    else if (value < -0.9f)
                    {
                        CheckEventBtn(device, axes.name + "_plus", false);
                        CheckEventBtn(device, axes.name + "_minus", true);
                    }
                    else
                    {
                        CheckEventBtn(device, axes.name + "_plus", false);
                        CheckEventBtn(device, axes.name + "_minus", false);
                    }
                }
            }
        }

        private void CheckEventBtn(RewiredJsData device, string btnName, bool isPressed)
        {
            // Only a change sends an event, and the stored state is then updated in every case.
            if (device.ButtonStates[btnName] != isPressed)
            {
                SendEvents(device.PlayerDevice, btnName, isPressed);
            }

            device.ButtonStates[btnName] = isPressed;
        }

        #region Device 

        private void ReInputOnControllerConnectedEvent(ControllerStatusChangedEventArgs obj)
        {
            if (obj.controller is Joystick joy)
            {
                AddDevice(joy);
            }
            else
            {
                // Controllers that are not joysticks are only logged and never tracked.
                Debug.Log($"CONNECT: ");
                Debug.LogWarning($"is new device not joystick: name={obj.name} Id={obj.controllerId} controller={obj.controller}\ndescription={ToStringController(obj.controller)}");
            }
        }

        private void ReInputOnControllerDisconnectedEvent(ControllerStatusChangedEventArgs obj)
        {
            RemoveDevice(obj.controllerId);
        }

        private void OnSaveDevices()
        {
            // Player devices are put into the global model, refreshed there and then saved.
            GlobalModel.SilentSet("PlayersDevices", playerDevices);
            GlobalModel.Refresh("PlayersDevices");
            Save();
        }

        private void AddDevice(Joystick device)
        {
            // Devices are keyed by Rewired id, so a repeated connect or re-enable never adds a
            // second entry.
            if (!_deviceInfo.Exists(j => j.Device.id == device.id))
            {
                // ToDictionary throws on duplicate button names. Each button starts from its
                // current value, so a held button sends nothing until it changes.
                var rewiredJsData = new RewiredJsData
                {
                    Device = device,
                    ButtonStates = device.Buttons.ToDictionary(s => s.name, s => s.value),
                    Id = device.id,
                    Name = device.name,
                    Location = device.deviceInstanceGuid.ToString()
                };

                device.Axes.ForEach(axis =>
                {
                    // Initial axis halves use the same ±0.9 as polling, so a slightly deflected
                    // axis sends nothing on the first poll.
                    rewiredJsData.ButtonStates.Add(axis.name + "_plus", axis.value > 0.9f);
                    rewiredJsData.ButtonStates.Add(axis.name + "_minus", axis.value < -0.9f);
                });

                Debug.Log($"CONNECT: name={rewiredJsData.Device.name} Id={rewiredJsData.Device.id} controller={rewiredJsData.Device}\ndescription={ToStringController(rewiredJsData.Device)}");
                _deviceInfo.Add(rewiredJsData);
                RefreshDevice();
            }
        }

        private void RemoveDevice(int id)
        {
            // An unknown id is ignored without refreshing.
            var deviceInfo = _deviceInfo.Find(j => j.Device.id == id);
            if (deviceInfo != null)
            {
                Debug.LogWarning($"DISCONNECT name={deviceInfo.Device.name} Id={deviceInfo.Device.id} controller={deviceInfo.Device}\ndescription={ToStringController(deviceInfo.Device)}");
                _deviceInfo.Remove(deviceInfo);
                RefreshDevice();
            }
        }

        private string ToStringController(Controller controller)
        {
            // Null-conditional access prints empty fields for a null controller instead of
            // throwing.
            return $"name={controller?.name}\n" +
                   $"id={controller?.id}\n" +
                   $"hardwareIdentifier={controller?.hardwareIdentifier}\n" +
                   $"hardwareTypeGuid={controller?.hardwareTypeGuid}\n" +
                   $"deviceInstanceGuid={controller?.deviceInstanceGuid}\n";
        }

        private void RefreshDevice()
        {
            // Refresh takes the list as ICustomDevice, hence the cast.
            Refresh(_deviceInfo.Select(j => (ICustomDevice) j).ToList());
            OnSaveDevices();
        }

        #endregion

        #region Keys

        private void SendEvents(APlayerDevice device, string btn, bool down)
        {
            Debug.Log($"Player[{device?.PlayerIndex}] BTN=[{btn}] pressed=[{down}]");
            // The lists are checked in order, and a name in none of them sends nothing.
            if (FirstButton.Contains(btn))
            {
                OnDeviceEvent(device, ECustomInputCode.FirstButton, down);
            }
            else if (SecondButton.Contains(btn))
            {
                OnDeviceEvent(device, ECustomInputCode.SecondButton, down);
            }
            else if (ScrollMoveUp.Contains(btn))
            {
                OnDeviceEvent(device, ECustomInputCode.ScrollMoveUp, down);
            }
            else if (ScrollMoveDown.Contains(btn))
            {
                OnDeviceEvent(device, ECustomInputCode.ScrollMoveDown, down);
            }
        }

        #endregion
    }
}
