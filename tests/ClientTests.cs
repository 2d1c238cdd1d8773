/*
 * Exercises GameClient and MiniAppsGameClient directly, along with the bet rules kept in a seat's
 * model. The client tests cover request and answer matching, timeouts, requests made off the main
 * thread, recovery from broken connections and cash that arrives while cut off. Tests that point
 * the client at a throwaway listener call Init again with the fixture's config afterwards. They
 * then wait until it is connected, so that later tests in the shared program still have a working
 * client.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using org.ElvoMex.Core.Settings;
using org.ElvoMex.Tools.Internal;
using SolreTec;
using SolreTec.Common.Internal.Client;
using SolreTec.MiniAppsCommon.Client;
using UniRx;
using Xunit;
using ZalmeNo.Internal.Proto.QuadaNia;
using static Tests.Cabinet;

namespace Tests
{
    /// <summary>
    /// The program's client and seat classes against the stand-in server.
    /// </summary>
    [Collection("Engine")]
    public class ClientTests
    {
        private readonly Cabinet _cabinet;

        public ClientTests(Cabinet cabinet) => _cabinet = cabinet;

        [Fact]
        public void LargeRequestsTravelGzippedAndStillGetTheirAnswer()
        {
            // A 5000-character message makes the request large. The answer must still carry the
            // same Trx and the server's bet list.
            var request = new PClientRequest { Lobby = new PLobby { Message = { new string('x', 5000) } } };
            PClientResponse answer = null;
            // The error handler rethrows, so a failed request surfaces instead of leaving answer
            // null until the Pump times out.
            GameClient.Instance.Request(request).Subscribe(r => answer = r, e => throw e);
            Assert.True(Pump(() => answer != null));
            Assert.Equal(request.Trx, answer.Trx);
            Assert.Equal(_cabinet.Server.Bets, answer.Lobby.Bets.ToArray());
        }

        [Fact]
        public void ARequestThatGetsNoAnswerFailsAfterItsRetry()
        {
            // The listener accepts connections but never writes, so the client connects and then
            // gets no answer to its request.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                GameClient.Instance.Init(new TcpConfig { Port = ((IPEndPoint)silent.LocalEndpoint).Port, ConnectionTimeoutMs = 300 }, MiniAppsGameClient.Instance);
                Assert.True(Pump(() => GameClient.Instance.Connected));
                Exception error = null;
                var clock = Stopwatch.StartNew();
                MiniAppsGameClient.Instance.RequestPin().Subscribe(_ => { }, e => error = e);
                Assert.True(Pump(() => error != null));
                Assert.IsType<TimeoutException>(error);
                // With a 300 ms timeout, failing only after the retry takes at least two timeouts,
                // that is 600 ms.
                Assert.True(clock.ElapsedMilliseconds >= 600);
            }
            finally
            {
                silent.Stop();
                GameClient.Instance.Init(_cabinet.Main.Config, MiniAppsGameClient.Instance);
                Assert.True(Pump(() => GameClient.Instance.Connected));
            }
        }

        [Fact]
        public void ARequestMadeOffTheMainThreadGetsItsAnswer()
        {
            PClientResponse answer = null;
            // The request is made and subscribed on another thread, which is joined first. The
            // answer is then waited for only by pumping frames on the test thread.
            var thread = new System.Threading.Thread(() => GameClient.Instance.Request(new PClientRequest { Lobby = new PLobby() }).Subscribe(r => answer = r));
            thread.Start();
            thread.Join();
            Assert.True(Pump(() => answer != null));
        }

        [Fact]
        public void ABrokenPacketDropsTheConnectionWithoutHoldingUpTheNextOne()
        {
            // Every connection it takes gets a frame whose bytes are no message.
            var broken = new TcpListener(IPAddress.Loopback, 0);
            broken.Start();
            new System.Threading.Thread(() =>
            {
                // Stopping the listener in the finally block makes AcceptTcpClient throw
                // SocketException, which ends the loop and the background thread.
                try
                {
                    while (true)
                    {
                        using var peer = broken.AcceptTcpClient();
                        peer.GetStream().Write(new byte[] { 3, 0, 0, 0, 0xff, 0xff, 0xff });
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
            try
            {
                GameClient.Instance.Init(new TcpConfig { Port = ((IPEndPoint)broken.LocalEndpoint).Port }, MiniAppsGameClient.Instance);
                Assert.True(Pump(() => GameClient.Instance.Connected));
                // The client first connects and then loses the connection once it reads the bad
                // frame.
                Assert.True(Pump(() => !GameClient.Instance.Connected));
            }
            finally
            {
                broken.Stop();
                // Init with the real config must return within a second, so a dropped connection
                // does not stall the next one.
                var clock = Stopwatch.StartNew();
                GameClient.Instance.Init(_cabinet.Main.Config, MiniAppsGameClient.Instance);
                Assert.True(clock.ElapsedMilliseconds < 1000);
                Assert.True(Pump(() => GameClient.Instance.Connected));
            }
        }

        [Fact]
        public void ACashInMadeWhileCutOffReachesTheSeatOnceTheClientIsBack()
        {
            // Starting and stopping the listener yields a loopback port with nothing listening, so
            // connecting there fails.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            closed.Stop();
            _cabinet.SetBalance(2, 2000);
            SeatModel(2).Set("BalanceValue", 2000UL);
            GameClient.Instance.Init(new TcpConfig { Port = ((IPEndPoint)closed.LocalEndpoint).Port }, MiniAppsGameClient.Instance);
            Run(0.1f);
            Assert.False(GameClient.Instance.Connected);
            // The cash in happens while the client is cut off. On reconnect, the seat and the
            // global P2BalanceReal both catch up to 2000 + 5000 = 7000.
            Assert.True(_cabinet.Server.CashMove(2, 5000));
            GameClient.Instance.Init(_cabinet.Main.Config, MiniAppsGameClient.Instance);
            Assert.True(Pump(() => SeatModel(2).Get<ulong>("BalanceValue") == 7000));
            Assert.Equal(7000, Model.GetLong("P2BalanceReal"));
            // Place 2 is set back to 2000 for later tests.
            _cabinet.SetBalance(2, 2000);
        }

        [Fact]
        public void BetIndexWrapsAndClampsOverTheBetArray()
        {
            var seat = SeatModel(1);
            // The array is {100, 200, 500} with a balance of 250. With no index the bet is 100,
            // and MaxBetIndex is 1 because 200 fits within 250 but 500 does not.
            seat.Set("BalanceValue", 250UL);
            seat.Remove("BetArrayIndex");
            seat.Set("BetArray", new uint[] { 100, 200, 500 });
            Assert.Equal(100UL, seat.Get<ulong>("BetValue"));
            Assert.Equal(1, seat.GetInt("MaxBetIndex"));
            // Adding 3 to index 0 over three entries wraps to 0, and decrementing from 0 wraps to
            // 2, giving 500 even though the balance is 250.
            seat.Inc("BetArrayIndex", 3);
            Assert.Equal(0, seat.GetInt("BetArrayIndex"));
            seat.Dec("BetArrayIndex");
            Assert.Equal(500UL, seat.Get<ulong>("BetValue"));
            // Shrinking the array to two entries clamps index 2 to 1, so the bet becomes 200.
            seat.Set("BetArray", new uint[] { 100, 200 });
            Assert.Equal(1, seat.GetInt("BetArrayIndex"));
            Assert.Equal(200UL, seat.Get<ulong>("BetValue"));
        }

        [Fact]
        public void AnUnaffordableBetFallsToTheLargestAffordableOne()
        {
            var seat = SeatModel(1);
            seat.Set("BetArray", new uint[] { 100, 200, 500 });
            seat.Set("BetArrayIndex", 2);
            seat.Set("BalanceValue", 300UL);
            // Index 2 (500) with a balance of 300 drops to the largest bet that fits, which is
            // 200.
            ServerToClient.CheckAndSetValidBet(1);
            Assert.Equal(200UL, seat.Get<ulong>("BetValue"));
            seat.Set("BalanceValue", 50UL);
            seat.Set("BetArrayIndex", 1);
            // With a balance of 50 nothing fits, and the bet falls to the first entry, 100.
            ServerToClient.CheckAndSetValidBet(1);
            Assert.Equal(100UL, seat.Get<ulong>("BetValue"));
            seat.Set("BalanceValue", 1000UL);
            // A larger balance does not raise the bet again, so it stays at 100.
            ServerToClient.CheckAndSetValidBet(1);
            Assert.Equal(100UL, seat.Get<ulong>("BetValue"));
        }
    }
}
