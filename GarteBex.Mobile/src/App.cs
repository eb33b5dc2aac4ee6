/*
 * Boots shared services in a fixed order and holds the active configuration. Initialize starts the
 * SQLite cache, registers a logger and a lazily built storage manager with Splat's locator, sets
 * Config, starts Sentry with Config's environment, then starts localization and version tracking.
 * Activated reinitializes global data on each call. DebugLogger sends every Write overload to its
 * two-argument form.
 */
using System;
using System.Collections.Generic;
using Akavache;
using Akavache.Sqlite3;
using Sentry;
using Splat;
using Xamarin.Essentials;
using static GarteBex.Mobile.OnboardingViewModel;
using static GarteBex.Mobile.AppResources;

namespace GarteBex.Mobile
{
    public static class App
    {
        /// <summary>
        /// Private setter, so only App assigns it, and it stays null until Initialize runs.
        /// </summary>
        public static IAppConfig Config { get; private set; }

        /// <summary>
        /// Values are boxed, so each key holds its own type, three booleans and one string, and a
        /// reader must cast to that type.
        /// </summary>
        public static readonly Dictionary<RemoteConfigKey, Object> RemoteConfigDefaults = new Dictionary<RemoteConfigKey, Object>()
        {
            [RemoteConfigKey.Client_Blocking_Enabled] = true,
            [RemoteConfigKey.Substitution_Flow_Enabled] = true,
            [RemoteConfigKey.Client_Reporting_Enabled] = true,
            [RemoteConfigKey.AB_Substitution_Term_Variant] = "A",
        };

        public static void Initialize()
        {
            //start db handler Singleton
            Registrations.Start("GarteBex", SQLitePCL.Batteries_V2.Init);

            //App - Locator Initialization
            Locator.CurrentMutable.RegisterConstant(new DebugLogger(), typeof(ILogger));
            Locator.CurrentMutable.RegisterLazySingleton<IStorageManager>(() => new StorageManager());

            // Must come before the Sentry setup, whose options read Config.Environment; if the two
            // were swapped, that read would hit null.
            Config = new ProdConfig();

            SentryXamarin.Init(options =>
            {
                options.Dsn = "https://YOUR_SENTRY_KEY@sentry.io/YOUR_SENTRY_PROJECT_ID";
                options.AttachStacktrace = true;
                options.Environment = Config.Environment;
                options.TracesSampleRate = 0.01;
                // Sentry keeps about one error event in four and one trace in a hundred.
                options.SampleRate = 0.25f;
            });

            LocalizationManager.Instance.Init();
            VersionTracking.Track();
        }

        public static void Activated()
        {
            GlobalDataManager.Instance.Init();
        }

        public static void Deactivated()
        {
            
        }
    }

    public class DebugLogger : ILogger
    {
        public LogLevel Level { get; set; }

        public void Write(string message, LogLevel logLevel)
        {
        }

        public void Write(Exception exception, string message, LogLevel logLevel)
        {
            Write(message, logLevel);
        }

        public void Write(string message, Type type, LogLevel logLevel)
        {
            Write(message, logLevel);
        }

        public void Write(Exception exception, string message, Type type, LogLevel logLevel)
        {
            Write(message, logLevel);
        }
    }
}
