using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;

namespace org.ElvoMex.Core.Model
{
    /// <summary>
    /// Named events with any number of arguments. A handler hears an event when the first
    /// arguments fit its parameters, so one that takes fewer parameters than were raised still
    /// hears it, and one that takes more, or other types, does not.
    /// </summary>
    public class EventManager
    {
        private readonly Dictionary<string, List<Delegate>> _handlers = new Dictionary<string, List<Delegate>>();

        public void Bind(string ev, DEventMethod handler) => Add(ev, handler);
        public void Bind<T>(string ev, DEventMethod<T> handler) => Add(ev, handler);
        public void Bind<T1, T2>(string ev, DEventMethod<T1, T2> handler) => Add(ev, handler);
        public void Bind<T1, T2, T3>(string ev, DEventMethod<T1, T2, T3> handler) => Add(ev, handler);

        public void UnBind(string ev, DEventMethod handler) => Remove(ev, handler);
        public void UnBind<T>(string ev, DEventMethod<T> handler) => Remove(ev, handler);
        public void UnBind<T1, T2>(string ev, DEventMethod<T1, T2> handler) => Remove(ev, handler);
        public void UnBind<T1, T2, T3>(string ev, DEventMethod<T1, T2, T3> handler) => Remove(ev, handler);

        /// <summary>
        /// Handlers bound or unbound while the event runs take effect from the next event.
        /// </summary>
        public void Invoke(string ev, params object[] args)
        {
            if (!_handlers.TryGetValue(ev, out var list)) return;
            args ??= Array.Empty<object>();
            foreach (var handler in list.ToArray())
            {
                if (list.Contains(handler)) Call(handler, args);
            }
        }

        private void Add(string ev, Delegate handler)
        {
            if (handler == null) return;
            if (!_handlers.TryGetValue(ev, out var list)) _handlers[ev] = list = new List<Delegate>();
            list.Add(handler);
        }

        internal void Remove(string ev, Delegate handler)
        {
            if (handler != null && _handlers.TryGetValue(ev, out var list)) list.Remove(handler);
        }

        private static void Call(Delegate handler, object[] args)
        {
            if (handler is DEventMethod plain)
            {
                plain();
                return;
            }

            var parameters = handler.GetType().GetMethod("Invoke")!.GetParameters().Select(p => p.ParameterType).ToArray();
            if (args.Length < parameters.Length) return;
            var values = new object[parameters.Length];
            for (var i = 0; i < parameters.Length; i++)
            {
                if (!TryFit(args[i], parameters[i], out values[i])) return;
            }

            try
            {
                handler.DynamicInvoke(values);
            }
            catch (System.Reflection.TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// A number of another width is converted when its value fits.
        /// </summary>
        private static bool TryFit(object arg, Type type, out object value)
        {
            value = arg;
            if (arg == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            if (type.IsInstanceOfType(arg)) return true;
            if (!type.IsPrimitive || !arg.GetType().IsPrimitive || arg is bool || type == typeof(bool)) return false;
            try
            {
                value = Convert.ChangeType(arg, type);
                return true;
            }
            catch (OverflowException)
            {
                return false;
            }
        }
    }
}
