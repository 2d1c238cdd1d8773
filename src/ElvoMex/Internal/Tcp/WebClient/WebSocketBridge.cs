/*
 * Connects managed code to a WebSocket run outside C#, through functions linked into the player
 * with the "__Internal" DllImport. Received data is polled each frame: when the native side
 * reports a new message, it is read as a Base64 string, decoded and raised through
 * OnMessageReceived. Outgoing bytes go the other way, encoded to Base64 before SendBytes. One
 * instance is kept alive across scene loads and exposed as Instance.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace ElvoMex.Internal.Tcp.WebClient
{
    public class WebSocketBridge : MonoBehaviour
    {
        [DllImport("__Internal")]
        private static extern string GetConnectionState();

        [DllImport("__Internal")]
        private static extern void SetCallback(string callbackName);

        [DllImport("__Internal")]
        private static extern void ReconnectWebSocket();

        [DllImport("__Internal")]
        private static extern bool SendBytes(string base64Data);

        [DllImport("__Internal")]
        private static extern bool HasNewWebSocketMessage();

        [DllImport("__Internal")]
        private static extern string GetLastWebSocketMessage();

        public static WebSocketBridge Instance { get; private set; }

        public event Action<byte[]> OnMessageReceived;

        private void Awake()
        {
            // The first instance wins and survives scene loads; any later copy destroys its whole
            // GameObject, not just this component.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
                gameObject.name = "WebSocketBridge";
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void Update()
        {
            // At most one message is read per frame.
            if (HasNewWebSocketMessage())
            {
                string message = GetLastWebSocketMessage();
                // A null or empty string is skipped and never reaches ProcessMessage.
                if (!string.IsNullOrEmpty(message))
                {
                    ProcessMessage(message);
                }
            }
        }

        private void ProcessMessage(string base64Data)
        {
            // Декодирование из Base64 и вызов события
            try
            {
                byte[] data = Convert.FromBase64String(base64Data);
                OnMessageReceived?.Invoke(data);
            }
            catch (Exception ex)
            {
                Debug.LogError("Ошибка при обработке WebSocket сообщения: " + ex.Message);
            }
        }

        public string GetWebSocketState()
        {
            return GetConnectionState();
        }

        public bool IsConnected()
        {
            string state = GetWebSocketState();
            // Only the exact strings "OPEN" or "CONNECTED" count as connected; any other state,
            // including null, gives false.
            return state == "OPEN" || state == "CONNECTED";
        }

        public void Reconnect()
        {
            ReconnectWebSocket();
        }

        public bool SendData(byte[] data)
        {
            // A null array makes Convert.ToBase64String throw ArgumentNullException before
            // anything is sent.
            string base64 = Convert.ToBase64String(data);
            return SendBytes(base64);
        }
    }
}
