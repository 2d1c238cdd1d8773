/*
 * Shows the free-games count as "x" followed by the number, for example 3 as "x3". The count comes
 * from the model value FreeGamesDisplay. OnEnable reads the current value and BindOnStart
 * subscribes to its changes, and both paths go through CheckState. The hidden flag limits the
 * Start and Out animations to real changes in visibility.
 */
using TMPro;
using UnityEngine;
using org.ElvoMex.Core;

namespace SolreTec
{
    public class PlinkoFreeGamePanelAnimations : Binder
    {
        public TextMeshProUGUI AmountText;
        public Animator Anima;

        private bool hidden = true;

        protected override void OnEnable()
        {
            base.OnEnable();
            
            // Syncs with the model each time the object is enabled, so a change made while it was
            // inactive still shows.
            CheckState(Model.GetInt("FreeGamesDisplay"));
        }

        protected override void BindOnStart()
        {
            AutoBind<int>("OnFreeGamesDisplayChanged", CheckState);
        }

        private void CheckState(int newVal)
        {
            // Zero hides the panel only if it is visible. Any other value shows it or updates its
            // text.
            if (newVal == 0)
            {
                if (!hidden) Hide();
                return;
            }
            
            Show(newVal);
        }
        
        public void ShowTimed(float sec, int value)
        {
            CancelInvoke();
            Show(value);

            // Schedules the automatic hide after the previous schedule has been cancelled.
            Invoke(nameof(Hide), sec);
        }

        public void Show(int value)
        {
            AmountText.text = string.Format("x{0}", value);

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
