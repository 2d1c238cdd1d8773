using System.Collections.Generic;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace SolreTec.Common.SystemSrc
{
    /// <summary>
    /// The client settings that the server sends as flags. Each flag is kept, and written to the
    /// settings model under its key, as a bool when its value reads as one, so a game's off-flag
    /// lands where the game reads it.
    /// </summary>
    public class StellarConfig
    {
        public static StellarConfig Instance { get; } = new StellarConfig();

        public StellarConfigData StellarConfigData { get; private set; }

        public void CreateData(StellarConfigData data) => StellarConfigData = data;

        public void UpdateFlags(List<PClientFlag> flags)
        {
            foreach (var flag in flags)
            {
                StellarConfigData.Flags[flag.Key] = flag.Value;
                Settings.Model.Set(flag.Key, bool.TryParse(flag.Value, out var on) ? on : flag.Value);
            }
        }
    }

    public class StellarConfigData
    {
        public Dictionary<string, string> Flags { get; } = new Dictionary<string, string>();
    }
}
