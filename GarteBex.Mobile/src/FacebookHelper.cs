/*
 * Sends app events to an IFacebookService resolved once from the Splat locator, with optional
 * once-only delivery. The static constructor watches the current contractor. Each change rewrites
 * both cache-key properties, so the list of logged event names and the verified flag are kept per
 * contractor in the Akavache UserAccount cache. A once-only event reads that list, appends its
 * name, writes the list back and only then calls the service. The verified event fires the first
 * time a contractor is seen as verified.
 */
using Akavache;
using Splat;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ReactiveUI;

namespace GarteBex.Mobile
{
    public static class FacebookHelper
    {
        private static readonly IFacebookService facebookService;
        private const string EventsCacheKeyPrefix = "facebook_logged_events_";
        /// <summary>
        /// Holds only the prefix until a non-null contractor arrives, so once-only events logged
        /// before that share one key that belongs to no contractor.
        /// </summary>
        private static string LoggedEventsCacheKey {get; set; } = EventsCacheKeyPrefix;
        private const string VerifiedCacheKeyPrefix = "verified_";
        private static string ContractorVerifiedCacheKey { get; set; } = VerifiedCacheKeyPrefix;

        static FacebookHelper()
        {
            facebookService = Locator.Current.GetService<IFacebookService>();

            // With skipInitial false, the contractor already set at first use is handled at once;
            // null values are dropped, so a null contractor keeps the previous keys.
            ContractorManager.Instance.ObservableForProperty(mm => mm.CurrentContractor, skipInitial: false)
                .Where(change => change.Value != null)
                .Select(change => change.Value)
                .Subscribe(HandleCurrentContractorUpdated);
        }

        private static void HandleCurrentContractorUpdated(Contractor contractor)
        {
            LoggedEventsCacheKey = EventsCacheKeyPrefix + contractor.Id;
            ContractorVerifiedCacheKey = VerifiedCacheKeyPrefix + contractor.Id;

            // The stored flag defaults to false. The chain continues only when the flag is false
            // and the contractor is now verified, then stores true and logs Verified after the
            // write emits. Later updates read true and log nothing, so the event fires once per
            // contractor id.
            BlobCache.UserAccount.GetOrCreateObject(ContractorVerifiedCacheKey, () => false)
                .Where(verified => !verified && contractor.Verified) // Contractor verified changed
                .Select(_ => BlobCache.UserAccount.InsertObject(ContractorVerifiedCacheKey, true))  // Insert true
                .Switch()
                .Subscribe(_ => LogEvent(Events.Verified, allowDuplicates: true)); // Log
        }

        public static void LogEvent(string eventName, bool allowDuplicates = true)
        {
            // Allow event to be logged max 1x
            if (!allowDuplicates)
            {
                // Example: with [login] cached, LogEvent(login, false) sends nothing, while
                // LogEvent(verified, false) stores [login, verified] and then sends.
                BlobCache.UserAccount.GetOrCreateObject(LoggedEventsCacheKey, () => new string[] { })
                    .Where(events => !events.Contains(eventName)) // Filter if not already logged
                    .Select(events => events.Concat(new string[] { eventName })) // Add event name
                    .Select(events => BlobCache.UserAccount.InsertObject(LoggedEventsCacheKey, events)) // Add event to cache
                    .Switch()
                    .Subscribe(_ => facebookService.LogEvent(eventName));
            }
            // Always log event
            else
                facebookService.LogEvent(eventName);
        }

        public static void LogEvent(string eventName, int value, bool allowDuplicates = true)
        {
            // Allow event to be logged max 1x
            if (!allowDuplicates)
            {
                BlobCache.UserAccount.GetOrCreateObject(LoggedEventsCacheKey, () => new string[] { })
                    .Where(events => !events.Contains(eventName)) // Filter if not already logged
                    .Select(events => events.Concat(new string[] { eventName })) // Add event name
                    .Select(events => BlobCache.UserAccount.InsertObject(LoggedEventsCacheKey, events)) // Add event to cache
                    .Switch()
                    .Subscribe(_ => facebookService.LogEvent(eventName));
            }
            // Always log event
            else
                facebookService.LogEvent(eventName, "", "", "", value, "euro");
        }

        public static void LogJobEvent(string eventName, Job job, bool allowDuplicates = true, Shift shift = null)
        {
            // A shift's times replace the job's times when a shift is given, so the value covers
            // only that shift.
            DateTimeOffset startsAt = shift?.StartsAt ?? job.StartsAt;
            DateTimeOffset endsAt = shift?.EndsAt ?? job.EndsAt;
            // One hundredth of the hourly rate times the worked hours minus the break, truncated
            // to int. Example: rate 2000, 09:00 to 17:00 with a half-hour break gives 0.01 × 2000
            // × 7.5 = 150.
            int estimatedValue = (int) (0.01 * job.HourlyRateCalculated.Value * ((endsAt - startsAt).TotalHours - job.BreakDuration.ToBreakTimeInHours()));

            // Falls back to an empty string when global data, its branches, or a branch matching
            // the job title's branch id is missing.
            var branch = GlobalDataManager.Instance.GlobalData?.Branches?.FirstOrDefault(b => b.Id == job.JobTitle.BranchId)?.Title ?? "";

            if (!allowDuplicates)
            {
                BlobCache.UserAccount.GetOrCreateObject(LoggedEventsCacheKey, () => new string[] { })
                    .Where(events => !events.Contains(eventName)) // Filter if not already logged
                    .Select(events => events.Concat(new string[] { eventName })) // Add event name
                    .Select(events => BlobCache.UserAccount.InsertObject(LoggedEventsCacheKey, events)) // Add event to cache
                    .Switch()
                    .Subscribe(_ => facebookService.LogEvent(eventName, branch, job.JobTitle.Title, (shift?.Id ?? job.Id).ToString(), estimatedValue, "EUR"));
            }
            // Always log event
            else
                facebookService.LogEvent(eventName, branch, job.JobTitle.Title, (shift?.Id ?? job.Id).ToString(), estimatedValue, "EUR");
        }

        public static void LogLevelEvent(string eventName, int level)
        {
            // There is no once-only option here; every call is forwarded with its level.
            facebookService.LogEvent(eventName, level);
        }

        /// <summary>
        /// The service receives the string values, not the constant names; for example, ApplyForJob
        /// sends fb_mobile_add_to_wishlist.
        /// </summary>
        public static class Events
        {
            // General events
            public const string AppOpenRegister = "app_open_register";
            public const string AppOpenLogIn = "app_open_log_in";
            public const string ProfileCompleted = "profile_completed";
            public const string Login = "login";
            public const string Register = "fb_mobile_complete_registration"; // Special event
            public const string StartOnboarding = "StartTrial";
            public const string PlanWelcomeCall = "welcome_call";
            public const string OnboardingCompleted = "fb_mobile_tutorial_completion"; // Special event
            public const string ApplyForJob = "fb_mobile_add_to_wishlist"; // Special event
            public const string FirstApplyForJob = "fb_mobile_first_add_to_wishlist"; // Special event
            public const string CompletedJob = "fb_mobile_add_to_cart"; // Special event
            public const string FirstCompletedJob = "fb_mobile_first_add_to_cart"; // Special event
            public const string AmountOfApprovedJobsChanged = "fb_mobile_level_achieved"; // Special event
            public const string EnteredVatNumber = "entered_vat_number";
            public const string Verified = "verified";
            public const string ApplyForMultipleShifts = "apply_multiple_shifts";
        }
    }
}
