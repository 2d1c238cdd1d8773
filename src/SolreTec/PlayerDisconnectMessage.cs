/*
 * Serializable part of a player that shows the "unplugged" banner with its index and tracks when
 * the device was last seen connected. The controller reads DisconnectVisible and LastConnectTime
 * to decide when to remove the player.
 */
using System;
using org.ElvoMex.Core.Translation;
using SolreTec.Common.Device;
using TMPro;
using UnityEngine;

namespace SolreTec
{
    [Serializable]
    public class PlayerDisconnectMessage
    {
        [SerializeField] private GameObject _disconnectMessage;
        [SerializeField] private TMP_Text _tDisconnectMessage;

        public DateTime LastConnectTime { get; protected set; } = DateTime.Now;
        private bool _disconnected;
        public bool DisconnectVisible => _disconnected;
        
        
        public void Init(int index)
        {
            _tDisconnectMessage.text = Text.Get("app.ui.unplugged", index);
        }

        public void PlayerDeviceUpdate(APlayerDevice device)
        {
            SetDisconnect(!device.IsConnected);
        }
        
        public void SetDisconnect(bool active)
        {
            // The time refreshes on every call made while still connected. After a disconnect it
            // stays at the call that first reported it. The first call after a reconnect clears
            // the flag, and the following call restarts the clock.
            if (!_disconnected)
            {
                LastConnectTime = DateTime.Now;
            }
            _disconnected = active;
            _disconnectMessage.SetActive(active);
        }
    }
}
