/*
 * Gives protobuf messages a string form that tolerates null, returning "" for a null message.
 */
using Google.Protobuf;

namespace ElvoMex.Tools.Utils {
    public static class ProtoUtils
    {
        public static string ToStringAsFormattedJson(this IMessage message)
            => message?.ToString() ?? "";
    }
}
