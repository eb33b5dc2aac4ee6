// Stand-in for Xamarin.Essentials' Preferences, SecureStorage and VersionTracking (the served package throws on
// this platform): values persist as JSON files in the data folder (GARTEBEX_DATA); SecureStorage is not encrypted.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Stubs.Packages;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private const string FileName = "preferences.json";
        private static readonly object gate = new object();

        public static string Get(string key, string defaultValue) => Read(key, defaultValue);

        public static int Get(string key, int defaultValue) => Read(key, defaultValue);

        public static long Get(string key, long defaultValue) => Read(key, defaultValue);

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        public static void Set(string key, string value) => Write(key, value == null ? null : new JValue(value));

        public static void Set(string key, int value) => Write(key, new JValue(value));

        public static void Set(string key, long value) => Write(key, new JValue(value));

        private static T Read<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                var values = DataFolder.Load<Dictionary<string, JToken>>(FileName);
                return values.TryGetValue(key, out var value) ? value.ToObject<T>() : defaultValue;
            }
        }

        private static void Write(string key, JToken value)
        {
            lock (gate)
            {
                var values = DataFolder.Load<Dictionary<string, JToken>>(FileName);
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                DataFolder.Save(FileName, values);
            }
        }
    }

    public static class SecureStorage
    {
        private const string FileName = "securestorage.json";
        private static readonly object gate = new object();

        /// <summary>
        /// Null when nothing is stored under the key.
        /// </summary>
        public static Task<string> GetAsync(string key)
        {
            lock (gate)
            {
                var values = DataFolder.Load<Dictionary<string, string>>(FileName);
                return Task.FromResult(values.TryGetValue(key, out var value) ? value : null);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            lock (gate)
            {
                var values = DataFolder.Load<Dictionary<string, string>>(FileName);
                // A null value is stored as null here, where Xamarin.Essentials throws
                // ArgumentNullException for a null value or a blank key.
                values[key] = value;
                DataFolder.Save(FileName, values);
            }
            return Task.CompletedTask;
        }
    }

    public static class VersionTracking
    {
        private const string VersionsKey = "VersionTracking.Versions";
        private const string BuildsKey = "VersionTracking.Builds";

        /// <summary>
        /// Adds the running version and build to the histories kept in Preferences.
        /// </summary>
        public static void Track()
        {
            AddToHistory(VersionsKey, AppInfo.VersionString);
            AddToHistory(BuildsKey, AppInfo.BuildString);
        }

        private static void AddToHistory(string key, string value)
        {
            var history = Preferences.Get(key, string.Empty).Split('|').Where(entry => entry.Length > 0).ToList();
            if (!history.Contains(value))
                Preferences.Set(key, string.Join("|", history.Append(value)));
        }
    }
}
