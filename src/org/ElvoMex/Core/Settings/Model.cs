/*
 * Two static facades that forward every call to a DynamicModel held in Current. Model's starts as
 * a SimpleModel and can be swapped through its internal setter, while GlobalModel's is made once
 * and never replaced. Each member reads Current when it is called, so after a swap later calls
 * reach the new model. A reference taken earlier from EventManager still points at the old model's
 * manager.
 */
using org.ElvoMex.Core.Model;

namespace org.ElvoMex.Core.Settings
{
    /// <summary>
    /// The scene's model, reached statically. SolreTec.Settings.Model is the same instance and
    /// can replace it.
    /// </summary>
    public static class Model
    {
        internal static DynamicModel Current { get; set; } = new SimpleModel();

        public static EventManager EventManager => Current.EventManager;
        public static T Get<T>(string key, T defaultValue = default) => Current.Get(key, defaultValue);
        public static bool GetBool(string key, bool defaultValue = false) => Current.GetBool(key, defaultValue);
        public static long GetLong(string key) => Current.GetLong(key);
        /// <summary>
        /// Takes no default: null is passed on, so a missing key yields whatever the model's
        /// GetString gives for a null default.
        /// </summary>
        public static string GetString(string key) => Current.GetString(key, null);
        public static bool ContainsKey(string key) => Current.ContainsKey(key);
        public static void Set(string key, object value) => Current.Set(key, value);
    }

    /// <summary>
    /// The model that lives for the whole process, across scene loads.
    /// </summary>
    public static class GlobalModel
    {
        internal static DynamicModel Current { get; } = new SimpleModel();

        public static EventManager EventManager => Current.EventManager;
        public static T Get<T>(string key, T defaultValue) => Current.Get(key, defaultValue);
        public static bool GetBool(string key) => Current.GetBool(key);
        public static int GetInt(string key, int defaultValue) => Current.GetInt(key, defaultValue);
        public static string GetString(string key, string defaultValue) => Current.GetString(key, defaultValue);
        public static void Set(string key, object value) => Current.Set(key, value);
        public static void SilentSet(string key, object value) => Current.SilentSet(key, value);
        public static void Refresh(string key) => Current.Refresh(key);
    }
}
