// Stand-in for a multi-mouse input plug-in, which tells the mice of the machine apart: each mouse
// has its own id, buttons and wheel. Mice are plugged, unplugged and pressed from console lines,
// see AddCommands.
using System.Collections.Generic;
using UnityEngine;

namespace MultiMouse
{
    public sealed class Mouse
    {
        internal Mouse(int id) => Id = id;

        public int Id { get; }
        public string Name => $"Mouse {Id}";
        public bool Left { get; internal set; }
        public bool Right { get; internal set; }

        /// <summary>
        /// The wheel's clicks since the last read, up positive: reading takes them.
        /// </summary>
        public int TakeWheel()
        {
            var wheel = _wheel;
            _wheel = 0;
            return wheel;
        }

        internal int _wheel;
    }

    public static class MouseInput
    {
        private static readonly List<Mouse> Connected = new List<Mouse>();

        public static IReadOnlyList<Mouse> Mice => Connected;

        /// <summary>
        /// "mouse plug N", "mouse unplug N", "mouse down N left|right", "mouse up N left|right"
        /// and "mouse wheel N CLICKS".
        /// </summary>
        internal static void AddCommands() =>
            EngineHost.AddCommand("mouse", "mouse plug|unplug N, mouse down|up N left|right, mouse wheel N CLICKS: drives mouse N", args =>
            {
                var id = int.Parse(args[1]);
                var mouse = Connected.Find(m => m.Id == id);
                if (mouse == null && args[0] != "plug") return;
                switch (args[0])
                {
                    case "plug":
                        if (mouse == null) Connected.Add(new Mouse(id));
                        break;
                    case "unplug":
                        Connected.Remove(mouse);
                        break;
                    case "down":
                    case "up":
                        if (args[2] == "left") mouse.Left = args[0] == "down";
                        else if (args[2] == "right") mouse.Right = args[0] == "down";
                        else throw new System.ArgumentException(args[2]);
                        break;
                    case "wheel":
                        mouse._wheel += int.Parse(args[2]);
                        break;
                    default:
                        throw new System.ArgumentException(args[0]);
                }
            });
    }
}
