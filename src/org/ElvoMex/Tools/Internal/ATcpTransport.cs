/*
 * Base for transports that exchange protobuf messages as length-prefixed frames. Send serializes a
 * request, gzips it above a size threshold, passes it through the CryptoEncode hook and hands the
 * framed bytes to the subclass's SendToServer. On the receiving side, UnpackPacket reverses the
 * steps in the opposite order and delivers the message to OnReceive. Init must run first, since it
 * sets the logger that both paths use.
 */
using System;
using System.IO;
using System.Threading;
using Google.Protobuf;
using log4net;
using org.ElvoMex.Tools.Internal.Proto.PHttp;
using ElvoMex.Tools.Utils;
using UnityEngine;

namespace org.ElvoMex.Tools.Internal {
    public abstract class ATcpTransport<RQ, RS> : ITcpTransport<RQ, RS>
        where RQ : IMessage<RQ>
        where RS : IMessage<RS>, new() {
        /// <summary>
        /// Static, so one logger is shared by every transport with the same RQ and RS types; it
        /// stays null until Init sets it.
        /// </summary>
        protected static ILog LOG;

        /// <summary>
        /// Upper bound on the first buffer that ReadExact allocates; a larger frame grows the
        /// buffer only as its bytes actually arrive.
        /// </summary>
        private const int ReadChunkSize = 81920;

        /// <summary>
        /// DisposeClient cancels this token and CreateClient replaces it, so work started for one
        /// connection can hold the token of its own generation.
        /// </summary>
        protected CancellationTokenSource Cts = new();
        protected TcpConfig Config { get; set; } = new();

        public abstract bool Connected { get; }
        public abstract void Connect();
        protected abstract void SendToServer(byte[] bytes);
        public abstract void CheckStreamLiveAndReconnect();
        public Action OnDispose { get; set; }
        public DReceiveDelegate<RS> OnReceive { get; set; }

        /// <summary>
        /// Subclass hooks that run after compression on send and before decompression on receive;
        /// by default they pass the packet through unchanged.
        /// </summary>
        protected virtual PHTTPPacket CryptoEncode(PHTTPPacket pck) => pck;
        protected virtual PHTTPPacket CryptoDecode(PHTTPPacket pck) => pck;

        public virtual void Init(TcpConfig config, ILog logger) {
            Config = config;
            LOG = logger;
        }

        public virtual void Send(RQ request) {
            if (!Connected) {
                LOG.Error("Send failed, client is not connect");
                throw new TcpException(ETcpExceptionType.Connect, "Client is not Connected");
            }

            try {
                LOG.Debug("<color=yellow>[REQUEST]</color>[" + request.ToStringAsFormattedJson() + "]");

                var bytes = request.ToByteArray();

                var pck = new PHTTPPacket { Payload = ByteString.CopyFrom(bytes) };
                // Compression applies only above the threshold: with the default of 1000, a
                // 1000-byte message goes plain, while a 1001-byte message is gzipped and flagged
                // so the receiver can reverse it.
                if (Config.Compression && bytes.Length > Config.CompressionFromSize) {
                    pck.Compression = PHTTPCompressionType.Gzip;
                    pck.Payload = ByteString.CopyFrom(InternalUtils.Compress(bytes));
                }

                pck = CryptoEncode(pck);
                var res = pck.ToByteArray();

                using var stream = new MemoryStream();
                var br = new BinaryWriter(stream);
                // The frame is a four-byte little-endian length from BinaryWriter followed by the
                // packet bytes, the same layout that UnpackPacket reads.
                br.Write((uint)res.Length);
                br.Write(res);
                br.Flush();

                var finalBuffer = stream.ToArray();
                SendToServer(finalBuffer);
            }
            catch (IOException e) {
                LOG.Info($"Disconnect {e}");
                CreateClient();
                throw new DisconnectException();
            }
            catch (Exception e) {
                LOG.Error("TcpError:" + e.Message + "(" + e.GetType().FullName + ")" + "\n" + e.StackTrace);
                CreateClient();
            }
        }

        public void Disconnect() {
            LOG.Info("Disconnected");
            DisposeClient();
        }

        protected virtual void CreateClient() {
            DisposeClient();
            Cts = new CancellationTokenSource();
        }

        protected virtual void DisposeClient() {
            Cts.Cancel();
        }

        protected void UnpackPacket(BinaryReader br) {
            // A length above int.MaxValue cannot size an array, so it is rejected before the body
            // is read.
            var packetLength = BitConverter.ToUInt32(ReadExact(br, 4), 0);
            if (packetLength > int.MaxValue)
                throw new InvalidDataException($"Invalid packet length {packetLength}");
            var buffer = ReadExact(br, (int)packetLength);

            PHTTPPacket pck;
            try {
                pck = CryptoDecode(PHTTPPacket.Parser.ParseFrom(buffer));
            }
            catch (Exception e) {
                var bufferText = System.Text.Encoding.UTF8.GetString(buffer);
                LOG.Error($"Check string error: {bufferText} {e}");
                switch (bufferText) {
                    case "no connection data":
                        throw new TcpException(ETcpExceptionType.Connect.ToString());
                    case "wrong game state":
                        throw new TcpException(bufferText);
                    default:
                        throw;
                }
            }

            var data = pck.Payload.ToByteArray();
            if (pck.Compression == PHTTPCompressionType.Gzip) data = InternalUtils.Decompress(data);

            // Exceptions from the handler are logged here, so a failing subscriber is not reported
            // as a read error.
            var resResponse = new RS();
            resResponse.MergeFrom(data);
            try {
                OnReceive(resResponse);
            }
            catch (Exception e) {
                LOG.Warn("OnReceive Exception " + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Returns exactly count bytes or throws EndOfStreamException; on a seekable stream, a
        /// short remainder fails before anything is read.
        /// </summary>
        protected byte[] ReadExact(BinaryReader reader, int count) {
            if (count < 0)
                throw new InvalidDataException($"Invalid read length {count}");

            var stream = reader.BaseStream;
            if (stream.CanSeek && count > stream.Length - stream.Position)
                throw new EndOfStreamException("Unexpected end of stream");

            // For a count of 200000, the buffer starts at 81920 bytes, then grows to 163840, then
            // to min(200000, 327680) = 200000, so it ends exactly count bytes long.
            var buffer = new byte[Math.Min(count, ReadChunkSize)];
            var offset = 0;

            while (offset < count) {
                if (offset == buffer.Length)
                    Array.Resize(ref buffer, (int)Math.Min(count, (long)buffer.Length * 2));

                var read = stream.Read(buffer, offset, buffer.Length - offset);

                // A read of zero means the stream ended in the middle of a frame.
                if (read <= 0)
                    throw new EndOfStreamException("Unexpected end of stream");

                offset += read;
            }

            return buffer;
        }
    }
}
