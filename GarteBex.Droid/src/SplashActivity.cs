/*
 * Serves as the launcher and deep-link entry screen, choosing the next screen from the launching
 * intent and from the application's init signal. Each time it is activated, it first reads
 * push-notification data from the intent's extras, then listens to the application's InitCompleted
 * stream until it is deactivated. Notification data can open an external URL or a job screen.
 * Anything else goes to HandleInitCompleted with no intent, which opens the jobs screen when a
 * stored login loads and the start screen when loading fails, while an intent delivered through
 * InitCompleted is started as given.
 */
using Akavache;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using GarteBex.Mobile;
using Splat;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using BranchXamarinSDK;
using System.Linq;
using Activity = Android.App.Activity;
using Bundle = Android.OS.Bundle;
using Intent = Android.Content.Intent;
using Xamarin.Essentials;
using Plugin.CurrentActivity;
using Android.Content.PM;
using Color = Android.Graphics.Color;

namespace GarteBex.Droid
{
    /// <summary>
    /// NoHistory keeps the splash off the back stack once it starts another activity; the filters
    /// route the custom scheme link, the two https hosts and the custom message action to this
    /// activity.
    /// </summary>
    [Activity(LaunchMode = LaunchMode.SingleTask,
              Theme = "@style/Theme.GarteBex.Splash",
              MainLauncher = true,
              NoHistory = true,
              Label = "GarteBex")]
    [IntentFilter(new[] { Intent.ActionView },
                  Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
                  DataScheme = "gartebex", DataHost = "open")]
    [IntentFilter(new[] { Intent.ActionView },
                  Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
                  DataScheme = "https", DataHost = "gartebex.app.link")]
    [IntentFilter(new[] { Intent.ActionView },
                  Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
                  DataScheme = "https", DataHost = "app.gartebex.works")]
    [IntentFilter(new[] { "com.gartebex.app.MESSAGE" },
                  Categories = new[] { Intent.CategoryDefault })]
    public class SplashActivity : BaseActivity, IEnableLogger
    {
        // The compound OR can only switch vector-resource support on, from API 21 up, and never
        // clears a value already set.
        public SplashActivity() : base() =>
            AppCompatDelegate.CompatVectorFromResourcesEnabled |= (int)Build.VERSION.SdkInt >= 21;
        
        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Essentials must be initialised before CheckIntent uses Launcher.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            // The block reruns on every activation, and d disposes the InitCompleted subscription
            // on deactivation so it does not outlive the screen.
            this.WhenActivated(d =>
            {
                // CheckIntent can return at its first await, so the subscription below may be made
                // before a URL is opened.
                CheckIntent(Intent);
                (Application as GarteBexApplication).InitCompleted
                                                     .Subscribe(HandleInitCompleted)
                                                     .DisposeWith(d);
            });
        }

        // Shared by both callers of HandleInitCompleted, but set only on the no-intent path.
        bool initCompletedHandled;

        void HandleInitCompleted(Intent? intent)
        {
            if (intent == null)
            {
                // CheckIntent and the Branch session both report a launch without a link; the
                // next screen is started once.
                if (initCompletedHandled)
                {
                    return;
                }
                initCompletedHandled = true;
                // A value from the secure login cache leads to the jobs screen and an error leads
                // to the start screen; both run on the main thread because they start activities.
                BlobCache.Secure.GetLoginAsync()
                                .ObserveOn(RxApp.MainThreadScheduler)
                                .Subscribe(_ => TryShowJobs(), _ => ShowStart());
            }
            else
            {
                // Intents supplied by init skip the flag check, so each one is started.
                StartActivity(intent);
            }
        }

        void ShowStart()
        {
            StartActivity(new Intent(this, typeof(StartActivity)).AddFlags(ActivityFlags.NoAnimation));
        }

        void TryShowJobs()
        {
            // Netherlands is applied only when no country is active, so an existing choice is
            // kept.
            if (LocalizationManager.Instance.ActiveCountry == null)
            {
                LocalizationManager.Instance.SetCountry(CountryIdentifier.Netherlands);
            }

            StartActivity(typeof(JobsActivity));
        }

        public async void CheckIntent(Intent? intent)
        {
            if (intent?.Extras != null)
            {
                var data = intent?.Extras?.ToDictionary();

                if (data.ContainsKey("identifier"))
                {
                    // Round-tripping the extras through JSON maps their keys onto
                    // PushNotificationData properties; a JsonSerializationException from the
                    // conversion is caught below.
                    var items = JsonConvert.SerializeObject(data);

                    try
                    {
                        var notificationData = JsonConvert.DeserializeObject<PushNotificationData>(items);

                        if (notificationData.Identifier != null)
                        {
                            // An OpenUrl notification hands the URL to the system when something
                            // can open it; with no URL or no handler, the plain launch flow runs
                            // instead.
                            if (notificationData.Identifier == PushNotificationIdentifier.OpenUrl)
                            {
                                if (!string.IsNullOrEmpty(notificationData.Url))
                                {
                                    if (await Launcher.CanOpenAsync(notificationData.Url))
                                    {
                                        await Launcher.OpenAsync(notificationData.Url);
                                    }
                                    else
                                    {
                                        HandleInitCompleted(null);
                                    }
                                }
                                else
                                {
                                    HandleInitCompleted(null);
                                }
                            }
                            else if (notificationData.JobId != null)
                            {
                                // The job id is recorded even when no contractor is signed in; in
                                // that case the plain launch flow runs instead of the job screen.
                                JobsManager.Instance.BranchJobId = notificationData.JobId.Value;

                                if (ContractorManager.Instance.CurrentContractor != null)
                                {
                                    StartActivity(JobsActivity.CreateIntent(ApplicationContext, notificationData).AddFlags(ActivityFlags.NoAnimation));
                                }
                                else
                                {
                                    HandleInitCompleted(null);
                                }
                            }
                            else
                            {
                                HandleInitCompleted(null);
                            }
                        }
                        else
                        {
                            HandleInitCompleted(null);
                        }
                    }
                    catch (JsonSerializationException exception)
                    {
                        // A payload that cannot be read is logged at debug level and treated as a
                        // plain launch.
                        this.Log().Debug(exception, "Error while deserializing notification object");
                        HandleInitCompleted(null);
                    }
                }
                else
                {
                    HandleInitCompleted(null);
                }
            }
            else
            {
                // An intent without extras is a plain launch.
                HandleInitCompleted(null);
            }
        }
    }
}
