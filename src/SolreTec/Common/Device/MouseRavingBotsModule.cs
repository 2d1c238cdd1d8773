/*
 * Reports each mouse as its own device. Each frame it turns changes of the left and right buttons
 * into Down and Up events, and the wheel into press pairs. Button states are kept by raw mouse id
 * and compared frame to frame; when the id set changes, they are reseeded and the callback from
 * InitInputState is called.
 */
using System.Collections.Generic;
using System.Linq;
using MultiMouse;
using UnityEngine;
using UnityEngine.Events;

namespace SolreTec.Common.Device
{
    /// <summary>
    /// The mice as a device module, each mouse one device: the left button is FirstButton, the
    /// right SecondButton, and each wheel click up or down a press of ScrollMoveUp or
    /// ScrollMoveDown. Mouse ids start at 1000, apart from the joysticks'.
    /// </summary>
    public class MouseRavingBotsModule : IMultiDeviceModule
    {
        /// <summary>
        /// Added both in UpdateDeviceList and in Event, so an event's DeviceId matches its device:
        /// a mouse with Id 3 is device 1003.
        /// </summary>
        private const long IdBase = 1000;

        private readonly Dictionary<int, (bool left, bool right)> _states = new Dictionary<int, (bool, bool)>();
        private UnityAction _updateDevices;

        public void InitInputState(GameObject go, UnityAction updateDevices) => _updateDevices = updateDevices;

        public List<ICustomDevice> UpdateDeviceList() =>
            MouseInput.Mice.Select(m => (ICustomDevice)new CustomDevice
            {
                Id = IdBase + m.Id, Name = m.Name, Location = $"mouse:{m.Id}", DeviceType = EDeviceType.Mouse,
            }).ToList();

        public List<DeviceInputEvent> UpdateInput()
        {
            var mice = MouseInput.Mice.ToList();
            if (!mice.Select(m => m.Id).ToHashSet().SetEquals(_states.Keys))
            {
                _states.Keys.Where(id => mice.All(m => m.Id != id)).ToList().ForEach(id => _states.Remove(id));
                // New mice start from their current buttons, so a button held on arrival gives no
                // event.
                mice.Where(m => !_states.ContainsKey(m.Id)).ToList().ForEach(m => _states[m.Id] = (m.Left, m.Right));
                _updateDevices?.Invoke();
            }

            var events = new List<DeviceInputEvent>();
            foreach (var mouse in mice)
            {
                var (left, right) = _states[mouse.Id];
                if (mouse.Left != left) events.Add(Event(mouse, ECustomInputCode.FirstButton, mouse.Left));
                if (mouse.Right != right) events.Add(Event(mouse, ECustomInputCode.SecondButton, mouse.Right));
                // Stored before the wheel is read, so the next frame compares against this frame's
                // buttons.
                _states[mouse.Id] = (mouse.Left, mouse.Right);
                // Example: a wheel value of -2 picks ScrollMoveDown and adds two Down/Up pairs. At
                // 0 the loop does not run, so the chosen code goes unused.
                var wheel = mouse.TakeWheel();
                var scroll = wheel > 0 ? ECustomInputCode.ScrollMoveUp : ECustomInputCode.ScrollMoveDown;
                for (var i = 0; i < System.Math.Abs(wheel); i++)
                {
                    events.Add(Event(mouse, scroll, true));
                    events.Add(Event(mouse, scroll, false));
                }
            }

            return events;
        }

        private static DeviceInputEvent Event(Mouse mouse, ECustomInputCode code, bool down) =>
            new DeviceInputEvent { DeviceId = IdBase + mouse.Id, CustomInputCode = code, Mode = down ? EButtonMode.Down : EButtonMode.Up };

        public void Dispose() => _states.Clear();
    }
}
