/*
 * Shows the player's bet on a TextMeshPro label, driven by two model events: the bet value and
 * whether the bet is displayed. Hiding the bet writes "---", and value changes are ignored while
 * it is hidden. Showing it again re-reads "BetValue" from the model through the same path a value
 * change takes.
 */
using org.ElvoMex.Core;
using TMPro;
using UnityEngine;

namespace SolreTec
{
    public class BetDataBind : Binder
    {
        public TMP_Text TargetText;
        protected override void BindOnStart()
        {
            // With no label assigned in the inspector, the text component on the same object is
            // used.
            if (!TargetText)
            {
                TargetText = GetComponent<TMP_Text>();
            }

            AutoBind<ulong>("OnBetValueChanged", OnValueChanged);
            AutoBind<bool>("OnBetIsDisplayedChanged", OnDisplayChanged);
        }

        public void OnDisplayChanged(bool val)
        {
            if (val)
            {
                OnValueChanged(Model.Get<ulong>("BetValue"));
                return;
            }

            TargetText.text = "---";
        }
        
        public void OnValueChanged(ulong newValue)
        {
            if (!Model.GetBool("BetIsDisplayed"))
            {
                return;
            }
            // A zero bet shows "---" instead of a formatted zero.
            if (newValue < 1)
            {
                TargetText.text = "---";
                return;
            }
            TargetText.text = GameUtils.FormatValue(newValue);
        }
    }
}
