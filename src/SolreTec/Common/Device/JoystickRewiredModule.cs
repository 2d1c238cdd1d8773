/*
 * Turns the Rewired joysticks into devices and, each frame, compares a snapshot of each joystick's
 * buttons and axes with the previous one to emit Down and Up events. Each axis counts as two
 * virtual buttons, so one diff covers both. UpdateInput is meant to run once per frame. When the
 * set of joystick ids changes, it calls the callback given to InitInputState, so the owner can
 * fetch UpdateDeviceList again.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.Events;

namespace SolreTec.Common.Device
{
    /// <summary>
    /// The Rewired joysticks as a device module: it reports each change of a button, or of an
    /// axis past ±0.9 as a "_plus" or "_minus" button, under the code its name maps to, as
    /// RewiredJsDeviceManager does.
    /// </summary>
    public class JoystickRewiredModule : IMultiDeviceModule
    {
        /// <summary>
        /// The Rewired element names behind each code. Map checks these lists in this order, so a
        /// name in two lists takes the first. A name in none is still reported, as
        /// ECustomInputCode.None.
        /// </summary>
        public List<string> FirstButton = new List<string> { "B0" };
        public List<string> SecondButton = new List<string> { "B1" };
        public List<string> ScrollMoveUp = new List<string> { "Y_plus" };
        public List<string> ScrollMoveDown = new List<string> { "Y_minus" };

        /// <summary>
        /// For each joystick id, the last snapshot from Pressed, keyed by element name.
        /// </summary>
        private readonly Dictionary<int, Dictionary<string, bool>> _states = new Dictionary<int, Dictionary<string, bool>>();
        private UnityAction _updateDevices;

        public void InitInputState(GameObject go, UnityAction updateDevices) => _updateDevices = updateDevices;

        public List<ICustomDevice> UpdateDeviceList() =>
            ReInput.controllers.Joysticks.Select(j => (ICustomDevice)new RewiredJsData
            {
                Device = j, Id = j.id, Name = j.name, Location = j.deviceInstanceGuid.ToString(), DeviceType = EDeviceType.Joystick,
            }).ToList();

        public List<DeviceInputEvent> UpdateInput()
        {
            var joysticks = ReInput.controllers.Joysticks.ToList();
            // Runs only when a joystick was added or removed. Ids gone from Rewired lose their
            // snapshot, and new ones start from their current state, so a button already held when
            // plugged in gives no Down event.
            if (!joysticks.Select(j => j.id).ToHashSet().SetEquals(_states.Keys))
            {
                _states.Keys.Where(id => joysticks.All(j => j.id != id)).ToList().ForEach(id => _states.Remove(id));
                joysticks.Where(j => !_states.ContainsKey(j.id)).ToList().ForEach(j => _states[j.id] = Pressed(j));
                _updateDevices?.Invoke();
            }

            var events = new List<DeviceInputEvent>();
            foreach (var joystick in joysticks)
            {
                var before = _states[joystick.id];
                // The fresh snapshot replaces the stored one while its entries are walked. before
                // still holds the previous frame to compare against.
                foreach (var (button, down) in _states[joystick.id] = Pressed(joystick))
                {
                    if (before[button] == down) continue;
                    events.Add(new DeviceInputEvent
                    {
                        DeviceId = joystick.id, CustomInputCode = Map(button), Mode = down ? EButtonMode.Down : EButtonMode.Up,
                    });
                }
            }

            return events;
        }

        private static Dictionary<string, bool> Pressed(Joystick joystick)
        {
            var pressed = joystick.Buttons.ToDictionary(b => b.name, b => b.value);
            foreach (var axis in joystick.Axes)
            {
                // Example: an axis at 0.95 sets only "_plus", at -0.95 only "_minus" and at 0.5
                // neither. Crossing the threshold gives one Down, and dropping back gives one Up.
                pressed[axis.name + "_plus"] = axis.value > 0.9f;
                pressed[axis.name + "_minus"] = axis.value < -0.9f;
            }

            return pressed;
        }

        private ECustomInputCode Map(string button) =>
            FirstButton.Contains(button) ? ECustomInputCode.FirstButton :
            SecondButton.Contains(button) ? ECustomInputCode.SecondButton :
            ScrollMoveUp.Contains(button) ? ECustomInputCode.ScrollMoveUp :
            ScrollMoveDown.Contains(button) ? ECustomInputCode.ScrollMoveDown : ECustomInputCode.None;

        /// <summary>
        /// With the snapshots emptied, the next UpdateInput sees a changed id set, reseeds every
        /// joystick and calls the update callback again.
        /// </summary>
        public void Dispose() => _states.Clear();
    }
}
