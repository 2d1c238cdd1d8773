/*
 * Shows a multiplier panel, with the value given in hundredths. For example, 250 is shown as
 * "2.50x". The hidden flag makes the Start and Out animations play only when visibility actually
 * changes. ShowTimed schedules Hide after the given seconds and cancels any earlier schedule.
 * GameObjOff marks the panel hidden without playing an animation.
 */
using TMPro;
using UnityEngine;
using org.ElvoMex.Core;

namespace SolreTec
{
    public class KFPanelAnimations : MonoBehaviour
    {
        public TextMeshProUGUI AmountText;
        public Animator Anima;

        private bool hidden = true;

        public void ShowTimed(float sec, ulong value)
        {
            CancelInvoke();
            Show(value);

            Invoke(nameof(Hide), sec);
        }

        public void Show(ulong value)
        {
            AmountText.text = string.Format("{0:F2}x", value * 0.01);

            if (hidden) Anima.Play("Start");
            hidden = false;
        }

        public void Hide()
        {
            CancelInvoke();
            if (hidden == false) Anima.Play("Out");
            hidden = true;
        }
        
        public void GameObjOff()
        {
            hidden = true;
            CancelInvoke();
        }
    }
}
