// Stand-in for Firebase Remote Config: there is no config server here, so a fetch brings nothing and the values are the defaults.
using System;
using System.Collections.Generic;
using Android.Gms.Tasks;

namespace Firebase.RemoteConfig
{
    public partial class FirebaseRemoteConfig : Java.Lang.Object
    {
        private readonly Dictionary<string, Java.Lang.Object> defaults = new Dictionary<string, Java.Lang.Object>();

        public static FirebaseRemoteConfig Instance { get; } = new FirebaseRemoteConfig();

        public FirebaseRemoteConfigSettings Settings { get; private set; }

        public System.Threading.Tasks.Task SetConfigSettingsAsync(FirebaseRemoteConfigSettings settings)
        {
            Settings = settings;
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public System.Threading.Tasks.Task SetDefaultsAsync(IDictionary<string, Java.Lang.Object> defaults)
        {
            lock (this.defaults)
            {
                foreach (var pair in defaults)
                    this.defaults[pair.Key] = pair.Value;
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public System.Threading.Tasks.Task FetchAsync(long minimumFetchIntervalInSeconds)
        {
            Console.Out.WriteLine("[firebase] remote config fetched: no server here, the defaults stand");
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public Task Activate() => new Task(false);

        /// <summary>
        /// Only text that bool.TryParse accepts ("true" in any case) reads as true here, while
        /// Firebase also reads values such as 1, yes or on as true, so a default of 1 gives false
        /// here.
        /// </summary>
        public bool GetBoolean(string key) => bool.TryParse(Get(key), out var value) && value;

        public long GetLong(string key) => long.TryParse(Get(key), out var value) ? value : 0;

        public string GetString(string key) => Get(key) ?? string.Empty;

        private string Get(string key)
        {
            lock (defaults) return defaults.TryGetValue(key, out var value) ? value?.ToString() : null;
        }
    }

    public partial class FirebaseRemoteConfigSettings : Java.Lang.Object
    {
        private FirebaseRemoteConfigSettings(long minimumFetchIntervalInSeconds)
        {
            MinimumFetchIntervalInSeconds = minimumFetchIntervalInSeconds;
        }

        public long MinimumFetchIntervalInSeconds { get; }

        public class Builder : Java.Lang.Object
        {
            private long minimumFetchInterval = 43200;

            public Builder SetMinimumFetchIntervalInSeconds(long seconds)
            {
                minimumFetchInterval = seconds;
                return this;
            }

            public FirebaseRemoteConfigSettings Build() => new FirebaseRemoteConfigSettings(minimumFetchInterval);
        }
    }
}
