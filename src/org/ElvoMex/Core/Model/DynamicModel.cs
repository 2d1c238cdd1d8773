using System;
using System.Collections.Generic;

namespace org.ElvoMex.Core.Model
{
    /// <summary>
    /// A key-value store whose writes raise "On{key}Changed" with the new value on its
    /// EventManager. Every Set raises the event, even when the value stored is unchanged.
    /// </summary>
    public class DynamicModel
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public EventManager EventManager { get; } = new EventManager();

        public void Set(string key, object value)
        {
            _values[key] = value;
            Refresh(key);
        }

        /// <summary>
        /// Stores the value without raising its change event.
        /// </summary>
        public void SilentSet(string key, object value) => _values[key] = value;

        /// <summary>
        /// Raises the change event again with the stored value; a missing key raises nothing.
        /// </summary>
        public void Refresh(string key)
        {
            if (_values.TryGetValue(key, out var value)) EventManager.Invoke($"On{key}Changed", value);
        }

        public object Get(string key) => _values.TryGetValue(key, out var value) ? value : null;

        /// <summary>
        /// A missing key gives the default, which is not stored. A number stored with another
        /// width is converted.
        /// </summary>
        public T Get<T>(string key, T defaultValue = default)
        {
            if (!_values.TryGetValue(key, out var value)) return defaultValue;
            if (value is T typed) return typed;
            if (value == null) return default;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum) return (T)Enum.ToObject(type, value);
            return (T)Convert.ChangeType(value, type);
        }

        public bool GetBool(string key, bool defaultValue = false) => Get(key, defaultValue);
        public int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public long GetLong(string key, long defaultValue = 0) => Get(key, defaultValue);
        public float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public List<T> GetList<T>(string key, List<T> defaultValue) => Get(key, defaultValue);

        public bool TryGetValue(string key, out object value) => _values.TryGetValue(key, out value);
        public bool ContainsKey(string key) => _values.ContainsKey(key);

        /// <summary>
        /// Adds to an int, a missing key counting as 0, and raises the change event.
        /// </summary>
        public void Inc(string key, int step = 1) => Set(key, GetInt(key) + step);
        public void Dec(string key, int step = 1) => Set(key, GetInt(key) - step);

        public void Remove(string key) => _values.Remove(key);
    }

    public class SimpleModel : DynamicModel
    {
    }
}
