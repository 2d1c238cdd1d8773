/*
 * Gives a button sprite and scale feedback for one input type. It listens to "OnPlayerInputEvent"
 * only while enabled, binding in OnEnable and unbinding in OnDisable. When disabled, it stops its
 * scale path and restores the Normal sprite and full scale, so it never stays stuck pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using SolreTec.Common.Device;

namespace SolreTec
{
    public class LobbyButtonAnimation : Binder
    {
        public ECustomInputCode Type;
        [Space(5)]
        public Image Target;
        public Sprite Normal;
        public Sprite Pressed;

        protected override void OnEnable()
        {
            base.OnEnable();
            
            Model.EventManager.Bind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", OnPlayerInput);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            
            Path?.StopPath();
            Target.sprite = Normal;
            transform.localScale = Vector3.one;
            
            Model.EventManager.UnBind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", OnPlayerInput);
        }

        private void OnPlayerInput(ECustomInputCode input, EButtonMode mode)
        {
            // A DoubleButton press releases this button visually, unless this button is itself the
            // DoubleButton.
            if (input == ECustomInputCode.DoubleButton && mode == EButtonMode.Down && Type != input)
            {
                BtnUp();
                return;
            }
            
            // NoChange is ignored. Any other mode that is not Down counts as a release.
            if (input == Type && mode != EButtonMode.NoChange)
            {
                // Stops the running scale path so the new one starts from the current scale.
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
            Target.sprite = Pressed;
            // Starts from the current x scale, so an interrupted release turns into a press
            // without jumping. It shrinks to 0.9 in 0.08 seconds.
            Path = EasingPath.EasingCubicEaseOut(CPath.Create(), 0.08f, transform.localScale.x, 0.9f, s => transform.localScale = new Vector3(s, s, s));
        }

        private void BtnUp()
        {
            Target.sprite = Normal;
            Path = EasingPath.EasingCubicEaseIn(CPath.Create(), 0.08f, transform.localScale.x, 1, s => transform.localScale = new Vector3(s, s, s));
        }
    }
}
