/*
 * Shows a ulong model field in a TMP text and counts linearly from the value on screen to each new
 * value. BindOnStart finds the text, subscribes to the field's change event and asks the model to
 * refresh the field. OnValueChanged is the single entry point for updates. The displayValue field
 * holds the number currently on screen, including partway through a count, so a change that
 * arrives mid-count continues from there. The lastValue field holds the last target received.
 */
using TMPro;
using UnityEngine;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;

namespace SolreTec
{
    public class CurrencyDataBindAnimatedPro : Binder
    {
        public string fieldName;
        public TMP_Text TargetText;
        
        public float AnimTime = 0.6f;
        public bool ShowZero;
        
        private ulong displayValue;
        private ulong lastValue;



        protected override void BindOnStart()
        {
            if (!TargetText)
            {
                TargetText = GetComponent<TMP_Text>();
            }
            
            // The event name comes from fieldName. For example, "ViewBalance" gives
            // "OnViewBalanceChanged".
            AutoBind<ulong>($"On{fieldName}Changed", OnValueChanged);

            // A blank fieldName still subscribes, but the field refresh is skipped.
            if (!string.IsNullOrWhiteSpace(fieldName))
            {
                Refresh();
            }
        }

        public void Refresh()
        {
            Model.Refresh(fieldName);
        }

        public void OnValueChanged(ulong newValue)
        {
            // Zero with ShowZero off stops any running count and blanks the text. displayValue is
            // reset so the next nonzero value counts up from zero.
            if (newValue == 0L && !ShowZero)
            {
                Path?.StopPath();
                TargetText.text = string.Empty;
                displayValue = 0L;
                lastValue = newValue;
                return;
            }

            // A repeated target only rewrites the formatted text. Any running count keeps going
            // and is not restarted.
            if (lastValue == newValue)
            {
                TargetText.text = GameUtils.FormatValue(newValue);
                return;
            }

            lastValue = newValue;
            
            // The old count is stopped first so that two paths never write the same text.
            Path?.StopPath();
            
            // A zero or negative AnimTime, or a target already on screen, sets the text directly
            // with no count.
            if (AnimTime <= 0 || newValue == displayValue)
            {
                TargetText.text = GameUtils.FormatValue(newValue);
                displayValue = newValue;
                return;
            }
            
            // For example, displayValue 100 and newValue 250 with AnimTime 0.6 feed values from
            // 100 to 250 over 0.6 seconds. The Stop handler then writes the exact target.
            Path = EasingPath.EasingLinear(CreateNewPath(), AnimTime, displayValue, newValue, t =>
                {
                    displayValue = System.Convert.ToUInt64(t);
                    TargetText.text = GameUtils.FormatValue(displayValue);
                })
                .Stop(() =>
                {
                    TargetText.text = GameUtils.FormatValue(newValue);
                    displayValue = newValue;
                });
        }
        
        
    }
}
