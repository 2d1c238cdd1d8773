using System;
using System.Threading;
using Google.Protobuf;
using log4net;
using UniRx;

namespace org.ElvoMex.Tools.Internal {
    public abstract class AxTcpClientRequester<RQ, RS> : ITcpClient<RQ, RS>
        where RQ : IMessage<RQ>
        where RS : IMessage<RS>, new() {
        private ITcpTransport<RQ, RS> _tcpTransport;
        private AxTcpClientRequestCollection<RQ, RS> _requestCollection;
        private double _timeoutMls;
        private bool _isDisposing;
        protected static ILog log = LogManager.GetLogger("Internal");

        public DReceiveDelegate<RS> OnReceiveEvent { get; set; }

        protected abstract AxTcpClientRequestCollection<RQ, RS> CreateRequestCollection();
        protected abstract ByteString GetTrx(RS response);
        protected abstract ByteString GetTrx(RQ request);

        protected abstract void SetTrx(RQ request, ByteString trx);

        public ITcpTransport<RQ, RS> TcpTransport => _tcpTransport;

        protected AxTcpClientRequester() {
#if UNITY_WEBGL
      // A browser build has no sockets: its page carries the packets over its web socket.
      _tcpTransport = new AxTcpWebClient<RQ, RS>();
#else
      _tcpTransport = new AxTcpClient<RQ, RS>();
#endif
      TcpTransport.OnReceive = OnReceive;
      TcpTransport.OnDispose = OnDispose;
    }

        public void Init(TcpConfig config, ILog logger) {
            TcpTransport.Init(config, logger);
            _timeoutMls = config.ConnectionTimeoutMs;
            log = logger;
        }

        public void Flush() {
            _requestCollection?.Flush();
        }

        public void CheckStreamLiveAndReconnect() {
            TcpTransport?.CheckStreamLiveAndReconnect();
        }

        public IObservable<RS> ObservableSend(RQ request) {
            if (!TcpTransport.Connected) {
                TcpTransport.Connect();
                if (!TcpTransport.Connected)
                    throw new TcpException(ETcpExceptionType.Connect, "Client is not Connected");
            }

      if (_requestCollection == null) _requestCollection = CreateRequestCollection();
      
      CheckAndInsertTrx(request);
      request = Prepare(request);
      var holder = _requestCollection.Wait(request);

      return ObservableSendRequest(request, holder)
        .Timeout(TimeSpan.FromMilliseconds(_timeoutMls))
        .Select(resp => {
          if (resp == null) throw new TcpException(ETcpExceptionType.ResponseIsNull, "Response is null");
          return resp;
        })
        .OnErrorRetry((TimeoutException e) => {
          log.Warn($"Request timed out after {_timeoutMls}ms, trx={GetTrx(request)}");
        }, 2, TimeSpan.FromMilliseconds(10))
        .DoOnError(err => {
          log.Error($"Request error: {err}");

          try
          {
            _requestCollection?.Remove(holder);
          }
          catch (Exception e)
          {
            log.Debug($"<color=yellow>Delete exception</color>:" + e.Message + "\n" + e.StackTrace);
          }
        });
  }

    protected virtual void CheckAndInsertTrx(RQ request) {
      SetTrx(request, InternalUtils.CheckAndGetTrx(GetTrx(request)));
    }

    private void OnReceive(RS response) {
      response = Prepare(response);
      var trx = GetTrx(response);

      if (trx == null || trx.Length == 0)
      {
        OnReceiveEvent?.Invoke(response);
        return;
      }

      _requestCollection?.Result(response);
    }

    protected virtual RQ Prepare(RQ request) {
      return request;
    }

    protected virtual RS Prepare(RS response) {
      return response;
    }

    private IObservable<RS> ObservableSendRequest(RQ request, AResponseHolder<RS> holder) {
#if UNITY_WEBGL
      // The browser's holder takes no lock and the page has one thread: the answer is awaited
      // frame by frame, until the holder says it is in.
      TcpTransport.Send(request);
      return holder.ObserveEveryValueChanged(h => h.IsReady()).Where(ready => ready).First().Select(_ => {
        if (holder.Error != null) throw holder.Error;
        return holder.Response;
      });
#else
      return Observable.Start(() => {
        TcpTransport.Send(request);
        lock (holder.LockObject) {
          while (!holder.IsReady()) Monitor.Wait(holder.LockObject);
          if (holder.Error != null) throw holder.Error;
          return holder.Response;
        }
      });
#endif
    }

    private void OnDispose() {
      _requestCollection?.Dispose();
    }
  }

  public class DisconnectException : Exception {
    public DisconnectException() : base(org.ElvoMex.Core.Translation.Text.Get("app.error.connection_lost")) {
    }
  }

  public class GameTcpException<T> : TcpException {
    public T Status;

    public GameTcpException(T error, string message) : base(ETcpExceptionType.Game,
      !string.IsNullOrEmpty(message) ? message : error.ToString()) {
      Status = error;
    }
  }

  public class TcpException : Exception {
    public TcpException(string message) :
      base(message) {
      ErrorType = ETcpExceptionType.Undefined;
    }

    public TcpException(ETcpExceptionType error, string message) :
      base(!string.IsNullOrEmpty(message) ? message : error.ToString()) {
      ErrorType = error;
    }

    public ETcpExceptionType ErrorType { get; private set; }
  }
}
