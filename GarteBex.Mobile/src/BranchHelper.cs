/*
 * Sends events to the Branch SDK as BranchEvent objects priced in EUR; errors from sending are
 * logged and reported rather than thrown. Like AnalyticsHelper, it watches ContractorManager's
 * CurrentContractor to build per-contractor cache keys. It keeps its own list of sent names under
 * a separate prefix in Akavache's UserAccount cache so some events go out only once. Public
 * methods compute values or apply the dedupe check, then hand off to private overloads that build
 * and send the event.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Akavache;
using ReactiveUI;
using Splat;

namespace GarteBex.Mobile
{
    public static class BranchHelper
    {
        /// <summary>
        /// Prefix of the per-contractor key holding names sent with allowDuplicates false. It
        /// differs from AnalyticsHelper's prefix, so the two lists are separate.
        /// </summary>
        private const string eventsCacheKeyPrefix = "branch_logged_events_";
        /// <summary>
        /// Same text as AnalyticsHelper's verified prefix, so for one contractor both helpers read
        /// and write the same cache entry.
        /// </summary>
        private const string verifiedCacheKeyPrefix = "verified_";

        private static string LoggedEventsCacheKey { get; set; } = eventsCacheKeyPrefix;
        private static string ContractorVerifiedCacheKey { get; set; } = verifiedCacheKeyPrefix;

        /// <summary>
        /// ToString of a member yields its name as written, e.g. "job_preferences".
        /// </summary>
        public enum Action
        {
            job_preferences,
            profile,
        }

        /// <summary>
        /// Event names sent to Branch; some values, such as "ADD_TO_CART", differ from the matching
        /// AnalyticsHelper values.
        /// </summary>
        public static class Events
        {
            public const string AppOpenRegister = "app_open_register";
            public const string AppOpenLogIn = "app_open_log_in";
            public const string Login = "login";
            public const string Register = "COMPLETE_REGISTRATION";
            public const string StartOnboarding = "onboarding_begin";
            public const string PlanWelcomeCall = "welcome_call";
            public const string OnboardingCompleted = "COMPLETE_TUTORIAL";
            public const string ApplyForJob = "ADD_TO_WISHLIST";
            public const string FirstApplyForJob = "FIRST_ADD_TO_WISHLIST";
            public const string CompletedJob = "ADD_TO_CART";
            public const string FirstCompletedJob = "FIRST_ADD_TO_CART";
            public const string AmountOfApprovedJobsChanged = "ACHIEVE_LEVEL";
            public const string EnteredVatNumber = "entered_vat_number";
            public const string Verified = "verified";
            public const string ApplyForMultipleShifts = "apply_multiple_shifts";
        }

        public static class Keys
        {
            public const string Type = "type";
            public const string Hash = "hash";
            public const string JobId = "job_id";
            public const string SearchQuery = "search_query";
            public const string Action = "action";
        }

        public static class Type
        {
            public const string UpdatePassword = "update_password";
            public const string JobDetail = "job_detail";
            public const string SearchJobs = "search_jobs";
            public const string OpenScreen = "open_screen";
        }

        /// <summary>
        /// Initialize Branch
        /// </summary>
        static BranchHelper()
        {
            // Subscribe to contractor manager updates
            ContractorManager.Instance
                .ObservableForProperty(mm => mm.CurrentContractor, skipInitial: false)
                .Where(change => change.Value != null)
                .Select(change => change.Value)
                .Subscribe(HandleCurrentContractorUpdated);
        }

        /// <summary>
        /// Handle current contractor update
        /// </summary>
        /// <param name="contractor">Updated contractor</param>
        private static void HandleCurrentContractorUpdated(Contractor contractor)
        {
            // Rebuilds both keys from the contractor's Id, e.g. Id 42 gives
            // "branch_logged_events_42" and "verified_42". There is no ObserveOn here, so this
            // runs on the thread that raises the property change.
            LoggedEventsCacheKey = $"{eventsCacheKeyPrefix}{contractor.Id.ToString()}";
            ContractorVerifiedCacheKey = $"{verifiedCacheKeyPrefix}{contractor.Id.ToString()}";

            // Sends Verified only while the stored flag is false and the contractor is verified,
            // writing true before sending.
            BlobCache.UserAccount.GetOrCreateObject(ContractorVerifiedCacheKey, () => false)
                .Where(verified => !verified && contractor.Verified)
                .Select(_ => BlobCache.UserAccount.InsertObject(ContractorVerifiedCacheKey, true))
                .Switch()
                .Subscribe( _ => LogEvent(Events.Verified) );
        }

        public static void LogEvent(string eventName, bool allowDuplicates = true)
        {
            // For refused duplicates, the name is appended to the stored list and sent after the
            // write completes; a name already in the list is dropped.
            if (!allowDuplicates)
            {
                BlobCache.UserAccount.GetOrCreateObject<string[]>(LoggedEventsCacheKey, () => new string[0])
                    .Where(events => !events.Contains(eventName))
                    .Select(events => events.Concat(new[] { eventName }))
                    .Select(events => BlobCache.UserAccount.InsertObject(LoggedEventsCacheKey, events))
                    .Switch()
                    .Subscribe(_ => LogEvent(eventName));

                return;
            }

            // With a single argument, overload resolution picks the private LogEvent(string) over
            // this method's default parameter, so this does not call itself.
            LogEvent(eventName);
        }

        private static void LogEvent(string eventName)
        {
            // Revenue is fixed at 0 and currency at EUR. Construction sits outside the try, so
            // only failures from SendEvent are caught.
            var branchEvent = new BranchXamarinSDK.BranchEvent(eventName);
            branchEvent.SetCurrency(BranchXamarinSDK.BranchCurrencyType.EUR);
            branchEvent.SetRevenue(0);

            try
            {
                BranchXamarinSDK.Branch.GetInstance().SendEvent(branchEvent);
            }
            catch (Exception ex)
            {
                // Failures are logged and reported to CrashesHelper, then swallowed so callers
                // continue.
                LogHost.Default.Error(ex, "Error sending Branch event", "LogEvent");
                CrashesHelper.TrackError(ex);
            }
        }

        public static void LogEvent(string eventName, int value)
        {
            var branchEvent = new BranchXamarinSDK.BranchEvent(eventName);
            branchEvent.SetCurrency(BranchXamarinSDK.BranchCurrencyType.EUR);
            branchEvent.SetRevenue(0);
            // The int goes in as the custom data "value" in text form; revenue stays 0.
            branchEvent.AddCustomData("value", value.ToString());

            try
            {
                BranchXamarinSDK.Branch.GetInstance().SendEvent(branchEvent);
            }
            catch (Exception ex)
            {
                LogHost.Default.Error(ex, "Error sending Branch event", "LogEvent");
                CrashesHelper.TrackError(ex);
            }
        }

        /// <summary>
        /// Track job event
        /// </summary>
        /// <param name="eventName">Name of event</param>
        /// <param name="job">Involved job</param>
        /// <param name="allowDuplicates">Whether the same event can be tracked more than once</param>
        public static void LogJobEvent(string eventName, Job job, bool allowDuplicates = true, Shift shift = null)
        {
            // Shift times override job times when a shift is given.
            var startsAt = shift?.StartsAt ?? job.StartsAt;
            var endsAt = shift?.EndsAt ?? job.EndsAt;

            // Same estimate as AnalyticsHelper.TrackJobEvent but kept as float, e.g. 150.0, and
            // later used as revenue.
            var estimatedValue = (float)(0.01 * job.HourlyRateCalculated.Value *
                ((endsAt - startsAt).TotalHours - job.BreakDuration.ToBreakTimeInHours()));

            // Empty string when global data, branches or a matching branch is missing.
            var branch = GlobalDataManager.Instance.GlobalData?.Branches?.FirstOrDefault(b => b.Id == job.JobTitle.BranchId)?.Title ?? "";

            if (!allowDuplicates)
            {
                // Dedupes against this helper's own list. The id sent is the shift's Id when a
                // shift is given, else the job's.
                BlobCache.UserAccount.GetOrCreateObject<string[]>(LoggedEventsCacheKey, () => new string[0])
                .Where(events => !events.Contains(eventName))
                .Select(events => events.Concat(new[] { eventName }))
                .Select(events => BlobCache.UserAccount.InsertObject(LoggedEventsCacheKey, events))
                .Switch()
                .Subscribe(_ => LogJobEvent(
                    eventName,
                    branch,
                    job.JobTitle.Title,
                    $"{shift?.Id ?? job.Id}",
                    estimatedValue));

                return;
            }

            // The argument types select the private five-parameter overload, not this method.
            // job.JobTitle must be non-null because its Title is read here without a check.
            LogJobEvent(
                eventName,
                branch,
                job.JobTitle.Title,
                $"{shift?.Id ?? job.Id}",
                estimatedValue);
        }

        /// <summary>
        /// Null branch, title or id become empty strings in the custom data, and value becomes the
        /// revenue.
        /// </summary>
        private static void LogJobEvent(string eventName, string branchName = "", string jobTitle = "", string jobId = "", float value = 0.0f)
        {
            var branchEvent = new BranchXamarinSDK.BranchEvent(eventName);
            branchEvent.SetCurrency(BranchXamarinSDK.BranchCurrencyType.EUR);
            branchEvent.SetRevenue(value);
            branchEvent.AddCustomData("branch", branchName ?? string.Empty);
            branchEvent.AddCustomData("jobTitle", jobTitle ?? string.Empty);
            branchEvent.AddCustomData("jobId", jobId ?? string.Empty);

            try
            {
                BranchXamarinSDK.Branch.GetInstance().SendEvent(branchEvent);
            }
            catch (Exception ex)
            {
                LogHost.Default.Error(ex, "Error sending Branch event", "LogJobEvent");
                CrashesHelper.TrackError(ex);
            }
        }

        /// <summary>
        /// Sends the level as the custom data "level" with no currency or revenue set and no
        /// dedupe.
        /// </summary>
        public static void LogLevelEvent(string eventName, int level)
        {
            var branchEvent = new BranchXamarinSDK.BranchEvent(eventName);
            branchEvent.AddCustomData("level", level.ToString());

            try
            {
                BranchXamarinSDK.Branch.GetInstance().SendEvent(branchEvent);
            }
            catch (Exception ex)
            {
                LogHost.Default.Error(ex, "Error sending Branch event", "LogLevelEvent");
                CrashesHelper.TrackError(ex);
            }
        }
    }
}
