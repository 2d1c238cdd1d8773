/*
 * Shows a message popup with an optional icon. Show activates the object and sets the Animator
 * bool "Showing". Hide clears the bool but leaves the object active, and GameObjOff deactivates
 * it. While showing, any press other than DoubleButton dismisses it. ShowTimed schedules Hide
 * after the given seconds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Translation;
using SolreTec.Common.Device;

namespace SolreTec
{
    public class LobbyErrorGeneric : Binder
    {
        public TextMeshProUGUI Message;
        public Image Icon;
        public Animator Anima;

        public Sprite BalanceZero;
        public Sprite Mouse;

        private bool showing;

        protected override void BindOnStart()
        {
            AutoBind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", OnPlayerInput);
        }

        private void OnPlayerInput(ECustomInputCode input, EButtonMode mode)
        {
            if (showing && input != ECustomInputCode.DoubleButton && mode == EButtonMode.Down)
            {
                Hide();
            }
        }

        public void NegativeBalance()
        {
            var msg = Text.Get("app.errors.balance");
            ShowTimed(2f, msg, BalanceZero);
        }


        public void ShowTimed(float sec, string message, Sprite icon = null)
        {
            // Cancels a pending Hide so that the new message gets its full time on screen.
            CancelInvoke();
            Show(message, icon);

            Invoke(nameof(Hide), sec);
        }

        public void Show(string message, Sprite icon = null)
        {
            gameObject.SetActive(true);
            
            showing = true;
            // A null icon turns off the Image, so the popup shows only text.
            Icon.enabled = icon != null;
            Icon.sprite = icon;
            Message.text = message;
            
            Anima.SetBool("Showing", true);
        }

        public void Hide()
        {
            CancelInvoke();
            
            Anima.SetBool("Showing", false);
            showing = false;
        }
        
        public void GameObjOff()
        {
            gameObject.SetActive(false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Cancels any Hide that is still scheduled once the object is disabled.
            CancelInvoke();
        }
    }
}
