/*
 * Animates the multiplier display. Values are held in hundredths, so 100 means 1.00x. Each
 * "KfValue" change starts a linear ease from the shown value to the new target over one tick
 * interval, writing each step to "KfView" for ViewWinSetter. "StartFly" resets the text to 1.00x
 * and shows it; "RestartGame" hides it.
 */
using og = org.ElvoMex.Core;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ZalmeNo.Internal.Proto.QuadaNia;
using org.ElvoMex.Core.Path;

namespace SolreTec.Cappadocia
{
    public class ViewKF : og.Binder
    {
        public TMP_Text TargetText;

        /// <summary>
        /// Monospace width as a fraction of the font size: at size 100, each character gets 57.5
        /// units.
        /// </summary>
        private float _mSpaceRate = 0.575f;

        private ulong _currentTargetValue = 100;
        private float _tickTime;
        private bool active;

        private ulong _currentValue = 100;
        /// <summary>
        /// The setter also writes "KfView" to the model, which ViewWinSetter reads.
        /// </summary>
        private ulong CurrentValue {
            get => _currentValue;
            set {
                _currentValue = value;
                Model.Set("KfView", value);
            }
        }

        protected override void BindOnStart() {
            AutoBind("StartFly", Activate);
            AutoBind("RestartGame", Deactivate);
            AutoBind("OnTickIntervalChanged", TickSpeedChanged);
            AutoBind("OnKfValueChanged", OnTick);
        }

        public void Activate() {
            active = true;
            SetViewText(100);
            _currentTargetValue = 100;
            _currentValue = 100;
            _currentTargetValue = 100;
            Show();
        }

        public void Deactivate() {
            active = false;
            Hide();
        }

        public void TickSpeedChanged() {
            // A TickInterval of 250 gives 0.25 s per step.
            _tickTime = Model.Get("TickInterval", 0ul) * 0.001f; // ms to s
        }

        private void OnTick() {

            var targetValue = Model.Get("KfValue", 100ul);

            // A target equal to the last one is ignored, so repeated notifications do not restart
            // the ease.
            if (_currentTargetValue == targetValue) return;

            _currentTargetValue = targetValue;
            double fromValue = CurrentValue;
            double distance = targetValue - fromValue;

            Path = CPath.Create().EasingLinear(_tickTime, 0, 1, (f) => {

                var nv = fromValue + distance * f;

                // Clamped at 100, so the text never drops below 1.00x; easing from 150 to 250
                // shows 200 at the halfway point.
                CurrentValue = Convert.ToUInt64(Math.Max(nv, 100));

                SetViewText(CurrentValue);

            }).Stop(() => {

                // On stop the value snaps to the exact target, so rounding in the eased steps does
                // not remain.
                CurrentValue = targetValue;

                SetViewText(CurrentValue);
                
            }, false);
        }

        private void SetViewText(ulong value) {
            
            // A value of 125 becomes "01.25<size=75>x</size>". The point is then wrapped so that
            // only the digits are monospaced: the mspace tag is closed before the point and
            // reopened after it.
            var view_v = string.Format(CultureInfo.InvariantCulture, "{0:00.00}<size=75>x</size>", value * 0.01);
            view_v = view_v.Replace(".", string.Format(CultureInfo.InvariantCulture, "</mspace>.<mspace={0}>", TargetText.fontSize * _mSpaceRate));
            
            view_v = string.Format(CultureInfo.InvariantCulture, "<mspace={0}>{1}</mspace>", TargetText.fontSize * _mSpaceRate, view_v);

            TargetText.text = view_v;
        }

        private void Hide() {

            TargetText.enabled = false;
        }

        private void Show() {

            TargetText.enabled = true;
        }
    }
}
