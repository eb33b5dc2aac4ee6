/*
 * Forwards analytics calls to the IAnalyticsService resolved from Splat's locator and keeps
 * per-contractor state in Akavache's UserAccount cache. The static constructor watches
 * ContractorManager's CurrentContractor. Each non-null contractor rewrites the two cache keys to
 * include its Id and pushes user id, verified flag, country and theme as user properties.
 * TrackEvent and TrackJobEvent either send straight to the service or, when duplicates are
 * refused, first read the contractor's stored list of logged names, append the new name, store it
 * and only then send. Until a contractor has been handled, the keys are the bare prefixes.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Xamarin.Essentials;
using ReactiveUI;
using Splat;
using Akavache;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Analytics helper that tracks events and user properties through IAnalyticsService
    /// </summary>
    public static class AnalyticsHelper
    {
        /// <summary>
        /// Prefix of the per-contractor key holding the string array of event names already sent
        /// with allowDuplicates false.
        /// </summary>
        private const string EventsCacheKeyPrefix = "analytics_logged_events_";
        /// <summary>
        /// Prefix of the per-contractor key holding a bool that records whether the Verified event
        /// has been sent.
        /// </summary>
        private const string VerifiedCacheKeyPrefix = "verified_";
        /// <summary>
        /// Resolved once in the static constructor. SetUserProperty tolerates it being null, but
        /// the tracking methods and SetUserId call it directly.
        /// </summary>
        private static readonly IAnalyticsService analyticsService;

        /// <summary>
        /// Both keys start as the bare prefixes and are replaced by HandleCurrentContractorUpdated.
        /// Null contractors are filtered out before that handler, so after one arrives the keys
        /// keep the last non-null contractor's Id.
        /// </summary>
        private static string LoggedEventsCacheKey { get; set; } = EventsCacheKeyPrefix;
        private static string ContractorVerifiedCacheKey { get; set; } = VerifiedCacheKeyPrefix;

        /// <summary>
        /// User property names. AmountOfApprovedJobs is sent under the name "Level". Only the const
        /// members can be used in switch cases or attributes; the others are get-only properties.
        /// </summary>
        public static class Props
        {
            public const string UserId = "UserId";
            public const string Verified = "Verified";
            public const string AmountOfApprovedJobs = "Level";
            public const string OnboardingCompleted = "OnboardingCompleted";
            public const string HasVatNumber = "HasVatNumber";
            public static string PushNotificationsEnabled => "PushNotificationsEnabled";
            public static string ATTrackingManagerAuthorizationStatus => "ATTAuthorizationStatus";
            public static string Country => "Country";
            public static string Theme => "Theme";
        }

        public static class Param
        {
            public static string SimilarJob => "similar_job";
        }

        /// <summary>
        /// Event names. Several constants send text unlike their own name, e.g. ApplyForJob sends
        /// "add_to_wishlist" and CompletedJob sends "add_to_cart", so match reports by value rather
        /// than by constant name.
        /// </summary>
        public static class Events
        {
            public const string CallClient = "call_client";
            public const string CallClientForWithdrawal = "call_client_for_withdrawal";
            public const string VisitClientWebsite = "visit_client_website";
            public const string Login = "login";
            public const string ForgotPassword = "forgot_password";
            public const string ResetPassword = "reset_password";
            public const string Logout = "logout";
            public const string CancelJob = "cancel_job";
            public const string ClaimJob = "claim_job";
            public const string ArchiveJob = "archive_job";
            public const string PostJobNoShow = "post_job_no_show";
            public const string PostAcceptDeclaration = "post_accept_declaration";
            public const string UpdateProfileAddressInformation = "update_profile_address_information";
            public const string UpdateProfileBankAccountAndIdentification = "update_profile_bank_account_and_identification";
            public const string UpdateProfileBusinessInformation = "update_profile_business_information";
            public const string UpdateProfileChangeEmailAddress = "update_profile_change_email_address";
            public const string UpdateProfileChangePassword = "update_profile_change_password";
            public const string UpdateProfileDeleteImage = "update_profile_delete_image";
            public const string UpdateProfileEducation = "update_profile_education";
            public const string UpdateProfileWorkExperience = "update_profile_work_experience";
            public const string UpdateProfileNotificationPreferences = "update_profile_notification_preferences";
            public const string UpdateProfilePersonalInformation = "update_profile_personal_information";
            public const string UpdateProfileUpdateImage = "update_profile_update_image";
            public const string ApplyCalendarFilter = "apply_calendar_filter";
            public const string ChangeHourlyRate = "change_hourly_rate";
            public const string DownloadAgreement = "download_agreement";
            public const string Register = "register";
            public const string RegisterAgreement = "register_agreement";
            public const string ShowSmallBusinessScheme = "show_small_business_scheme";
            public const string AcceptSmallBusinessScheme = "accept_small_business_scheme";
            public const string ShowVatInfo = "show_vat_info";
            public const string ShowPaymentTermInfo = "show_payment_term_info";
            public const string ShowPaymentTermHelpDeskInfo = "show_payment_term_info_help_desk";
            public const string OpenOnlineHelpdesk = "open_online_helpdesk";
            public const string OpenSVHTraining = "open_svh_training";
            public const string OpenCollectiveBenefits = "open_collective_benefits";
            public const string OpenEduMeDashboard = "open_edume_dashboard";
            public const string OpenCommunity = "open_community";
            public const string OpenFactoringAuthorization = "open_factoring_authorization";
            public static string OpenAppFromNotification => "open_app_from_notification";
            public static string OpenJobDetailWithSorting => "open_job_detail_with_sorting";
            public const string StartOnboarding = "tutorial_begin";
            public const string PlanWelcomeCall = "welcome_call";
            public const string OnboardingCompleted = "tutorial_complete";
            public const string ApplyForJob = "add_to_wishlist";
            public const string FirstApplyForJob = "first_add_to_wishlist";
            public const string AmountOfApprovedJobsChanged = "level_up";
            public const string CompletedJob = "add_to_cart";
            public const string FirstCompletedJob = "first_add_to_cart";
            public const string PostJobDeclaration = "ecommerce_purchase";
            public const string EnteredVatNumber = "entered_vat_number";
            public const string Verified = "verified";
            public const string ButtonClickCompleteProfile = "button_click_complete_profile";
            public const string ButtonClickShowJobs = "button_click_show_jobs";
            public const string ApplyForMultipleShifts = "apply_multiple_shifts";
            public static string DeleteAccount = "delete_account";
            public static string RequestKlusCV = "request_klus_cv";
            public static string UpdateProfilePhoto = "update_profile_photo";
            public static string ReportClient = "report_client";
            public const string SubstituteRequest = "substitute_request";
            public static string DeleteSubstituteWorkIntent = "delete_substitute_work_intent";
            public const string DeleteSubstituteRequest = "delete_substitute_request";
            public const string AcceptSubstitution = "accept_substitution";
            public const string DeclineSubstitution = "decline_substitution";
            public const string SubstituteRequestThroughGarteBex = "substitute_request_through_gartebex";
            public const string ApplyToSubstituteJobThroughGarteBex = "apply_to_substitute_job";
            public const string AcceptSubstituteWorkIntentThroughGarteBex = "accept_substitute_work_intent";
        }

        /// <summary>
        /// Item category and item name strings passed alongside events; TrackJobScreen pairs Job
        /// with JobId.
        /// </summary>
        public static class ItemCategories
        {
            public static string Sorting => "sorting";
            public static string Job => "job";
            public static string PhotoSource => "photo_source";
        }

        public static class ItemNames
        {
            public static string JobId => "job_id";
        }

        /// <summary>
        /// Initialize analytics helper and subscribe to contractor updates
        /// </summary>
        static AnalyticsHelper()
        {
            // Get the analytics service from the locator
            analyticsService = Locator.Current.GetService<IAnalyticsService>();

            // Subscribe to contractor manager updates
            ContractorManager.Instance
                .ObservableForProperty(mm => mm.CurrentContractor, skipInitial: false)
                .Where(change => change.Value != null)
                .Select(change => change.Value)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(HandleCurrentContractorUpdated);
        }

        /// <summary>
        /// Handle current contractor update
        /// </summary>
        /// <param name="contractor">Updated contractor</param>
        private static void HandleCurrentContractorUpdated(Contractor contractor)
        {
            // Building both keys from the contractor's Id gives each contractor its own dedupe
            // list and verified flag; e.g. Id 42 yields "analytics_logged_events_42" and
            // "verified_42".
            LoggedEventsCacheKey = $"{EventsCacheKeyPrefix}{contractor.Id.ToString()}";
            ContractorVerifiedCacheKey = $"{VerifiedCacheKeyPrefix}{contractor.Id.ToString()}";

            // Sent on every contractor change. The verified flag and theme go out as the text of
            // their values, e.g. "True" or "Dark".
            SetUserId(contractor.Id.ToString());
            SetUserProperty("Verified", contractor.Verified.ToString());
            SetUserProperty(Props.Country, LocalizationManager.Instance.ActiveCountry.CountryCode.ToString());
            SetUserProperty(Props.Theme, AppInfo.RequestedTheme.ToString());

            // Sends Verified at most once per key. The stored flag defaults to false, the chain
            // passes only while it is still false and the contractor is verified, and the event
            // fires after true has been written. An unverified contractor writes nothing, so a
            // later verified update still fires.
            BlobCache.UserAccount.GetOrCreateObject(ContractorVerifiedCacheKey, () => false)
                .Where(verified => !verified && contractor.Verified)
                .Select(_ => BlobCache.UserAccount.InsertObject(ContractorVerifiedCacheKey, true))
                .Switch()
                .Subscribe(_ => TrackEvent(Events.Verified));
        }

        /// <summary>
        /// Set user ID for analytics tracking
        /// </summary>
        /// <param name="userId">User ID</param>
        public static void SetUserId(string userId)
        {
            // Sets the id on the service and also mirrors it as the UserId user property.
            analyticsService.SetUserId(userId);
            SetUserProperty("UserId", userId);
        }

        /// <summary>
        /// Set user property for analytics tracking
        /// </summary>
        /// <param name="name">Property name</param>
        /// <param name="value">Property Value</param>
        public static void SetUserProperty(string name, string value)
        {
            // Null-conditional call, so property updates are dropped when no service was
            // registered.
            analyticsService?.SetUserProperty(name, value);
        }

        /// <summary>
        /// Set user property for analytics tracking
        /// </summary>
        /// <param name="name">Property name</param>
        /// <param name="value">Property Value</param>
        public static void SetUserProperty(string name, bool value)
        {
            // bool.ToString gives "True" or "False".
            analyticsService?.SetUserProperty(name, value.ToString());
        }

        /// <summary>
        /// Records the screen with the service and also as a regular event named "Screen_" plus the
        /// enum name. That event goes through TrackEvent with duplicates allowed, a null item
        /// category and item name "Screen".
        /// </summary>
        public static void TrackScreen(Screen screen, string screenClassOverride)
        {
            analyticsService.TrackScreen(screen.ToString(), screenClassOverride);
            TrackEvent($"Screen_{screen.ToString()}", null, "Screen");
        }

        public static void TrackJobScreen(Screen screen, string screenClassOverride, Job job)
        {
            analyticsService.TrackScreen(screen.ToString(), screenClassOverride);
            // Unlike TrackScreen, this calls the service overload directly with the job's Id and a
            // flag that is true only for Recommendation jobs.
            analyticsService.TrackEvent($"Screen_{screen.ToString()}", ItemCategories.Job, ItemNames.JobId, job.Id, job.Type == JobType.Recommendation);
        }

        /// <summary>
        /// Track event without duplicates
        /// </summary>
        /// <param name="eventName">Event name</param>
        /// <param name="itemCategory">Item category</param>
        /// <param name="itemName">Item name</param>
        /// <param name="value">Value</param>
        /// <param name="allowDuplicates">Allow event being tracked multiple times</param>
        public static void TrackEvent(string eventName, string itemCategory = "", string itemName = "", int value = 0, bool allowDuplicates = true)
        {
            // With duplicates refused, nothing is sent synchronously. The name is sent only after
            // the cache write completes, and not at all if the contractor's list already holds it.
            if (!allowDuplicates)
            {
                // A missing key yields an empty array, so the first refused-duplicate event
                // creates the list. E.g. the list ["login"] plus "logout" is stored as
                // ["login","logout"]; a second "logout" stops at Where.
                BlobCache.UserAccount.GetOrCreateObject<string[]>(LoggedEventsCacheKey, () => new string[0])
                    .Where(events => !events.Contains(eventName))
                    .Select(events => events.Concat(new[] { eventName }))
                    .Select(events => BlobCache.UserAccount.InsertObject(LoggedEventsCacheKey, events))
                    .Switch()
                    .Subscribe(_ => analyticsService.TrackEvent(eventName, itemCategory, itemName, value));

                // Returns so the deduplicated path does not also send immediately.
                return;
            }

            analyticsService.TrackEvent(eventName, itemCategory, itemName, value);
        }

        /// <summary>
        /// Track job event
        /// </summary>
        /// <param name="eventName">Name of event</param>
        /// <param name="job">Involved job</param>
        /// <param name="allowDuplicates">Whether the same event can be tracked more than once</param>
        public static void TrackJobEvent(string eventName, Job job, bool allowDuplicates = true, Shift shift = null)
        {
            // A shift's times take precedence over the job's, so a single shift is measured on its
            // own.
            var startsAt = shift?.StartsAt ?? job.StartsAt;
            var endsAt = shift?.EndsAt ?? job.EndsAt;

            // Hours in the window minus the break hours, times the rate scaled by 0.01, truncated
            // to int. E.g. a rate value of 2000 over 09:00–17:00 with a 0.5-hour break gives 20.0
            // × 7.5 = 150.
            var estimatedValue = (int)(0.01 * job.HourlyRateCalculated.Value * ((endsAt - startsAt).TotalHours - job.BreakDuration.ToBreakTimeInHours()));
            // Looks up the branch title by the job title's BranchId and falls back to an empty
            // string when global data, branches or a match is missing. JobTitle itself is
            // dereferenced whenever branches exist.
            var branch = GlobalDataManager.Instance.GlobalData?.Branches?.FirstOrDefault(b => b.Id == job.JobTitle.BranchId)?.Title ?? "";

            if (!allowDuplicates)
            {
                // Same persisted-list check as TrackEvent and the same key, so a name logged
                // through either method blocks it in the other.
                BlobCache.UserAccount.GetOrCreateObject<string[]>(LoggedEventsCacheKey, () => new string[0])
                    .Where(events => !events.Contains(eventName))
                    .Select(events => events.Concat(new[] { eventName }))
                    .Select(events => BlobCache.UserAccount.InsertObject(LoggedEventsCacheKey, events))
                    .Switch()
                    .Subscribe(_ => analyticsService.TrackEvent(
                        eventName,
                        (int)(endsAt - startsAt).TotalHours,
                        branch, // Item category contains branch name
                        job.JobTitle?.Title, // Item name contains job title
                        job.Id.ToString(), // Job id
                        job.Address?.PostalCode, // Postal code
                        estimatedValue,
                        (0.01 * job.HourlyRateCalculated.Value),
                        "EUR", // Currency code
                        false));

                return;
            }

            // Duration goes out as whole hours truncated, e.g. 7.75 becomes 7. The id is the
            // shift's when one is given, and the last argument is true only for Recommendation
            // jobs.
            analyticsService.TrackEvent(
                eventName,
                (int)(endsAt - startsAt).TotalHours,
                branch,
                job.JobTitle?.Title,
                (shift?.Id ?? job.Id).ToString(),
                job.Address?.PostalCode,
                estimatedValue,
                (0.01 * job.HourlyRateCalculated.Value),
                "EUR",
                job.Type == JobType.Recommendation);
        }

        /// <summary>
        /// Track event with level
        /// </summary>
        /// <param name="eventName">Event name</param>
        /// <param name="level">Level</param>
        public static void TrackLevelEvent(string eventName, int level)
        {
            // Passes the level straight to the service's (name, int) overload, with no dedupe.
            analyticsService.TrackEvent(eventName, level);
        }
    }
}
