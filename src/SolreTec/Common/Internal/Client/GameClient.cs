using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using Google.Protobuf;
using log4net;
using org.ElvoMex.Tools.Internal;
using UniRx;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace SolreTec.Common.Internal.Client
{
    /// <summary>
    /// The one connection to the game server. Update runs on the main thread every frame: it
    /// matches the responses that arrived to their requests, hands pushed responses (those with
    /// an empty trx) to the handler, and keeps the connection alive, subscribing again through
    /// the handler after a reconnect and handing it the reply.
    /// </summary>
    public class GameClient : AxTcpClientRequester<PClientRequest, PClientResponse>
    {
        private static readonly TimeSpan LivenessPeriod = TimeSpan.FromSeconds(1);
        private static GameClient _instance;

        private readonly ConcurrentQueue<PClientResponse> _pushed = new ConcurrentQueue<PClientResponse>();
        private readonly Stopwatch _liveness = Stopwatch.StartNew();
        private IGameClientHandler _handler;
        private bool _connected;
        private bool _everConnected;

        public static GameClient Instance => _instance ??= new GameClient();

        private GameClient()
        {
            OnReceiveEvent = _pushed.Enqueue;
        }

        public ByteString Token { get; } = ByteString.CopyFrom(Guid.NewGuid().ToByteArray());
        public string TokenHex => Token.ToByteArray().BytesToHex();
        public bool Connected => TcpTransport.Connected;

        /// <summary>
        /// Starts connecting to the server that config names.
        /// </summary>
        public void Init(TcpConfig config, IGameClientHandler handler)
        {
            _handler = handler;
            Init(config, LogManager.GetLogger("GameClient"));
            TcpTransport.Connect();
        }

        public PPlayersCount GetPlayerCount() => new PPlayersCount();

        /// <summary>
        /// trx, when given, becomes the request's trx; else the request keeps its own or gets a
        /// new one. A request that can't be sent fails through the observable, as a timeout does.
        /// </summary>
        public IObservable<PClientResponse> Request(PClientRequest request, ByteString trx = null)
        {
            if (trx != null) request.Trx = trx;
            try
            {
                return ObservableSend(request);
            }
            catch (TcpException e)
            {
                return Observable.Throw<PClientResponse>(e);
            }
        }

        public void Update()
        {
            Flush();
            while (_pushed.TryDequeue(out var response)) _handler?.ResponseHandle(response);
            var connected = Connected;
            if (connected && !_connected && _everConnected)
            {
                _handler?.RequestReconnect().Subscribe(_handler.ResponseHandle, e => log.Warn($"Resubscribe failed: {e.Message}"));
            }

            _everConnected |= connected;
            _connected = connected;
            if (_liveness.Elapsed < LivenessPeriod) return;
            _liveness.Restart();
            if (connected) CheckStreamLiveAndReconnect();
            else TcpTransport.Connect();
        }

        protected override AxTcpClientRequestCollection<PClientRequest, PClientResponse> CreateRequestCollection() =>
            new AxTcpClientRequestCollection<PClientRequest, PClientResponse> { trxRequest = GetTrx, trxResponse = GetTrx };

        protected override ByteString GetTrx(PClientResponse response) => response.Trx;
        protected override ByteString GetTrx(PClientRequest request) => request.Trx;
        protected override void SetTrx(PClientRequest request, ByteString trx) => request.Trx = trx;
    }
}
