/*
 * Holds static helpers shared by the UI. They copy the client token, QR text, device key and
 * display name into both the Model and the GlobalModel. They also store a language change and flag
 * it. FormatValue turns integer amounts in hundredths into display strings, and other helpers add
 * monospace tags and wrap numbers cyclically.
 */
using SmartFormat;
using UnityEngine;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using SolreTec.Common.Internal.Client;

namespace SolreTec
{
    public static class GameUtils
    {
        public static void UpdateDeviceInfo(string stateName)
        {
            Settings.Model.Set("Token", GameClient.Instance.TokenHex);
            Settings.GlobalModel.Set("Token", GameClient.Instance.TokenHex);
            
            Settings.Model.Set("QR", $"uuid: {GameClient.Instance.TokenHex}");
            Settings.GlobalModel.Set("QR", $"uuid: {GameClient.Instance.TokenHex}");

            
            SetTokenDeviceKey();

            // A null or empty name leaves the stored Name unchanged.
            if (!string.IsNullOrEmpty(stateName))
            {
                Settings.Model.Set("Name", FirstCharToUpper(stateName));
                Settings.GlobalModel.Set("Name", FirstCharToUpper(stateName));
            }
        }

        public static void UpdateLang(string lang)
        {
            if (string.IsNullOrEmpty(lang))
            {
                Log.Warn("Get Empty Lang in Device Info");
                return;
            }

            // The value is lowercased before comparing, so "EN" and "en" count as the same
            // language.
            lang = lang.ToLower();

            // Only an actual change sets NeedLangUpdate and writes Language to the GlobalModel and
            // to PlayerPrefs; an unset Language counts as "en".
            if (Settings.GlobalModel.GetString("Language", "en") != lang)
            { 
                Settings.Model.Set("NeedLangUpdate", true);
                Settings.GlobalModel.Set("Language", lang);
                PlayerPrefs.SetString("Lang", lang);
                PlayerPrefs.Save();
            }
        }

        public static string FirstCharToUpper(string input)
        {
            // Input of length 0 or 1 is returned as is. For example, "lobby" becomes "Lobby".
            if (input.Length > 1)
            {
                return $"{input[0].ToString().ToUpper()}{input.Substring(1)}";
            }

            return input;
        }


        public static string GetFormattedValueString(long value, string currency = "")
        {
            return value.FormatValue();
        }
        
        public static string FormatValue(this long value)
        {
            string format = Settings.Model.GetString("ValueFormat", null);
            
            // With no ValueFormat set, the value is treated as hundredths: 12345 gives "123.45" in
            // the current culture.
            if (string.IsNullOrEmpty(format))
            {
                return $"{value / 100d:F2}";
            }

            // With a ValueFormat set, SmartFormat fills Value with the raw amount and Custom with
            // P1Currency, or with "" when P1Currency is unset.
            string pCurrency = Settings.Model.GetString("P1Currency", null);

            return Smart.Format(format, string.IsNullOrEmpty(pCurrency) ? 
                new
                {
                    Value = value,
                    Custom = ""
                } : new
            {
                Value = value,
                Custom = pCurrency
            });
        }

        public static string FormatValue(this ulong value)
        {
            return ((long)value).FormatValue();
        }
        
        public static string FormatValue(this int value)
        {
            return ((long)value).FormatValue();
        }
        
        public static string FormatValue(this uint value)
        {
            return ((long)value).FormatValue();
        }

        public static string FormatMonospace(string text, int mspace)
        {
            // Splits on "," if the text contains one, otherwise on ".". The separator itself stays
            // outside the mspace tags.
            string sep = text.Contains(",") ? "," : ".";
            
            // For example, "123.45" with 20 gives
            // "<mspace=20>123</mspace>.<mspace=20>45</mspace>".
            string backMsc = text.Replace(sep, $"</mspace>{sep}<mspace={mspace}>");
            return $"<mspace={mspace}>{backMsc}</mspace>";
        }
        
        public static void SetTokenDeviceKey()
        {
            string value = GameClient.Instance.TokenHex.ToUpper();

            Settings.Model.Set("TokenDeviceKey", value);
            Settings.GlobalModel.Set("TokenDeviceKey", value);
        }

        public static float CycleClamp01(float v) => CycleClamp(v, 1);

        /// <summary>
        /// Wraps v into the range from 0 to max. For example, 1.5 with max 1 gives 0.5, and -0.25
        /// gives 0.75.
        /// </summary>
        public static float CycleClamp(float v, float max) => ( v < 0 ? (v % max) + max : v % max);
    }
}
