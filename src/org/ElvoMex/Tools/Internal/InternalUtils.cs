/*
 * Byte helpers for the transport: gzip compress and decompress, base64 and hex conversion, Unix
 * time conversion, and new transaction ids made from random GUIDs.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Google.Protobuf;

namespace org.ElvoMex.Tools.Internal {
  public static class InternalUtils {
    private static int BUFFER_SIZE = 2048;

    public static byte[] Compress(byte[] inputData) {
      if (inputData == null)
        throw new ArgumentNullException("inputData must be non-null");

      using (var compressIntoMs = new MemoryStream()) {
        using (var gzs = new BufferedStream(new GZipStream(compressIntoMs,
                   CompressionMode.Compress), BUFFER_SIZE)) {
          // The gzip stream writes its final blocks when disposed, so ToArray is called only after
          // the inner using closes.
          gzs.Write(inputData, 0, inputData.Length);
        }

        return compressIntoMs.ToArray();
      }
    }

    public static byte[] Decompress(byte[] inputData) {
      if (inputData == null)
        throw new ArgumentNullException("inputData must be non-null");

      using (var compressedMs = new MemoryStream(inputData)) {
        using (var decompressedMs = new MemoryStream()) {
          using (var gzs = new BufferedStream(new GZipStream(compressedMs,
                     CompressionMode.Decompress), BUFFER_SIZE)) {
            gzs.CopyTo(decompressedMs);
          }

          return decompressedMs.ToArray();
        }
      }
    }

    public static string Base64Encode(byte[] plainTextBytes) => Convert.ToBase64String(plainTextBytes);
    public static byte[] Base64Decode(string base64EncodedData) => Convert.FromBase64String(base64EncodedData);

    /// <summary>
    /// The result is in the local time zone, not UTC.
    /// </summary>
    public static DateTime FromUnixTime(long unixTime) => DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime;
    
    public static string BytesToHex(this byte[] data) {
      // Gives uppercase pairs with no separators: {0x0A, 0xFF} becomes "0AFF".
      return BitConverter.ToString(data).Replace("-", "");
    }

    /// <summary>
    /// Reads two characters per byte from each even index, so "0AFF" gives {0x0A, 0xFF}; with an
    /// odd length, the last Substring runs past the end and throws.
    /// </summary>
    public static byte[] HexToBytes(string hex) {
      return Enumerable.Range(0, hex.Length)
        .Where(x => x % 2 == 0)
        .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
        .ToArray();
    }

    /// <summary>
    /// Keeps a caller's id, while a null or empty one is replaced by a fresh 16-byte GUID.
    /// </summary>
    public static ByteString CheckAndGetTrx(ByteString trx) {
      if (trx == null || trx.Length == 0) return CreateTrx();
      return trx;
    }

    public static ByteString CreateTrx() {
      return ByteString.CopyFrom(Guid.NewGuid().ToByteArray());
    }
  }
}
