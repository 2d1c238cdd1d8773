using System;
using System.Collections.Generic;

namespace org.ElvoMex.Core.Path
{
    /// <summary>
    /// A sequence of steps (instant actions, waits and tweens) that runs as DoUpdate is given
    /// time, never while it is built. Appending to a path that has finished starts it again. A
    /// looped path starts over after its last step.
    /// </summary>
    public class CPath
    {
        private readonly List<Step> _steps = new List<Step>();
        private int _index;
        private bool _begun;
        private float _elapsed;
        private bool _stopped;
        private Action _onStop;
        private bool _onStopPath;

        public bool Loop { get; set; }

        /// <summary>
        /// Not stopped and with a step still to run; false for a new empty path.
        /// </summary>
        public bool IsPlaying => !_stopped && _index < _steps.Count;

        public static CPath Create() => new CPath();
        public static CPath CreateLoop() => new CPath { Loop = true };

        public CPath Action(Action action) => Append(new Step { Begin = action });

        /// <summary>
        /// A wait of zero or less seconds passes at once.
        /// </summary>
        public CPath Wait(float seconds) => Append(new Step { Duration = seconds });

        /// <summary>
        /// update gets the progress, 0 to 1, on every update of the step, and 1 at its end.
        /// </summary>
        internal CPath Tween(float duration, Action<float> update) => Append(new Step { Duration = duration, Update = update });

        /// <summary>
        /// onStop runs when the path reaches its end, and also on StopPath when alsoOnStopPath
        /// is set.
        /// </summary>
        public CPath Stop(Action onStop, bool alsoOnStopPath = false)
        {
            _onStop = onStop;
            _onStopPath = alsoOnStopPath;
            return this;
        }

        public void StopPath()
        {
            if (!IsPlaying) return;
            _stopped = true;
            if (_onStopPath) _onStop?.Invoke();
        }

        private CPath Append(Step step)
        {
            if (_stopped)
            {
                _stopped = false;
                _index = _steps.Count;
                _begun = false;
            }

            _steps.Add(step);
            return this;
        }

        public void DoUpdate(float deltaTime)
        {
            var wrapped = false;
            while (IsPlaying)
            {
                var step = _steps[_index];
                if (!_begun)
                {
                    _begun = true;
                    _elapsed = 0;
                    step.Begin?.Invoke();
                    if (!IsPlaying || _steps[_index] != step) return;
                }

                if (step.Duration > 0)
                {
                    var take = Math.Min(deltaTime, step.Duration - _elapsed);
                    _elapsed += take;
                    deltaTime -= take;
                    step.Update?.Invoke(_elapsed >= step.Duration ? 1 : _elapsed / step.Duration);
                    if (_elapsed < step.Duration) return;
                }
                else
                {
                    step.Update?.Invoke(1);
                }

                if (_stopped) return;
                _index++;
                _begun = false;
                if (_index < _steps.Count) continue;
                if (!Loop)
                {
                    _onStop?.Invoke();
                    return;
                }

                _index = 0;
                if (wrapped) return;
                wrapped = true;
            }
        }

        private class Step
        {
            public Action Begin;
            public float Duration;
            public Action<float> Update;
        }
    }
}
