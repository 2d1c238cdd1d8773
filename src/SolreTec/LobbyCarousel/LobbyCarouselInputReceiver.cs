/*
 * Routes model events to the carousel on the same object while this component is enabled. Player
 * input and "RedrawLobbyElements" are bound in OnEnable and unbound in OnDisable with the same
 * delegates, so repeated enabling does not stack handlers.
 */
using SolreTec.Common.Device;
using org.ElvoMex.Core;
using UnityEngine;
using UnityEngine.UI;
using ECustomInputCode = SolreTec.Common.Device.ECustomInputCode;

namespace SolreTec.LobbyCarousel
{
    public class LobbyCarouselInputReceiver : Binder
    {
        private CarouselLobby target;
        
        protected override void OnEnable()
        {
            base.OnEnable();
            // The carousel is fetched again on every enable; OnDisable unbinds using the reference
            // from the last enable.
            target = GetComponent<CarouselLobby>();
            Model.EventManager.Bind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", target.InputReceived);
            Model.EventManager.Bind("RedrawLobbyElements",
                target.RedrawAllElements);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Model.EventManager.UnBind<ECustomInputCode, EButtonMode>("OnPlayerInputEvent", target.InputReceived);
            Model.EventManager.UnBind("RedrawLobbyElements",
                target.RedrawAllElements);
        }
    }
}
