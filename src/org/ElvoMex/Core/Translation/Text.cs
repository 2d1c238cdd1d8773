using System;
using System.Collections.Generic;
using System.IO;
using SmartFormat;
using YamlDotNet.Serialization;

namespace org.ElvoMex.Core.Translation
{
    /// <summary>
    /// Localised texts from the translation table that ships beside the program
    /// (translation.yaml: language, then key, then text), in the language that the global model
    /// holds under "Language". A key missing from that language falls back to English, then to
    /// the key itself.
    /// </summary>
    public static class Text
    {
        private static readonly Lazy<Dictionary<string, Dictionary<string, string>>> Table =
            new Lazy<Dictionary<string, Dictionary<string, string>>>(Load);

        public static string Get(string key, params object[] args)
        {
            var language = Settings.GlobalModel.GetString("Language", "en");
            var text = Lookup(language, key) ?? Lookup("en", key) ?? key;
            return args == null || args.Length == 0 ? text : Smart.Format(text, args);
        }

        private static string Lookup(string language, string key) =>
            Table.Value.TryGetValue(language, out var texts) && texts.TryGetValue(key, out var text) ? text : null;

        private static Dictionary<string, Dictionary<string, string>> Load()
        {
            var path = System.IO.Path.Combine(AppContext.BaseDirectory, "translation.yaml");
            if (!File.Exists(path)) return new Dictionary<string, Dictionary<string, string>>();
            return new Deserializer().Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path));
        }
    }
}
