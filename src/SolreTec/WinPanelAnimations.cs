/*
 * Shows a win amount and counts it from the last value shown to the new one. When the panel hides,
 * it sends the win to the balance effect. The lastVal field carries the displayed amount across
 * calls, so consecutive wins continue counting. The addedValue field holds the amount passed to
 * WinToBalance on Hide. GameObjOff clears both fields.
 */
using TMPro;
using UnityEngine;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;

namespace SolreTec
{
    public class WinPanelAnimations : MonoBehaviourTool
    {
        public TextMeshProUGUI AmountText;
        public Animator Anima;
        public WinToBalanceVFX WinToBalance;
        
        public float CounterAnimTime = 1.5f;

        private bool hidden = true;
        private ulong lastVal;

        private ulong addedValue;

        public void ShowTimed(float sec, ulong value, float counterMultiplier = 1)
        {
            CancelInvoke();
            // The delay is the part of sec left after the base count. For example, sec 4 with
            // CounterAnimTime 1.5 gives a delay of 2.5, and Hide runs at 4.
            Show(value, sec - CounterAnimTime, counterMultiplier);

            Invoke(nameof(Hide), sec);
        }

        public void Show(ulong value, float addDelay = 0f, float counterMultiplier = 1)
        {
            addedValue = value;
            
            // counterMultiplier scales the count time. For example, 2 turns 1.5 seconds into 3
            // seconds.
            float animTime = CounterAnimTime * counterMultiplier;
            
            AmountText.text = value.FormatValue();
            
            
            Path?.StopPath();
            // Counts from lastVal, so a second win follows on from the first.
            float start = lastVal;
            Path = CPath.Create();
            
            // A zero or negative count time shows the final amount at once.
            if (animTime <= 0)
            {
                lastVal = value;
                AmountText.text = value.FormatValue();
            }
            else
            {
                EasingPath.EasingLinear(Path, CounterAnimTime * counterMultiplier, start, value,
                    t =>
                    {
                        lastVal = System.Convert.ToUInt64(t);
                        AmountText.text = lastVal.FormatValue();
                    });
            }
            
            // The wait is added after any count on the same path. The Stop handler then writes the
            // exact final amount.
            Path.Wait(addDelay).Stop(() =>
            {
                AmountText.text = value.FormatValue();
                lastVal = value;
            });

            if (hidden) Anima.Play("Start");
            hidden = false;
        }

        public void Hide()
        {
            CancelInvoke();
            Path?.StopPath();
            // The coin effect and the Out animation run only when the panel was visible. The
            // effect carries the latest win amount.
            if (hidden == false)
            {
                WinToBalance.Play(addedValue);
                Anima.Play("Out");
            }
            hidden = true;
        }
        
        public void GameObjOff()
        {
            lastVal = 0;
            addedValue = 0;
            Path?.StopPath();
            hidden = true;
            CancelInvoke();
        }
    }
}
