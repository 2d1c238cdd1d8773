using System;
using System.Collections.Generic;
using System.Linq;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Records which of the named events a model raises, in order.
    /// </summary>
    public sealed class Heard : IDisposable
    {
        private readonly DynamicModel _model;
        private readonly List<(string ev, DEventMethod handler)> _bound = new List<(string, DEventMethod)>();
        public readonly List<string> Names = new List<string>();

        public Heard(DynamicModel model, params string[] events)
        {
            _model = model;
            foreach (var ev in events)
            {
                DEventMethod handler = () => Names.Add(ev);
                _bound.Add((ev, handler));
                model.EventManager.Bind(ev, handler);
            }
        }

        public int Count(string ev) => Names.Count(n => n == ev);

        /// <summary>
        /// Runs frames until the event is raised once more than it has been so far.
        /// </summary>
        public void Next(string ev, float seconds = 5)
        {
            var count = Count(ev);
            Assert.True(Cabinet.Pump(() => Count(ev) > count, seconds), $"no {ev}; heard {string.Join(",", Names)}");
        }

        public void Dispose() => _bound.ForEach(b => _model.EventManager.UnBind(b.ev, b.handler));
    }
}
