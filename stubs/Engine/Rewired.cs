// Stand-in for Rewired's joystick input (ReInput, Controller, Joystick): joysticks are plugged,
// unplugged and pressed from console lines, see AddCommands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public abstract class Controller
    {
        public int id { get; internal set; }
        public string name { get; internal set; }
        public string hardwareIdentifier { get; internal set; }
        public Guid hardwareTypeGuid { get; internal set; }
        public Guid deviceInstanceGuid { get; internal set; }
        public IList<Button> Buttons { get; } = new List<Button>();

        public sealed class Button
        {
            public string name { get; internal set; }
            public bool value { get; internal set; }
        }

        public sealed class Axis
        {
            public string name { get; internal set; }
            public float value { get; internal set; }
        }
    }

    public abstract class ControllerWithAxes : Controller
    {
        public List<Axis> Axes { get; } = new List<Axis>();
    }

    public sealed class Joystick : ControllerWithAxes
    {
    }

    public sealed class ControllerStatusChangedEventArgs : EventArgs
    {
        internal ControllerStatusChangedEventArgs(Controller controller)
        {
            this.controller = controller;
            controllerId = controller.id;
            name = controller.name;
        }

        public Controller controller { get; }
        public int controllerId { get; }
        public string name { get; }
    }

    public static class ReInput
    {
        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;

        public static ControllerHelper controllers { get; } = new ControllerHelper();

        public sealed class ControllerHelper
        {
            internal readonly List<Joystick> List = new List<Joystick>();
            public IList<Joystick> Joysticks => List;
        }

        /// <summary>
        /// A joystick has the buttons B0 to B3 and the axes X and Y; the same number always
        /// gives the same device instance.
        /// </summary>
        internal static void AddCommands()
        {
            EngineHost.AddCommand("plug", "plug N: connects joystick N (buttons B0-B3, axes X and Y)", args => Plug(int.Parse(args[0])));
            EngineHost.AddCommand("unplug", "unplug N: disconnects joystick N", args => Unplug(int.Parse(args[0])));
            EngineHost.AddCommand("press", "press N BUTTON: holds a button of joystick N down", args => Find(args)?.Buttons.First(b => b.name == args[1]).SetValue(true));
            EngineHost.AddCommand("release", "release N BUTTON: lets it go", args => Find(args)?.Buttons.First(b => b.name == args[1]).SetValue(false));
            EngineHost.AddCommand("axis", "axis N X|Y VALUE: moves an axis of joystick N (-1 to 1)", args => Find(args)?.Axes.First(a => a.name == args[1]).SetValue(float.Parse(args[2])));
        }

        private static Joystick Find(string[] args) => controllers.List.Find(j => j.id == int.Parse(args[0]));

        private static void Plug(int id)
        {
            if (controllers.List.Any(j => j.id == id)) return;
            // Each joystick reports the fixed hardware identifier "Console" and an empty hardware
            // type GUID, unlike Rewired, where both depend on the physical device. Its instance
            // GUID is built from the number alone, so joystick 3 gets the same one each time it is
            // plugged.
            var joystick = new Joystick
            {
                id = id, name = $"Joystick {id}", hardwareIdentifier = "Console",
                hardwareTypeGuid = Guid.Empty, deviceInstanceGuid = new Guid(id, 0, 0, new byte[8]),
            };
            foreach (var button in new[] { "B0", "B1", "B2", "B3" }) joystick.Buttons.Add(new Controller.Button { name = button });
            foreach (var axis in new[] { "X", "Y" }) joystick.Axes.Add(new Controller.Axis { name = axis });
            controllers.List.Add(joystick);
            ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(joystick));
        }

        private static void Unplug(int id)
        {
            var joystick = controllers.List.Find(j => j.id == id);
            if (joystick == null) return;
            var args = new ControllerStatusChangedEventArgs(joystick);
            ControllerPreDisconnectEvent?.Invoke(args);
            controllers.List.Remove(joystick);
            ControllerDisconnectedEvent?.Invoke(args);
        }

        private static void SetValue(this Controller.Button button, bool value) => button.value = value;
        private static void SetValue(this Controller.Axis axis, float value) => axis.value = value;
    }
}
