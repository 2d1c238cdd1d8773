/*
 * Shows or hides one player's unplugged message and tracks when the player was last connected.
 * Init fills the localized text with the player index.
 */
using System;
using org.ElvoMex.Core.Settings;
using org.ElvoMex.Core.Translation;
using SolreTec.Common.Device;
using TMPro;
using UnityEngine;

namespace SolreTec.SingleGameCommon.Players
{
    [Serializable]
    public class PlayerDisconnectMessage
    {
        #region FIELDS

        [SerializeField] private GameObject _disconnectMessage;
        [SerializeField] private TMP_Text _tDisconnectMessage;

        private bool _disconnected;

        #endregion

        #region PROPERTIES

        public bool DisconnectVisible => _disconnected;

        public DateTime LastConnectTime { get; protected set; } = DateTime.Now;

        #endregion

        #region LOGIC

        public void Init(int index)
        {
            _tDisconnectMessage.text = Text.Get("app.game.unplugged", index);
        }

        public void PlayerDeviceUpdate(APlayerDevice device)
        {
            SetDisconnect(!device.IsConnected);
        }

        public void SetDisconnect(bool active)
        {
            // Refreshed on every call made while connected, including the first call that
            // disconnects. While disconnected it therefore holds the moment of disconnection,
            // which is where PlayerList measures its hide delay from.
            if (!_disconnected)
            {
                LastConnectTime = DateTime.Now;
            }

            _disconnected = active;
            _disconnectMessage.SetActive(active);
        }

        #endregion
    }
}
