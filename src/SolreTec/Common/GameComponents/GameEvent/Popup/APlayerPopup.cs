using org.ElvoMex.Core;
using TMPro;
using UnityEngine;

namespace SolreTec.Common.GameComponents.GameEvent.Popup
{
    /// <summary>
    /// A pop-up for one kind of game event. Show activates it with its title and value; it
    /// deactivates itself when its own sequence ends, so an active pop-up is still showing.
    /// </summary>
    public abstract class APlayerPopup : Binder
    {
        [SerializeField] private EGameEventType popupType;
        [SerializeField] private TMP_Text titleText;
        [SerializeField] private TMP_Text valueText;

        public EGameEventType PopupType => popupType;

        public virtual void Show(string title, string value, int playerIndex)
        {
            gameObject.SetActive(true);
            if (titleText) titleText.text = title;
            if (valueText) valueText.text = value;
        }
    }
}
