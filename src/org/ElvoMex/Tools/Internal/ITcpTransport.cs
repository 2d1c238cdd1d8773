using System;
using Google.Protobuf;
using log4net;

namespace org.ElvoMex.Tools.Internal {
    /// <summary>
    /// Carries requests to a server and hands back what arrives, on the transport's own thread.
    /// </summary>
    public interface ITcpTransport<RQ, RS>
        where RQ : IMessage<RQ>
        where RS : IMessage<RS>, new() {
        bool Connected { get; }
        void Connect();
        void Init(TcpConfig config, ILog logger);
        void Send(RQ request);
        void CheckStreamLiveAndReconnect();
        Action OnDispose { get; set; }
        DReceiveDelegate<RS> OnReceive { get; set; }
    }

    /// <summary>
    /// A client that sends requests and matches the responses to them.
    /// </summary>
    public interface ITcpClient<RQ, RS>
        where RQ : IMessage<RQ>
        where RS : IMessage<RS>, new() {
    }

    public delegate void DReceiveDelegate<in T>(T response);

    public enum ETcpExceptionType {
        Undefined,
        Connect,
        ResponseIsNull,
        RequestIsNull,
        DisposeClient,
        Game,
    }
}
