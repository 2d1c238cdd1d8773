/*
 * Sends and receives the same framed packets through a WebSocketBridge component instead of a
 * socket. Init creates the bridge if none exists, subscribes to its messages and connects. Each
 * received message is expected to carry one whole frame, which UnpackPacket decodes. The
 * connection state comes from the bridge, and Connect only renews the cancellation token.
 */
using System;
using System.IO;
using System.Threading;
using Google.Protobuf;
using log4net;
using ElvoMex.Internal.Tcp.WebClient;
using org.ElvoMex.Tools.Internal.Proto.PHttp;
using UnityEngine;
using UnityEngine.Networking;

namespace org.ElvoMex.Tools.Internal {
    public class AxTcpWebClient<RQ, RS> : ATcpTransport<RQ, RS>
        where RQ : IMessage<RQ>
        where RS : IMessage<RS>, new() {
        public override bool Connected => WebSocketBridge.Instance?.IsConnected() ?? false;

        public override void Init(TcpConfig config, ILog logger) {
            base.Init(config, logger);
            if (WebSocketBridge.Instance == null) {
                LOG.Info("Create WebSocketBridge");
                var bridgeObject = UnityEngine.Object.Instantiate(new GameObject());
                bridgeObject.AddComponent<WebSocketBridge>();
            }

            WebSocketBridge.Instance.OnMessageReceived += OnReceiveCallback;
            
            Connect();
        }

        private void OnReceiveCallback(byte[] data) {
            // Null or empty messages are dropped before parsing.
            if (data == null || data.Length == 0)
                return;

            using var stream = new MemoryStream(data);
            TryProcessSinglePacket(stream);
        }

        /// <summary>
        /// Only logs the bridge state and never reconnects.
        /// </summary>
        public override void CheckStreamLiveAndReconnect() {
            LOG.Error($"websocket connect status = " + WebSocketBridge.Instance?.GetWebSocketState());
        }

        public override void Connect() {
            Cts = new CancellationTokenSource();
        }
        
        protected override void SendToServer(byte[] bytes) {
            WebSocketBridge.Instance.SendData(bytes);
        }

        private bool TryProcessSinglePacket(Stream stream) {
            try {
                var br = new BinaryReader(stream);
                // Fewer than four bytes cannot hold the length header, so the message is ignored.
                if (stream.Length - stream.Position < 4)
                    return false;

                UnpackPacket(br);
                return true;
            }
            catch (EndOfStreamException) {
                return false;
            }
            catch (TcpException) {
                // A TcpException from UnpackPacket disposes the client, while other errors are
                // only logged; every failure returns false.
                DisposeClient();
                return false;
            }
            catch (Exception e) {
                LOG.Error("TryProcessSinglePacket error: " + e.Message);
                return false;
            }
        }
    }
}
