/*
 * Exercises the internal helpers: gzip packing and unpacking of bytes, reuse or creation of a
 * transaction id, and protobuf request serialization with formatted JSON printing.
 */
using System.Text;
using ElvoMex.Tools.Utils;
using Google.Protobuf;
using org.ElvoMex.Tools.Internal;
using Xunit;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace Tests
{
    public class UtilsTests
    {
        [Fact]
        public void GzipRoundTripsAndShrinksRepeats()
        {
            var data = Encoding.UTF8.GetBytes(new string('a', 5000));
            var packed = InternalUtils.Compress(data);
            // Five thousand identical bytes must pack to under 200 bytes, and unpacking must
            // restore them exactly.
            Assert.True(packed.Length < 200);
            Assert.Equal(data, InternalUtils.Decompress(packed));
        }

        [Fact]
        public void TrxIsKeptWhenSetAndCreatedFreshWhenEmpty()
        {
            var trx = ByteString.CopyFromUtf8("abc");
            // A non-empty id comes back as the same instance, not a copy.
            Assert.Same(trx, InternalUtils.CheckAndGetTrx(trx));
            var first = InternalUtils.CheckAndGetTrx(ByteString.Empty);
            Assert.Equal(16, first.Length);
            // Empty and null input each yield a new 16-byte id, and two calls differ.
            Assert.NotEqual(first, InternalUtils.CheckAndGetTrx(null));
        }

        [Fact]
        public void RequestsSerializeAndPrintThroughTheirDescriptors()
        {
            var request = new PClientRequest
            {
                PlaceId = 2, Module = PModule.PGamesMinigames,
                Balloon = new PBalloonGameRequest { Pull = new PBalloonPull { Bet = new PBalloonBet { Bet = 100 } } }
            };
            var copy = PClientRequest.Parser.ParseFrom(request.ToByteArray());
            Assert.Equal(100UL, copy.Balloon.Pull.Bet.Bet);
            // Printing uses camel-case JSON names, and a null message prints as an empty string.
            Assert.Contains("\"placeId\": 2", copy.ToStringAsFormattedJson());
            Assert.Equal("", ((IMessage)null).ToStringAsFormattedJson());
        }
    }
}
