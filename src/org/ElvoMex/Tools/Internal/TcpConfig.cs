 /*
  * Connection settings with defaults: a local IPv4 address, port 8400, gzip for payloads over 1000
  * bytes, and 5-second send, read and connection timeouts.
  */
 namespace org.ElvoMex.Tools.Internal
{
    public class TcpConfig {
        public string Host { get; set; } = "127.0.0.1"; // Use IPv4 by default as it prevents reconnection issues
        public int Port { get; set; } = 8400;
        public bool Compression { get; set; } = true;
        public int CompressionFromSize { get; set; } = 1000;
        public int SendTimeoutMs { get; set; } = 5000;
        public int ReadTimeoutMs { get; set; } = 5000;
        public int ConnectionTimeoutMs { get; set; } = 5000;
    }
}
