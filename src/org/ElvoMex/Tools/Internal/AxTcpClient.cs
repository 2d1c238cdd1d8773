/*
 * Carries the framed packets over a TCP socket. Connect opens the socket on a background thread,
 * then takes its stream on the main thread and starts a reader thread that unpacks packets until
 * its token is cancelled. Writes and disposal share one lock, so a write never overlaps a close.
 * Each CreateClient cancels the old token and makes a new socket, and both the connect callbacks
 * and the reader check that their client or token is still current before tearing anything down.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Google.Protobuf;
using log4net;
using org.ElvoMex.Tools.Internal.Proto.PHttp;
using UniRx;
using UnityEngine;

namespace org.ElvoMex.Tools.Internal {
    public class AxTcpClient<RQ, RS> : ATcpTransport<RQ, RS>
        where RQ : IMessage<RQ>
        where RS : IMessage<RS>, new() {
        private TcpClient _client;

        /// <summary>
        /// Guards writes to the socket and disposal of the client and stream; DisposeOwnClient also
        /// takes it to check its token again.
        /// </summary>
        private readonly object _streamLock = new();
        private Thread _thread;
        private NetworkStream _stream;

        /// <summary>
        /// A throwing Connected check resets the client and reports false instead of propagating
        /// the error.
        /// </summary>
        public override bool Connected {
            get {
                if (_client == null) return false;
                try { return _client.Connected; }
                catch (Exception e) {
                    LOG.Error($"Connected is null (reconnect) {e}");
                    CreateClient();
                    return false;
                }
            }
        }

        /// <summary>
        /// With no client or a dropped one, a connect is started and this send fails at once;
        /// because Connect finishes asynchronously, the caller has to retry later.
        /// </summary>
        public override void Send(RQ request) {
            if (_client == null) {
                CreateClient();
                Connect();
                throw new TcpException(ETcpExceptionType.Connect, "Client is not Connected");
            }

            if (!_client.Connected) {
                Connect();
                throw new TcpException(ETcpExceptionType.Connect, "Client is not Connected");
            }

            base.Send(request);
        }

        protected override void CreateClient() {
            base.CreateClient();
            _client = new TcpClient { NoDelay = true };
        }

        public override void Init(TcpConfig config, ILog logger) {
            base.Init(config, logger);
            CreateClient();
        }

        public override void Connect() {
            // The attempt keeps the client it connects. Once that client has been replaced, the
            // attempt's answer leaves the new one alone.
            TcpClient client = null;
            // The blocking socket connect runs off the main thread, and its result is handled on
            // the main thread.
            Observable.Start(() => {
                if (_client == null) CreateClient();
                client = _client;
                // An already connected client yields false, so no second reader thread is started.
                if (client.Connected) return false;

                LOG.Info($"Connecting to {Config.Host}:{Config.Port}...");
                client.SendTimeout = Config.SendTimeoutMs;
                client.Connect(Config.Host, Config.Port);
                return true;
            }).ObserveOnMainThread().Subscribe(reconnect => {
                if (reconnect && client == _client) {
                    var stream = _stream = client.GetStream();
                    stream.ReadTimeout = Config.ReadTimeoutMs;
                    LOG.Debug("Connected");
                    // The reader gets this connection's token and stream, not the fields, which a
                    // dispose may clear before the thread starts.
                    var token = Cts.Token;
                    _thread = new Thread(() => ThreadReader(token, stream));
                    _thread.Start();
                }
            }, e => {
                LOG.Error("Connect Error " + e.Message + " " + e.StackTrace);
                // A failed attempt resets the client only if that client is still the current one.
                if (client == _client) CreateClient();
            });
        }

        /// <summary>
        /// Acts only when the socket still reports connected but IsStreamLive finds the peer gone.
        /// </summary>
        public override void CheckStreamLiveAndReconnect() {
            if (!Connected) return;
            if (!IsStreamLive()) {
                CreateClient();
                Connect();
            }
        }

        private bool IsStreamLive() {
            try {
                if (_client == null || _stream == null) return false;
                if (!_client.Connected) return false;

                // Poll with SelectRead is true both when data is waiting and when the peer has
                // closed; no available bytes and a zero-byte peek together mean the peer has
                // closed.
                if (_client.Client.Poll(0, SelectMode.SelectRead)) {
                    var buffer = new byte[1];
                    if (_client.Client.Available == 0 && _client.Client.Receive(buffer, SocketFlags.Peek) == 0)
                        return false;
                }

                return true;

            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// Sleeps 10 ms between polls when idle. A TcpException or a disposed object ends the loop
        /// quietly, and an end of stream disposes the client and stops. Any other error disposes
        /// the client and lets the loop end once the token is cancelled.
        /// </summary>
        protected void ThreadReader(CancellationToken token, Stream stream) {
            var br = new BinaryReader(stream);

            while (!token.IsCancellationRequested) {
                try {
                    while (_stream.DataAvailable && !token.IsCancellationRequested) UnpackPacket(br);

                    if (!_stream.DataAvailable) Thread.Sleep(10); 
                }
                catch (ObjectDisposedException) {
                    break; 
                }
                catch (TcpException) {
                    break; 
                }
                catch (EndOfStreamException) {
                    LOG.Warn("Connection closed unexpectedly");
                    DisposeOwnClient(token);
                    break;
                }
                catch (Exception e) {
                    LOG.Error("TcpError:" + e.Message + "(" + e.GetType().FullName + ")");
                    DisposeOwnClient(token);
                }
            }
        }


        protected override void SendToServer(byte[] bytes) {
            lock (_streamLock)
                _client.GetStream().Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Cancelling first lets the reader see its token end; the stream and socket are then
        /// closed under the lock.
        /// </summary>
        protected override void DisposeClient() {
            base.DisposeClient();
            lock (_streamLock) {
                try {
                    CloseStream();

                    if (_client != null) {
                        _client.Close();
                        _client.Dispose();
                        _client = null;
                    }

                    if (_thread != null && _thread.IsAlive) {
                        // The reader thread is joined for up to 2 s, but not when disposal runs on
                        // that thread itself, where the join would wait on its own thread.
                        if (_thread != Thread.CurrentThread && !_thread.Join(2000))
                            LOG.Warn("Reader thread did not exit cleanly within timeout");

                        _thread = null;
                    }
                }
                catch (Exception e) {
                    LOG.Error("Error in DisposeClient: " + e.Message);
                }
            }
        }

        /// <summary>
        /// The reader disposes the client only while its token is live: once the client is
        /// disposed or replaced, the token is cancelled, and the current client is left alone.
        /// </summary>
        private void DisposeOwnClient(CancellationToken token) {
            if (token.IsCancellationRequested) return;
            lock (_streamLock) {
                // Checked again under the lock, because another thread may dispose between the
                // first check and taking the lock.
                if (!token.IsCancellationRequested) DisposeClient();
            }
        }

        protected void CloseStream() {
            if (_stream != null) {
                _stream.Close();
                _stream.Dispose();
                _stream = null;
            }
        }
    }
}
