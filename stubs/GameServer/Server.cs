// Stand-in for the game server: it speaks the client's framing (a little-endian uint32 length,
// then a PHTTPPacket whose payload is the message, gzipped when it says so), keeps a balance for
// each place 1..5, and answers every request with the request's trx and place and all balances in
// place order. It can also push events, with an empty trx, to every connected client.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Google.Protobuf;
using org.ElvoMex.Tools.Internal.Proto.PHttp;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace GameServer
{
    public class Server
    {
        public const int Places = 5;

        private readonly TcpListener _listener;
        private readonly List<Stream> _clients = new List<Stream>();
        private readonly Dictionary<string, string> _flags = new Dictionary<string, string>();
        private readonly ulong[] _balances = new ulong[Places + 1];

        public Server(int port, ulong balance)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            for (var place = 1; place <= Places; place++) _balances[place] = balance;
        }

        public readonly object Lock = new object();
        public readonly Games Games = new Games();
        private ulong _lastId;
        private volatile bool _stopped;
        public readonly Random Random = new Random();
        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;
        public uint[] Bets { get; set; } = { 100, 200, 500, 1000, 2000 };

        public void Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "accept" }.Start();
            new Thread(Ticks) { IsBackground = true, Name = "ticks" }.Start();
        }

        public void Stop()
        {
            _stopped = true;
            _listener.Stop();
        }

        /// <summary>
        /// Pushes the split pilot's ticks at its tick interval.
        /// </summary>
        private void Ticks()
        {
            while (!_stopped)
            {
                Thread.Sleep((int)Games.SplitPilot.TickMs);
                List<PClientResponse> pushes;
                lock (Lock) pushes = Games.SplitPilot.Tick(this);
                pushes.ForEach(Push);
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    client.NoDelay = true;
                    new Thread(() => Serve(client)) { IsBackground = true, Name = "client" }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            var stream = client.GetStream();
            lock (_clients) _clients.Add(stream);
            try
            {
                var reader = new BinaryReader(stream);
                while (true)
                {
                    var packet = PHTTPPacket.Parser.ParseFrom(reader.ReadBytes((int)reader.ReadUInt32()));
                    var payload = packet.Payload.ToByteArray();
                    if (packet.Compression == PHTTPCompressionType.Gzip) payload = Gunzip(payload);
                    var request = PClientRequest.Parser.ParseFrom(payload);
                    // Answered and sent under the lock, so a push made after the answer follows it.
                    lock (Lock) Send(stream, Answer(request));
                }
            }
            catch (Exception e) when (e is IOException || e is EndOfStreamException || e is ObjectDisposedException)
            {
            }
            finally
            {
                lock (_clients) _clients.Remove(stream);
                client.Dispose();
            }
        }

        private static byte[] Gunzip(byte[] data)
        {
            using var output = new MemoryStream();
            using (var gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress)) gzip.CopyTo(output);
            return output.ToArray();
        }

        private static void Send(Stream stream, PClientResponse response)
        {
            var packet = new PHTTPPacket { Payload = response.ToByteString() }.ToByteArray();
            var frame = BitConverter.GetBytes((uint)packet.Length).Concat(packet).ToArray();
            lock (stream) stream.Write(frame, 0, frame.Length);
        }

        /// <summary>
        /// The reply to one request: the envelope with the request's trx and place, the section
        /// that the request's kind asks for, and all balances.
        /// </summary>
        public PClientResponse Answer(PClientRequest request)
        {
            var response = new PClientResponse { Trx = request.Trx, PlaceId = request.PlaceId, Module = request.Module, Status = PStatus.Ok };
            if (request.Lobby != null)
            {
                response.Lobby = new PLobby { Flags = { Flags() } };
                response.Lobby.Bets.Add(Bets);
            }

            if (request.Ping != null) response.Ping = new PPing { Time = request.Ping.Time };
            if (request.Connection != null) response.Connection = new PConnection { Type = request.Connection.Type, Result = PResult.Success };
            Games.Play(this, request, response);
            response.Balances.Add(Balances());
            return response;
        }

        public ulong NextId() => ++_lastId;

        public IEnumerable<PClientFlag> Flags() => _flags.Select(f => new PClientFlag { Key = f.Key, Value = f.Value });

        public IEnumerable<PBalance> Balances() =>
            Enumerable.Range(1, Places).Select(place => new PBalance { Place = (uint)place, Value = _balances[place] });

        public ulong Balance(uint place) => place >= 1 && place <= Places ? _balances[place] : 0;

        /// <summary>
        /// Changes a place's balance by delta; false, and no change, when it would go below 0.
        /// </summary>
        public bool Charge(uint place, long delta)
        {
            if (place < 1 || place > Places || delta < 0 && _balances[place] < (ulong)-delta) return false;
            _balances[place] = (ulong)((long)_balances[place] + delta);
            return true;
        }

        public void SetFlag(string key, string value)
        {
            lock (Lock) _flags[key] = value;
        }

        /// <summary>
        /// A cash-in (positive) or cash-out (negative) at a place, pushed with the new balances.
        /// </summary>
        public bool CashMove(uint place, long amount)
        {
            PClientResponse push;
            lock (Lock)
            {
                if (!Charge(place, amount)) return false;
                push = new PClientResponse { Event = new PGameEvent { Balance = new PGameEventBalance { Place = place, Amount = amount } } };
                push.Balances.Add(Balances());
            }

            Push(push);
            return true;
        }

        /// <summary>
        /// A jackpot or a final bonus won at a place, credited and pushed with the new balances.
        /// </summary>
        public void Award(bool jackpot, uint place, long amount)
        {
            var ev = jackpot
                ? new PGameEvent { Jackpot = new PGameEventJackpot { Place = place, Amount = amount, Jackpot = new PEventJackpot { JackpotName = "Jackpot" } } }
                : new PGameEvent { FinalBonus = new PGameEventFinalBonus { Place = place, Amount = amount } };
            var push = new PClientResponse { Event = ev };
            lock (Lock)
            {
                Charge(place, amount);
                push.Balances.Add(Balances());
            }

            Push(push);
        }

        /// <summary>
        /// Sends a response with an empty trx to every connected client.
        /// </summary>
        public void Push(PClientResponse push)
        {
            Stream[] clients;
            lock (_clients) clients = _clients.ToArray();
            foreach (var stream in clients)
            {
                try
                {
                    Send(stream, push);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
