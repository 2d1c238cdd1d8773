/*
 * Pulses the scale of a tooltip button for one input type, using the same rules as the lobby
 * button but with no sprite swap. It subscribes through AutoBind in BindOnStart. Disabling the
 * object stops the path and resets the scale to one.
 */
using UnityEngine;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using SolreTec.Common.Device;

namespace SolreTec
{
    public class PlayerInputToolTipButton : Binder
    {
        public ECustomInputCode Type;

        protected override void BindOnStart()
        {
            AutoBind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", OnPlayerInput);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Path?.StopPath();
            transform.localScale = Vector3.one;
        }

        private void OnPlayerInput(ECustomInputCode input, EButtonMode mode)
        {
            // A DoubleButton press releases this tooltip button, unless this button is itself the
            // DoubleButton. The running path is stopped first so that BtnUp starts from the
            // current scale.
            if (input == ECustomInputCode.DoubleButton && mode == EButtonMode.Down && Type != input)
            {
                Path?.StopPath();
                BtnUp();
                return;
            }
            
            // NoChange is ignored. A mode of Down shrinks the button and any other mode restores
            // it.
            if (input == Type && mode != EButtonMode.NoChange)
            {
                Path?.StopPath();
                
                if (mode == EButtonMode.Down)
                {
                    BtnDown();
                }
                else
                {
                    BtnUp();
                }
            }
        }
        
        private void BtnDown()
        {
            // Shrinks from the current scale to 0.9 over 0.08 seconds with cubic ease-out.
            Path = EasingPath.EasingCubicEaseOut(CPath.Create(), 0.08f, transform.localScale.x, 0.9f, s => transform.localScale = new Vector3(s, s, s));
        }

        private void BtnUp()
        {
            Path = EasingPath.EasingCubicEaseIn(CPath.Create(), 0.08f, transform.localScale.x, 1, s => transform.localScale = new Vector3(s, s, s));
        }
    }
}
