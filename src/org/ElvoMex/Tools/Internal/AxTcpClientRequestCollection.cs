using System.Collections.Generic;
using Google.Protobuf;

namespace org.ElvoMex.Tools.Internal {
  public class AxTcpClientRequestCollection<RQ, RS>
    where RQ : IMessage<RQ>
    where RS : IMessage<RS>, new() {
    public delegate ByteString DTrxRequest(RQ request);

    public delegate ByteString DTrxResponse(RS response);

    private readonly Dictionary<ByteString, AResponseHolder<RS>> _responseWaiter =
      new();

    private readonly object _collectionLock = new();
    private Queue<ByteString> _purgeQueue = new();
    private Queue<RS> _responseQueue = new();
    public DTrxRequest trxRequest;
    public DTrxResponse trxResponse;

    public AResponseHolder<RS> Wait(RQ request) {
      var trx = trxRequest(request);

      lock (_collectionLock)
      {
        if (_responseWaiter.TryGetValue(trx, out var existing))
          return existing;

        var holder = CreateHolder(trx);
        _responseWaiter.Add(trx, holder);
        return holder;
      }
    }

    public void Result(RS response) {
      trxResponse(response);
      lock (_collectionLock)
        _responseQueue.Enqueue(response);
    }

    public void Remove(AResponseHolder<RS> holder) {
      holder.Unlock();
      lock (_collectionLock)
        _purgeQueue.Enqueue(holder.Trx);
    }

    public void Flush() {
        lock (_collectionLock) {
            while (_responseQueue.Count > 0) {
                var resp = _responseQueue.Dequeue();
                var trx  = trxResponse(resp);
                
                if (_responseWaiter.ContainsKey(trx)) {
                    _responseWaiter[trx].SetResponse(resp);
                    _responseWaiter.Remove(trx);
                }
            }

            while (_purgeQueue.Count > 0) {
                var trx = _purgeQueue.Dequeue();
                _responseWaiter.Remove(trx);
            }
        }
    }

    public void Dispose() {
      foreach (var keyValue in _responseWaiter) {
        keyValue.Value.SetError(new TcpException(ETcpExceptionType.DisposeClient, "Client disposed"));
        Remove(keyValue.Value);
      }
    }

    private AResponseHolder<RS> CreateHolder(ByteString trx) {
#if UNITY_WEBGL
      return new ResponseHolderWeb<RS>(trx);
#else
      return new ResponseHolder<RS>(trx);
#endif
    }
  }
}
