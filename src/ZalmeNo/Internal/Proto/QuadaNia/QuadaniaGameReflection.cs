#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalmeNo.Internal.Proto.QuadaNia {

  /// <summary>Holder for reflection information generated from quadania_game.proto</summary>
  public static class QuadaniaGameReflection {

    #region Descriptor
    /// <summary>File descriptor for quadania_game.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The C# runtime runs the static constructor before the first access to any static member,
      // so this getter returns the descriptor it built. If that constructor threw, each access
      // raises TypeInitializationException instead of returning a value.
      get { return descriptor; }
    }
    /// <summary>
    /// The static constructor is the only writer, and it assigns this field exactly once. After
    /// type initialization the field does not change, so every caller shares the same descriptor
    /// instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this constructor at most once and synchronizes it across threads. Reading
    /// each sibling class's Descriptor below triggers that class's own static constructor first. As
    /// a result, every dependency descriptor is fully built before it is passed to
    /// FromGeneratedCode.
    /// </summary>
    static QuadaniaGameReflection() {
      // The string chunks are concatenated and decoded from Base64 into the serialized descriptor
      // bytes that FromGeneratedCode parses. The chunking only keeps source lines short. Malformed
      // Base64 makes FromBase64String throw FormatException, which aborts type initialization. Any
      // edit to a chunk changes the parsed schema or breaks parsing, so the text should come from
      // regenerating the schema rather than from hand edits.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRjdWJlZ2FtZXNfZ2FtZS5wcm90bxIZY29tLlN0ZWxsYXJCZXRzLmN1YmVn",
            "YW1lcxoWY3ViZWdhbWVzX2NvbW1vbi5wcm90bxoVY3ViZWdhbWVzX2R1bW15",
            "LnByb3RvGhVjdWJlZ2FtZXNfcGlsb3QucHJvdG8aFGN1YmVnYW1lc19oaWxv",
            "LnByb3RvGhtjdWJlZ2FtZXNfZnJ1aXRfc2xvdHMucHJvdG8aFmN1YmVnYW1l",
            "c19kb3VibGUucHJvdG8aF2N1YmVnYW1lc19iYWxsb29uLnByb3RvGhRjdWJl",
            "Z2FtZXNfZnJvZy5wcm90bxoVY3ViZWdhbWVzX3Rvd2VyLnByb3RvGhtjdWJl",
            "Z2FtZXNfcGlsb3Rfc3BsaXQucHJvdG8aFmN1YmVnYW1lc19ldmVudHMucHJv",
            "dG8aI2N1YmVnYW1lc19pbnN0YW50X2ZydWl0X3Nsb3RzLnByb3RvGhZjdWJl",
            "Z2FtZXNfcGxpbmtvLnByb3RvGhljdWJlZ2FtZXNfYmxhY2tqYWNrLnByb3Rv",
            "GhhjdWJlZ2FtZXNfZm9vdGJhbGwucHJvdG8iywoKDlBDbGllbnRSZXF1ZXN0",
            "Eg0KBXRva2VuGAEgASgMEhEKCWRldmljZV9pZBgCIAEoBBIQCghwbGFjZV9p",
            "ZBgDIAEoDRIyCgZtb2R1bGUYBCABKA4yIi5jb20uU3RlbGxhckJldHMuY3Vi",
            "ZWdhbWVzLlBNb2R1bGUSCwoDdHJ4GAUgASgMEjoKCmNvbm5lY3Rpb24YCiAB",
            "KAsyJi5jb20uU3RlbGxhckJldHMuY3ViZWdhbWVzLlBDb25uZWN0aW9uEjsK",
            "BWR1bW15GBQgASgLMiwuY29tLlN0ZWxsYXJCZXRzLmN1YmVnYW1lcy5QRHVt",
            "bXlHYW1lUmVxdWVzdBI7CgVwaWxvdBgVIAEoCzIsLmNvbS5TdGVsbGFyQmV0",
            "cy5jdWJlZ2FtZXMuUFBpbG90R2FtZVJlcXVlc3QSOQoEaGlsbxgWIAEoCzIr",
            "LmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUEhpTG9HYW1lUmVxdWVzdBJF",
            "CgtmcnVpdF9zbG90cxgXIAEoCzIwLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2Ft",
            "ZXMuUEZydWl0U2xvdEdhbWVSZXF1ZXN0Ej0KBmRvdWJsZRgYIAEoCzItLmNv",
            "bS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUERvdWJsZUdhbWVSZXF1ZXN0Ej8K",
            "B2JhbGxvb24YGSABKAsyLi5jb20uU3RlbGxhckJldHMuY3ViZWdhbWVzLlBC",
            "YWxsb29uR2FtZVJlcXVlc3QSOQoEZnJvZxgaIAEoCzIrLmNvbS5TdGVsbGFy",
            "QmV0cy5jdWJlZ2FtZXMuUEZyb2dHYW1lUmVxdWVzdBI7CgV0b3dlchgbIAEo",
            "CzIsLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFRvd2VyR2FtZVJlcXVl",
            "c3QSRgoLc3BsaXRfcGlsb3QYHCABKAsyMS5jb20uU3RlbGxhckJldHMuY3Vi",
            "ZWdhbWVzLlBTcGxpdFBpbG90R2FtZVJlcXVlc3QSUwoSaW5zdGFudF9mcnVp",
            "dF9zbG90GB0gASgLMjcuY29tLlN0ZWxsYXJCZXRzLmN1YmVnYW1lcy5QSW5z",
            "dGFudEZydWl0U2xvdEdhbWVSZXF1ZXN0Ej0KBnBsaW5rbxgiIAEoCzItLmNv",
            "bS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFBsaW5rb0dhbWVSZXF1ZXN0EkMK",
            "CWJsYWNramFjaxgjIAEoCzIwLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMu",
            "UEJsYWNrSmFja0dhbWVSZXF1ZXN0EkEKCGZvb3RiYWxsGCQgASgLMi8uY29t",
            "LlN0ZWxsYXJCZXRzLmN1YmVnYW1lcy5QRm9vdGJhbGxHYW1lUmVxdWVzdBI/",
            "Cg1wbGF5ZXJzX2NvdW50GB4gASgLMiguY29tLlN0ZWxsYXJCZXRzLmN1YmVn",
            "YW1lcy5QUGxheWVyc0NvdW50Ei4KBGF1dGgYHyABKAsyIC5jb20uU3RlbGxh",
            "ckJldHMuY3ViZWdhbWVzLlBBdXRoEi4KBHBpbmcYICABKAsyIC5jb20uU3Rl",
            "bGxhckJldHMuY3ViZWdhbWVzLlBQaW5nEjIKA290cBghIAEoCzIlLmNvbS5T",
            "dGVsbGFyQmV0cy5jdWJlZ2FtZXMuUE1vYmlsZU9UUBIwCgVsb2JieRglIAEo",
            "CzIhLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUExvYmJ5EhAKCHJlZmVy",
            "cmVyGDIgASgDEhcKD3RlY2huaWNhbF93b3JrcxgzIAEoCCL6CgoPUENsaWVu",
            "dFJlc3BvbnNlEg0KBXRva2VuGAEgASgMEhEKCWRldmljZV9pZBgCIAEoBBIQ",
            "CghwbGFjZV9pZBgDIAEoDRIyCgZtb2R1bGUYBCABKA4yIi5jb20uU3RlbGxh",
            "ckJldHMuY3ViZWdhbWVzLlBNb2R1bGUSCwoDdHJ4GAUgASgMEjIKBnN0YXR1",
            "cxgGIAEoDjIiLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFN0YXR1cxIa",
            "ChJzdGF0dXNfZGVzY3JpcHRpb24YByABKAkSOgoKY29ubmVjdGlvbhgKIAEo",
            "CzImLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUENvbm5lY3Rpb24SPAoF",
            "ZHVtbXkYFCABKAsyLS5jb20uU3RlbGxhckJldHMuY3ViZWdhbWVzLlBEdW1t",
            "eUdhbWVSZXNwb25zZRI8CgVwaWxvdBgVIAEoCzItLmNvbS5TdGVsbGFyQmV0",
            "cy5jdWJlZ2FtZXMuUFBpbG90R2FtZVJlc3BvbnNlEjoKBGhpbG8YFiABKAsy",
            "LC5jb20uU3RlbGxhckJldHMuY3ViZWdhbWVzLlBIaUxvR2FtZVJlc3BvbnNl",
            "EkYKC2ZydWl0X3Nsb3RzGBkgASgLMjEuY29tLlN0ZWxsYXJCZXRzLmN1YmVn",
            "YW1lcy5QRnJ1aXRTbG90R2FtZVJlc3BvbnNlEj4KBmRvdWJsZRgaIAEoCzIu",
            "LmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUERvdWJsZUdhbWVSZXNwb25z",
            "ZRJACgdiYWxsb29uGBsgASgLMi8uY29tLlN0ZWxsYXJCZXRzLmN1YmVnYW1l",
            "cy5QQmFsbG9vbkdhbWVSZXNwb25zZRI6CgRmcm9nGBwgASgLMiwuY29tLlN0",
            "ZWxsYXJCZXRzLmN1YmVnYW1lcy5QRnJvZ0dhbWVSZXNwb25zZRI8CgV0b3dl",
            "chgdIAEoCzItLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFRvd2VyR2Ft",
            "ZVJlc3BvbnNlEkcKC3NwbGl0X3BpbG90GB4gASgLMjIuY29tLlN0ZWxsYXJC",
            "ZXRzLmN1YmVnYW1lcy5QU3BsaXRQaWxvdEdhbWVSZXNwb25zZRJUChJpbnN0",
            "YW50X2ZydWl0X3Nsb3QYHyABKAsyOC5jb20uU3RlbGxhckJldHMuY3ViZWdh",
            "bWVzLlBJbnN0YW50RnJ1aXRTbG90R2FtZVJlc3BvbnNlEj4KBnBsaW5rbxgh",
            "IAEoCzIuLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFBsaW5rb0dhbWVS",
            "ZXNwb25zZRJECglibGFja2phY2sYIiABKAsyMS5jb20uU3RlbGxhckJldHMu",
            "Y3ViZWdhbWVzLlBCbGFja0phY2tHYW1lUmVzcG9uc2USQgoIZm9vdGJhbGwY",
            "JCABKAsyMC5jb20uU3RlbGxhckJldHMuY3ViZWdhbWVzLlBGb290YmFsbEdh",
            "bWVSZXNwb25zZRI1CghiYWxhbmNlcxgXIAMoCzIjLmNvbS5TdGVsbGFyQmV0",
            "cy5jdWJlZ2FtZXMuUEJhbGFuY2USMgoGZGV2aWNlGBggASgLMiIuY29tLlN0",
            "ZWxsYXJCZXRzLmN1YmVnYW1lcy5QRGV2aWNlEi4KBHBpbmcYICABKAsyIC5j",
            "b20uU3RlbGxhckJldHMuY3ViZWdhbWVzLlBQaW5nEjAKBWxvYmJ5GCUgASgL",
            "MiEuY29tLlN0ZWxsYXJCZXRzLmN1YmVnYW1lcy5QTG9iYnkSNAoFZXZlbnQY",
            "KCABKAsyJS5jb20uU3RlbGxhckJldHMuY3ViZWdhbWVzLlBHYW1lRXZlbnQi",
            "rQEKC1BDb25uZWN0aW9uEjUKBHR5cGUYASABKA4yJy5jb20uU3RlbGxhckJl",
            "dHMuY3ViZWdhbWVzLlBSZXF1ZXN0VHlwZRIzCgdtb2R1bGVzGAIgAygOMiIu",
            "Y29tLlN0ZWxsYXJCZXRzLmN1YmVnYW1lcy5QTW9kdWxlEjIKBnJlc3VsdBgD",
            "IAEoDjIiLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMuUFJlc3VsdCIVCgVQ",
            "UGluZxIMCgR0aW1lGAEgASgEIqoBCgZQTG9iYnkSDAoEYmV0cxgBIAMoDRIP",
            "Cgd2ZXJzaW9uGAIgASgEEhMKC3ZhbHVlRm9ybWF0GAMgASgJEg8KB21lc3Nh",
            "Z2UYBCADKAkSEgoKc3RhdGVfbmFtZRgFIAEoCRIQCghsYW5ndWFnZRgGIAEo",
            "CRI1CgVmbGFncxgKIAMoCzImLmNvbS5TdGVsbGFyQmV0cy5jdWJlZ2FtZXMu",
            "UENsaWVudEZsYWcqRgoHUFN0YXR1cxIRCg1QX1NUQVRVU19OT05FEAASDwoL",
            "UF9TVEFUVVNfT0sQARIXChNQX1NUQVRVU19BTllfRVJST1JTEAIqiQEKDFBS",
            "ZXF1ZXN0VHlwZRIXChNQX1JFUVVFU1RfVFlQRV9OT05FEAASHAoYUF9SRVFV",
            "RVNUX1RZUEVfU1VCU0NSSUJFEAESHgoaUF9SRVFVRVNUX1RZUEVfVU5TVUJT",
            "Q1JJQkUQAhIiCh5QX1JFUVVFU1RfVFlQRV9VTlNVQlNDUklCRV9BTEwQAypq",
            "CgdQUmVzdWx0EhEKDVBfUkVTVUxUX05PTkUQABIUChBQX1JFU1VMVF9TVUND",
            "RVNTEAESEwoPUF9SRVNVTFRfRkFJTEVEEAISIQodUF9SRVNVTFRfRFVQTElD",
            "QVRFX0NPTk5FQ1RJT04QA0JEChljb20uU3RlbGxhckJldHMuY3ViZWdhbWVz",
            "UAGqAiRTdGVsbGFyQmV0cy5JbnRlcm5hbC5Qcm90by5DdWJlR2FtZXNiBnBy",
            "b3RvMw=="));
      // FromGeneratedCode parses the bytes, resolves imported types against the dependency array,
      // and binds CLR types from the GeneratedClrTypeInfo tree. The dependency array must include
      // every file the descriptor imports, or cross-file field types cannot be resolved. At file
      // level the tree holds the enum types, then null for no extensions, then one entry per
      // message in declaration order, since entries are matched to messages by position. Each
      // message entry gives its type, parser and property names, matched to fields by position;
      // for example, PConnection's "Type", "Modules" and "Result" bind to its first three fields.
      // The four trailing nulls mean no oneofs, nested enums, extensions or nested messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaCommonReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaDummyReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaPilotReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaHiloReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaFruitSlotsReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaDoubleReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaBalloonReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaFrogReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaTowerReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaPilotSplitReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaEventsReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaInstantFruitSlotsReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaPlinkoReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaBlackjackReflection.Descriptor, global::ZalmeNo.Internal.Proto.QuadaNia.QuadaniaFootballReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PStatus), typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PRequestType), typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PResult), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PClientRequest), global::ZalmeNo.Internal.Proto.QuadaNia.PClientRequest.Parser, new[]{ "Token", "DeviceId", "PlaceId", "Module", "Trx", "Connection", "Dummy", "Pilot", "Hilo", "FruitSlots", "Double", "Balloon", "Frog", "Tower", "SplitPilot", "InstantFruitSlot", "Plinko", "Blackjack", "Football", "PlayersCount", "Auth", "Ping", "Otp", "Lobby", "Referrer", "TechnicalWorks" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PClientResponse), global::ZalmeNo.Internal.Proto.QuadaNia.PClientResponse.Parser, new[]{ "Token", "DeviceId", "PlaceId", "Module", "Trx", "Status", "StatusDescription", "Connection", "Dummy", "Pilot", "Hilo", "FruitSlots", "Double", "Balloon", "Frog", "Tower", "SplitPilot", "InstantFruitSlot", "Plinko", "Blackjack", "Football", "Balances", "Device", "Ping", "Lobby", "Event" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PConnection), global::ZalmeNo.Internal.Proto.QuadaNia.PConnection.Parser, new[]{ "Type", "Modules", "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PPing), global::ZalmeNo.Internal.Proto.QuadaNia.PPing.Parser, new[]{ "Time" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.QuadaNia.PLobby), global::ZalmeNo.Internal.Proto.QuadaNia.PLobby.Parser, new[]{ "Bets", "Version", "ValueFormat", "Message", "StateName", "Language", "Flags" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
