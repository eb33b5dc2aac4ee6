/*
 * Backs the shared mobile code's remote config interface. The constructor starts an asynchronous
 * setup that applies a five-minute minimum fetch interval, registers typed defaults, then fetches
 * and activates remote values. IsFetching starts true and turns false once that fetch succeeds or
 * fails, so callers can wait on it before reading settings. Getters look values up by the key's
 * enum name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Firebase.RemoteConfig;
using Splat;
using GarteBex.Mobile;
using IRemoteConfigService = GarteBex.Mobile.IRemoteConfigService;

namespace GarteBex.Droid
{
    public class RemoteConfigService : IRemoteConfigService, IEnableLogger
    {
        /// <summary>
        /// In seconds; used both as the minimum fetch interval and as the cache expiration passed
        /// to the fetch.
        /// </summary>
        private const int expirationDurationSeconds = 300;

        public IObservable<bool> IsFetching => isFetchingSubject;
        
        /// <summary>
        /// A BehaviorSubject replays its latest value, so late subscribers still learn whether the
        /// first fetch has finished.
        /// </summary>
        readonly BehaviorSubject<bool> isFetchingSubject = new(true);

        public RemoteConfigService(Dictionary<RemoteConfigKey, Object> defaults)
        {
            Initialize(defaults);
        }

        async Task Initialize(Dictionary<RemoteConfigKey, object> defaults)
        {
            var remoteConfigSettings = new FirebaseRemoteConfigSettings.Builder()
                .SetMinimumFetchIntervalInSeconds(expirationDurationSeconds)
                .Build();

            await FirebaseRemoteConfig.Instance.SetConfigSettingsAsync(remoteConfigSettings);

            var dictionary = new Dictionary<string, Java.Lang.Object>(defaults.Count());

            foreach (var kvp in defaults)
            {
                // Only int, string and bool defaults are copied; values of any other type are
                // skipped silently. Keys use the enum member name, matching the getters.
                if (kvp.Value is int intValue)
                {
                    dictionary.Add(kvp.Key.ToString(), intValue);
                }
                else if (kvp.Value is string stringValue)
                {
                    dictionary.Add(kvp.Key.ToString(), stringValue);
                }
                else if (kvp.Value is bool boolValue)
                {
                    dictionary.Add(kvp.Key.ToString(), boolValue);
                }
            }
            
            await FirebaseRemoteConfig.Instance.SetDefaultsAsync(dictionary);
            
            FirebaseRemoteConfig.Instance.FetchAsync(expirationDurationSeconds)
                .ToObservable()
                .Do(_ => FirebaseRemoteConfig.Instance.Activate())
                .Subscribe(_ => isFetchingSubject.OnNext(false), OnError);
        }
        
        public bool GetBoolSetting(RemoteConfigKey key)
        {
            return FirebaseRemoteConfig.Instance.GetBoolean(key.ToString());
        }

        public int GetIntSetting(RemoteConfigKey key)
        {
            // Remote numbers are read as long, and Convert.ToInt32 throws OverflowException when
            // the value falls outside int range.
            return Convert.ToInt32(FirebaseRemoteConfig.Instance.GetLong(key.ToString()));
        }

        public string GetStringSetting(RemoteConfigKey key)
        {
            return FirebaseRemoteConfig.Instance.GetString(key.ToString());
        }
        
        void OnError(Exception exception)
        {
            this.Log().Debug(exception, nameof(RemoteConfigService));
            CrashesHelper.TrackError(exception);
            // Clears the flag on failure too, so anything waiting on IsFetching does not wait
            // forever.
            isFetchingSubject.OnNext(false);
        }
    }
}
