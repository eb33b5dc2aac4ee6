// Stand-in for the Android platform: Android.OS.Bundle, a map of keys to values that keeps each value with its type.
using System;
using System.Collections.Generic;

namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> map;

        public Bundle()
        {
            map = new Dictionary<string, object>();
        }

        public Bundle(Bundle bundle)
        {
            map = new Dictionary<string, object>(bundle.map);
        }

        public bool IsEmpty => map.Count == 0;

        public int Size() => map.Count;

        public bool ContainsKey(string key) => map.ContainsKey(key);

        public ICollection<string> KeySet() => new List<string>(map.Keys);

        /// <summary>The value under the key as a Java object (a string, number or boolean), or null.</summary>
        public Java.Lang.Object Get(string key)
        {
            switch (map.TryGetValue(key, out var value) ? value : null)
            {
                case string s: return s;
                case int i: return i;
                case long l: return l;
                case bool b: return b;
                case double d: return d;
                default: return null;
            }
        }

        public void PutAll(Bundle bundle)
        {
            foreach (var pair in bundle.map)
                map[pair.Key] = pair.Value;
        }

        public void Remove(string key) => map.Remove(key);

        /// <summary>
        /// Only these five value types can be put here, while Android's Bundle also takes floats,
        /// arrays, lists, parcelables and more.
        /// </summary>
        public void PutString(string key, string value) => map[key] = value;
        public void PutInt(string key, int value) => map[key] = value;
        public void PutLong(string key, long value) => map[key] = value;
        public void PutBoolean(string key, bool value) => map[key] = value;
        public void PutDouble(string key, double value) => map[key] = value;

        public string GetString(string key) => map.TryGetValue(key, out var value) ? value as string : null;
        public int GetInt(string key, int defaultValue = 0) => map.TryGetValue(key, out var value) && value is int v ? v : defaultValue;
        public long GetLong(string key, long defaultValue = 0) => map.TryGetValue(key, out var value) && value is long v ? v : defaultValue;
        public bool GetBoolean(string key, bool defaultValue = false) => map.TryGetValue(key, out var value) && value is bool v ? v : defaultValue;
        public double GetDouble(string key, double defaultValue = 0) => map.TryGetValue(key, out var value) && value is double v ? v : defaultValue;

        public override string ToString() => "Bundle[{" + string.Join(", ", System.Linq.Enumerable.Select(map, p => p.Key + "=" + p.Value)) + "}]";
    }

    /// <summary>A window's token; here only something to compare.</summary>
    public interface IBinder : Runtime.IJavaObject
    {
    }
}
