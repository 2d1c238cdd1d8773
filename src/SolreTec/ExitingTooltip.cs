/*
 * Runs a hold-to-exit countdown. StartHold sets the timer running and starts a looping pulse on
 * the counter's scale. OnUpdate, registered per frame, advances the timer, shows the whole seconds
 * left and fills the bar. When the hold time is reached, it raises "ExitToLobbyEvent" on the Fsm
 * and deactivates the object. StopHold stops the pulse and resets the timer.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;

namespace SolreTec
{
    public class ExitingTooltip : Binder
    {
        public TextMeshProUGUI CounterText;
        public Image ProgressFill;
        [Space(5)]
        public float TextScaleMax = 1;
        public float TextScaleMin = 0.6f;
        
        [Space(5)]
        public float HoldTime;

        private bool holding;
        private float timer;
        
        protected override void BindOnStart()
        {
            AddUpdate(OnUpdate);
        }

        private void OnUpdate()
        {
            if (!holding) return;

            timer += Time.deltaTime;
            // Rounds up, so with HoldTime 3, a timer of 0.4 shows 3 and a timer of 2.1 shows 1.
            CounterText.text = Mathf.CeilToInt(HoldTime - timer).ToString();
            ProgressFill.fillAmount = timer / HoldTime;
            
            if (timer >= HoldTime)
            {
                FinishHold();
            }
        }

        public void StartHold()
        {
            holding = true;
            timer = 0;

            Path?.StopPath();
            // Pulses the scale from TextScaleMax down to TextScaleMin over one second. Loop
            // repeats the pulse until StopHold.
            Path = EasingPath.EasingCubicEaseOut(CPath.Create(), 1, TextScaleMax, TextScaleMin, s => CounterText.transform.localScale = new Vector3(s, s, s));
            Path.Loop = true;
        }

        public void StopHold()
        {
            Path?.StopPath();
            holding = false;
            timer = 0;
        }

        private void FinishHold()
        {
            // Clearing holding first stops OnUpdate from finishing a second time.
            holding = false;
            
            Fsm.Invoke("ExitToLobbyEvent");
            
            gameObject.SetActive(false);
        }
    }
}
