#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalmeNo.Internal.Proto.QuadaNia {

  /// <summary>Holder for reflection information generated from quadania_pilot.proto</summary>
  public static class QuadaniaPilotReflection {

    #region Descriptor
    /// <summary>File descriptor for quadania_pilot.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property from outside the class makes the runtime finish the static
      // constructor first, so an outside caller never sees the field before it is assigned. If the
      // constructor threw, for example on a malformed embedded string or a failed descriptor
      // build, this access and every later one raise TypeInitializationException rather than
      // returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Holds the built descriptor and is assigned once, as the last step of the static constructor.
    /// It is null only while that constructor is still running, which only code called from inside
    /// the constructor itself could observe.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this type initializer at most once and blocks other threads that touch the
    /// class until it completes, so the descriptor is built a single time even under concurrent
    /// first access. Work proceeds in a fixed order: decode the bytes, then build the descriptor
    /// from them. Dependencies are forced inside the build call rather than beforehand, because
    /// reading another reflection class's Descriptor property runs that class's own initializer on
    /// demand.
    /// </summary>
    static QuadaniaPilotReflection() {
      // The string chunks are joined into one base64 text before decoding, so the split points
      // carry no meaning and only the joined whole must be valid; otherwise FormatException ends
      // initialization. The decoded bytes are a serialized file descriptor whose message, field
      // and enum declarations must stay aligned by position with the type table passed below.
      // Editing the text without updating that table, or the reverse, breaks the pairing.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChVjdWJlZ2FtZXNfcGlsb3QucHJvdG8SGWNvbS5TdGVsbGFyQmV0cy5jdWJl",
            "Z2FtZXMaFmN1YmVnYW1lc19ldmVudHMucHJvdG8aFmN1YmVnYW1lc19jb21t",
            "b24ucHJvdG8i1gMKEVBQaWxvdEdhbWVSZXF1ZXN0Eg0KBXRva2VuGAEgASgM",
            "EgsKA3RyeBgCIAEoDBIzCgRwaW5nGBQgASgLMiUuY29tLlN0ZWxsYXJCZXRz",
            "LmN1YmVnYW1lcy5QUGlsb3RQaW5nEjEKA2JldBgWIAEoCzIkLmNvbS5TdGVs",
            "bGFyQmV0cy5jdWJlZ2FtZXMuUFBpbG90QmV0EjYKBnVuX2JldBgXIAEoCzIm",
            "LmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFBpbG90VW5CZXQSMwoEdGFr",
            "ZRgYIAEoCzIlLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFBpbG90VGFr",
            "ZRIzCgRpbmZvGBkgASgLMiUuY29tLlN0ZWxsYXJCZXRzLmN1YmVnYW1lcy5Q",
            "UGlsb3RJbmZvEjEKA2J1eRgbIAEoCzIkLmNvbS5TdGVsbGFyQmV0cy5jdWJl",
            "Z2FtZXMuUFBpbG90QnV5EjMKBGtleXMYHCABKAsyJS5jb20uU3RlbGxhckJl",
            "dHMuY3ViZWdhbWVzLlBQaWxvdEtleXMSMwoEbG9nbxgdIAEoCzIlLmNvbS5T",
            "dGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFBpbG90TG9nbyKnBwoSUFBpbG90R2Ft",
            "ZVJlc3BvbnNlEgsKA3RyeBgCIAEoDBI3CgZzdGF0dXMYAyABKA4yJy5jb20u",
            "U3RlbGxhckJldHMuY3ViZWdhbWVzLlBQaWxvdFN0YXR1cxIaChJzdGF0dXNf",
            "ZGVzY3JpcHRpb24YBCABKAkSCgoCaWQYBSABKAQSNQoFc3RhdGUYBiABKAsy",
            "Ji5jb20uU3RlbGxhckJldHMuY3ViZWdhbWVzLlBQaWxvdFN0YXRlEjIKBGJl",
            "dHMYCCADKAsyJC5jb20uU3RlbGxhckJldHMuY3ViZWdhbWVzLlBQaWxvdEJl",
            "dBIPCgdoaXN0b3J5GAkgAygDEjIKBGJvdHMYCiADKAsyJC5jb20uU3RlbGxh",
            "ckJldHMuY3ViZWdhbWVzLlBQaWxvdEJvdBIMCgRuYW1lGAwgASgJEjsKCGph",
            "Y2twb3RzGA0gASgLMikuY29tLlN0ZWxsYXJCZXRzLmN1YmVnYW1lcy5QRXZl",
            "bnRKYWNrcG90cxIzCgRwaW5nGBQgASgLMiUuY29tLlN0ZWxsYXJCZXRzLmN1",
            "YmVnYW1lcy5QUGlsb3RQaW5nEjEKA2JldBgWIAEoCzIkLmNvbS5TdGVsbGFy",
            "QmV0cy5jdWJlZ2FtZXMuUFBpbG90QmV0EjYKBnVuX2JldBgXIAEoCzImLmNv",
            "bS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFBpbG90VW5CZXQSMwoEdGFrZRgY",
            "IAEoCzIlLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFBpbG90VGFrZRIz",
            "CgRpbmZvGBkgASgLMiUuY29tLlN0ZWxsYXJCZXRzLmN1YmVnYW1lcy5QUGls",
            "b3RJbmZvEkoKDXBsYXllcnNfY291bnQYGiABKAsyMy5jb20uU3RlbGxhckJl",
            "dHMuY3ViZWdhbWVzLlBQaWxvdFVwZGF0ZVBsYXllcnNDb3VudBIxCgNidXkY",
            "GyABKAsyJC5jb20uU3RlbGxhckJldHMuY3ViZWdhbWVzLlBQaWxvdEJ1eRIz",
            "CgRrZXlzGBwgASgLMiUuY29tLlN0ZWxsYXJCZXRzLmN1YmVnYW1lcy5QUGls",
            "b3RLZXlzEjMKBGxvZ28YHSABKAsyJS5jb20uU3RlbGxhckJldHMuY3ViZWdh",
            "bWVzLlBQaWxvdExvZ28SNQoFZXZlbnQYKCABKAsyJi5jb20uU3RlbGxhckJl",
            "dHMuY3ViZWdhbWVzLlBQaWxvdEV2ZW50IpwBCglQUGlsb3RCb3QSCgoCaWQY",
            "ASABKAQSDQoFdG9rZW4YAiABKAwSDQoFcGxhY2UYAyABKA0SDAoEbmFtZRgE",
            "IAEoCRILCgNiZXQYBSABKAQSCwoDd2luGAYgASgEEgoKAmtmGAcgASgEEg0K",
            "BXJvdW5kGAggASgEEhIKCmNyZWF0ZWRfYXQYCSABKAMSDgoGd2luX2F0GAog",
            "ASgDIjAKGFBQaWxvdFVwZGF0ZVBsYXllcnNDb3VudBIUCgxwbGF5ZXJfY291",
            "bnQYASABKA0ikAIKC1BQaWxvdFN0YXRlEgoKAmlkGAEgASgEEj4KCmdhbWVf",
            "c3RhdGUYAiABKA4yKi5jb20uU3RlbGxhckJldHMuY3ViZWdhbWVzLlBFdmVu",
            "dEdhbWVTdGF0ZRIMCgR0aWNrGAMgASgEEg0KBXZhbHVlGAQgASgEEhUKDXRp",
            "Y2tfaW50ZXJ2YWwYBiABKAQSEgoKc3RhcnRfdGltZRgKIAEoAxIQCghlbmRf",
            "dGltZRgLIAEoAxIUCgxjdXJyZW50X3RpbWUYDCABKAMSDAoEbmFtZRgNIAEo",
            "CRIRCgl1bmlxdWVfaWQYDiABKAQSEgoKbXVsdF9hY2NlbBgPIAEoAhIQCghp",
            "c190dXJibxgUIAEoCCKsAQoJUFBpbG90QmV0Eg0KBXBsYWNlGAEgASgNEgsK",
            "A2JldBgCIAEoBBIKCgJpZBgDIAEoBBILCgN3aW4YBCABKAQSCgoCa2YYBSAB",
            "KAQSOgoGc3RhdHVzGAYgASgOMiouY29tLlN0ZWxsYXJCZXRzLmN1YmVnYW1l",
            "cy5QUGlsb3RCZXRTdGF0dXMSEAoIY3VycmVuY3kYByABKAkSEAoIc3RhdGVf",
            "aWQYCCABKAQiKAoLUFBpbG90VW5CZXQSDQoFcGxhY2UYASABKA0SCgoCaWQY",
            "AyABKAQidQoKUFBpbG90VGFrZRINCgVwbGFjZRgBIAEoDRIMCgR0aWNrGAIg",
            "ASgEEgoKAmlkGAMgASgEEg0KBXZhbHVlGAQgASgEEgoKAmtmGAUgASgEEhAK",
            "CHN0YXRlX2tmGAYgASgEEhEKCWF1dG9fdGFrZRgHIAEoCCIbCglQUGlsb3RC",
            "dXkSDgoGYW1vdW50GAEgASgEIvQDCgpQUGlsb3RJbmZvEgwKBGJldHMYASAD",
            "KA0SDwoHdmVyc2lvbhgCIAEoBBIOCgZvbmxpbmUYAyABKA0SEwoLdmFsdWVG",
            "b3JtYXQYBCABKAkSMwoEc2tpbhgFIAEoDjIlLmNvbS5TdGVsbGFyQmV0cy5j",
            "dWJlZ2FtZXMuUFBpbG90U2tpbhIPCgdtZXNzYWdlGAYgAygJEhIKCnN0YXRl",
            "X25hbWUYCCABKAkSEAoIbG9nb191cmwYCSABKAkSEAoIbGFuZ3VhZ2UYCiAB",
            "KAkSFAoMZGlzYWJsZV9sb2dvGAsgASgIEkAKC2N1c3RvbV9za2luGAwgASgL",
            "MisuY29tLlN0ZWxsYXJCZXRzLmN1YmVnYW1lcy5QUGlsb3RDdXN0b21Ta2lu",
            "EhIKCmJhbm5lcl91cmwYDSABKAkSEAoIcmVmZXJyZXIYDiABKAQSFwoPc2hv",
            "d19kaXNjbGFpbWVyGA8gASgIEjUKBWZsYWdzGBAgAygLMiYuY29tLlN0ZWxs",
            "YXJCZXRzLmN1YmVnYW1lcy5QQ2xpZW50RmxhZxIgChhpc19saWdodF9ibG9j",
            "a19ob21lX3BsYXkYESABKAgSHwoXaXNfaGFyZF9ibG9ja19ob21lX3BsYXkY",
            "EiABKAgSEwoLZGVmYXVsdF9iZXQYEyABKA0iVAoQUFBpbG90Q3VzdG9tU2tp",
            "bhISCgpiYWNrZ3JvdW5kGAEgASgFEhMKC3JvY2tldF9za2luGAIgASgFEhcK",
            "D3JvY2tldF9lbGVtZW50cxgDIAMoBSIyCgpQUGlsb3RLZXlzEhEKCXNlcnZl",
            "cktleRgBIAEoDBIRCgljbGllbnRLZXkYDiABKAwiJgoKUFBpbG90UGluZxIM",
            "CgR0aW1lGAEgASgEEgoKAmlkGAIgASgEIrkDCgtQUGlsb3RFdmVudBIKCgJp",
            "ZBgBIAEoBBJECg1iYWxhbmNlX2V2ZW50GAIgASgLMi0uY29tLlN0ZWxsYXJC",
            "ZXRzLmN1YmVnYW1lcy5QUGlsb3RFdmVudEJhbGFuY2USRAoNamFja3BvdF9l",
            "dmVudBgDIAEoCzItLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFBpbG90",
            "RXZlbnRKYWNrcG90EkUKC2ZpbmFsX2JvbnVzGAQgASgLMjAuY29tLlN0ZWxs",
            "YXJCZXRzLmN1YmVnYW1lcy5QUGlsb3RFdmVudEZpbmFsQm9udXMSOAoEdGFr",
            "ZRgFIAEoCzIqLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFBpbG90RXZl",
            "bnRUYWtlEj4KB3Jlc3RhcnQYBiABKAsyLS5jb20uU3RlbGxhckJldHMuY3Vi",
            "ZWdhbWVzLlBQaWxvdEV2ZW50UmVzdGFydBJRChFjb21tdW5pdHlfamFja3Bv",
            "dBgHIAEoCzI2LmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFBpbG90RXZl",
            "bnRDb21tdW5pdHlKYWNrcG90IocBChtQUGlsb3RFdmVudENvbW11bml0eUph",
            "Y2twb3QSEQoJdG90YWxfd2luGAEgASgDEhAKCGN1cnJlbmN5GAIgASgJEkMK",
            "CGphY2twb3RzGAMgAygLMjEuY29tLlN0ZWxsYXJCZXRzLmN1YmVnYW1lcy5Q",
            "RXZlbnRDb21tdW5pdHlKYWNrcG90IjMKElBQaWxvdEV2ZW50QmFsYW5jZRIN",
            "CgVwbGFjZRgBIAEoDRIOCgZhbW91bnQYAyABKAMibgoSUFBpbG90RXZlbnRK",
            "YWNrcG90EjkKB2phY2twb3QYASABKAsyKC5jb20uU3RlbGxhckJldHMuY3Vi",
            "ZWdhbWVzLlBFdmVudEphY2twb3QSDgoGYW1vdW50GAIgASgDEg0KBXBsYWNl",
            "GAMgASgNIjYKFVBQaWxvdEV2ZW50RmluYWxCb251cxINCgVwbGFjZRgBIAEo",
            "DRIOCgZhbW91bnQYAyABKAMiRAoPUFBpbG90RXZlbnRUYWtlEjEKA2JvdBgB",
            "IAEoCzIkLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFBpbG90Qm90IiAK",
            "ElBQaWxvdEV2ZW50UmVzdGFydBIKCgJvaxgBIAEoCCImCgpQUGlsb3RMb2dv",
            "EgoKAmlkGAEgASgNEgwKBGRhdGEYAiABKAwqkgEKFFBQYWNrZXRFbmNyeXB0",
            "ZWRUeXBlEhcKE1BfUEFDS0VUX1RZUEVfUExBSU4QABIfChtQX1BBQ0tFVF9U",
            "WVBFX0VOQ1JZUFRFRF9SU0EQARIfChtQX1BBQ0tFVF9UWVBFX0VOQ1JZUFRF",
            "RF9BRVMQAhIfChtQX1BBQ0tFVF9UWVBFX0VOQ1JZUFRFRF9ERVMQAypWChNQ",
            "UGFja2V0Q29tcHJlc3NUeXBlEh4KGlBfUEFDS0VUX1RZUEVfVU5DT01QUkVT",
            "U0VEEAASHwobUF9QQUNLRVRfVFlQRV9DT01QUkVTU0VEX0daEAEqpwIKDFBQ",
            "aWxvdFN0YXR1cxIeChpQX1BJTE9UX1NUQVRVU19VTlNQRUNJRklFRBAAEhUK",
            "EVBfUElMT1RfU1RBVFVTX09LEAESGAoUUF9QSUxPVF9TVEFUVVNfRVJST1IQ",
            "AhInCiNQX1BJTE9UX1NUQVRVU19JTlNVRkZJQ0lFTlRfQkFMQU5DRRADEh8K",
            "G1BfUElMT1RfU1RBVFVTX01PUkVfT05FX0JFVBAEEh4KGlBfUElMT1RfU1RB",
            "VFVTX1dST05HX1NUQVRFEAUSIgoeUF9QSUxPVF9TVEFUVVNfV1JPTkdfQkVU",
            "X1NUQVRFEAYSHQoZUF9QSUxPVF9TVEFUVVNfQVVUSF9FUlJPUhAyEhkKFFBf",
            "UElMT1RfU1RBVFVTX0VWRU5UEMcBKkIKClBQaWxvdFNraW4SGAoUUF9QSUxP",
            "VF9TS0lOX0RFRkFVTFQQABIaChZQX1BJTE9UX1NLSU5fU1VCTUFSSU5FEAEq",
            "mQIKEVBQaWxvdFNraW5FbGVtZW50Eh0KGVBfUElMT1RfU0tJTl9FTEVNRU5U",
            "X0JPRFkQABIdChlQX1BJTE9UX1NLSU5fRUxFTUVOVF9OT1NFEAESHgoaUF9Q",
            "SUxPVF9TS0lOX0VMRU1FTlRfREVDQUwQAhIdChlQX1BJTE9UX1NLSU5fRUxF",
            "TUVOVF9GTEFHEAMSHQoZUF9QSUxPVF9TS0lOX0VMRU1FTlRfTE9HTxAEEh8K",
            "G1BfUElMT1RfU0tJTl9FTEVNRU5UX1dJTkRPVxAFEiIKHlBfUElMT1RfU0tJ",
            "Tl9FTEVNRU5UX0xFRlRfV0lORxAGEiMKH1BfUElMT1RfU0tJTl9FTEVNRU5U",
            "X1JJR0hUX1dJTkcQByqKAgoPUFBpbG90QmV0U3RhdHVzEiIKHlBfUElMT1Rf",
            "QkVUX1NUQVRVU19VTlNQRUNJRklFRBAAEh0KGVBfUElMT1RfQkVUX1NUQVRV",
            "U19BQ0NFUFQQARIdChlQX1BJTE9UX0JFVF9TVEFUVVNfQ0FOQ0VMEAISGgoW",
            "UF9QSUxPVF9CRVRfU1RBVFVTX1dJThADEhsKF1BfUElMT1RfQkVUX1NUQVRV",
            "U19MT1NFEAQSHgoaUF9QSUxPVF9CRVRfU1RBVFVTX0JJTExJTkcQBRIdChlQ",
            "X1BJTE9UX0JFVF9TVEFUVVNfUkVKRUNUEAYSHQoYUF9QSUxPVF9CRVRfU1RB",
            "VFVTX0VSUk9SEPQDQkQKGWNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXNQAaoC",
            "JFN0ZWxsYXJCZXRzLkludGVybmFsLlByb3RvLkN1YmVHYW1lc2IGcHJvdG8z"));
      // Takes three inputs: the decoded bytes, the dependency descriptors, and a type table. The
      // imports recorded in the bytes must correspond to the dependency array in order. The outer
      // type info lists the six top-level enum types, null for file-level extensions, then 21
      // message entries. Pairing is positional, so the nth entry binds to the nth declared enum or
      // message. Within each entry, property names bind to fields in declaration order; for
      // example, PPilotGameRequest's "Token" binds to its first field. The four trailing nulls
      // declare no oneofs, nested enums, extensions or nested messages. Reordering an array or
      // adding an unnamed field misbinds or fails.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaEventsReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaCommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPacketEncryptedType), typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPacketCompressType), typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotStatus), typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotSkin), typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotSkinElement), typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotBetStatus), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotGameRequest), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotGameRequest.Parser, new[]{ "Token", "Trx", "Ping", "Bet", "UnBet", "Take", "Info", "Buy", "Keys", "Logo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotGameResponse), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotGameResponse.Parser, new[]{ "Trx", "Status", "StatusDescription", "Id", "State", "Bets", "History", "Bots", "Name", "Jackpots", "Ping", "Bet", "UnBet", "Take", "Info", "PlayersCount", "Buy", "Keys", "Logo", "Event" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotBot), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotBot.Parser, new[]{ "Id", "Token", "Place", "Name", "Bet", "Win", "Kf", "Round", "CreatedAt", "WinAt" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotUpdatePlayersCount), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotUpdatePlayersCount.Parser, new[]{ "PlayerCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotState), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotState.Parser, new[]{ "Id", "GameState", "Tick", "Value", "TickInterval", "StartTime", "EndTime", "CurrentTime", "Name", "UniqueId", "MultAccel", "IsTurbo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotBet), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotBet.Parser, new[]{ "Place", "Bet", "Id", "Win", "Kf", "Status", "Currency", "StateId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotUnBet), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotUnBet.Parser, new[]{ "Place", "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotTake), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotTake.Parser, new[]{ "Place", "Tick", "Id", "Value", "Kf", "StateKf", "AutoTake" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotBuy), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotBuy.Parser, new[]{ "Amount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotInfo), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotInfo.Parser, new[]{ "Bets", "Version", "Online", "ValueFormat", "Skin", "Message", "StateName", "LogoUrl", "Language", "DisableLogo", "CustomSkin", "BannerUrl", "Referrer", "ShowDisclaimer", "Flags", "IsLightBlockHomePlay", "IsHardBlockHomePlay", "DefaultBet" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotCustomSkin), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotCustomSkin.Parser, new[]{ "Background", "RocketSkin", "RocketElements" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotKeys), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotKeys.Parser, new[]{ "ServerKey", "ClientKey" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotPing), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotPing.Parser, new[]{ "Time", "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEvent), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEvent.Parser, new[]{ "Id", "BalanceEvent", "JackpotEvent", "FinalBonus", "Take", "Restart", "CommunityJackpot" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEventCommunityJackpot), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEventCommunityJackpot.Parser, new[]{ "TotalWin", "Currency", "Jackpots" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEventBalance), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEventBalance.Parser, new[]{ "Place", "Amount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEventJackpot), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEventJackpot.Parser, new[]{ "Jackpot", "Amount", "Place" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEventFinalBonus), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEventFinalBonus.Parser, new[]{ "Place", "Amount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEventTake), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEventTake.Parser, new[]{ "Bot" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEventRestart), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotEventRestart.Parser, new[]{ "Ok" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPilotLogo), global::ZalmeNo.Internal.Proto.QuadaNia.PPilotLogo.Parser, new[]{ "Id", "Data" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
