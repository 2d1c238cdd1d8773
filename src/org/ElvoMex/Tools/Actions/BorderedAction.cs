/*
 * Runs a stored action only when a given value falls inside a range, and reports whether it ran.
 */
using System;

namespace org.ElvoMex.Tools.Actions {
    public class BorderedAction {
        private readonly Action _action;
        private readonly float _borderMax;
        private readonly float _borderMin;

        public BorderedAction(Action action, float borderMin, float borderMax) {
            _action = action;
            _borderMin = borderMin;
            _borderMax = borderMax;
        }

        public bool ApplyValue(float value) {
            // Both bounds are inclusive: with borderMin 0 and borderMax 1, both 0 and 1 invoke the
            // action.
            if (value >= _borderMin && value <= _borderMax) {
                _action.Invoke();
                return true;
            }

            return false;
        }
    }
}
