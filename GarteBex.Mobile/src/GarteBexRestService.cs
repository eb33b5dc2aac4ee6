/*
 * Wraps a Refit client for the GarteBex REST API and caches some of its answers with Akavache. A
 * lazily created shared instance subscribes to LocalizationManager. Each new active country
 * rebuilds the HttpClient and Refit proxy, and each new language rewrites Accept-Language on the
 * current client. API calls use `restService` and the client's shared default headers, so a
 * country must be active before any request is made. The Basic Authorization header is set by
 * login or contractor lookup and stays on every later request until cleared. The API key header is
 * added only around anonymous calls and removed when their observable finishes.
 */
#nullable enable
using Akavache;
using Sentry;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Essentials;
using System.IO;
using Refit;
using System.Collections.Generic;
using System.Globalization;
using ReactiveUI;

namespace GarteBex.Mobile
{
    public class GarteBexRestService
    {
        /// <summary>
        /// Keys into the Akavache caches: GlobalDataKey is used with LocalMachine, and
        /// ContractorReviewsKey and ArchivedJobsKey with UserAccount.
        /// </summary>
        public const string GlobalDataKey = "global-data";
        public const string JobsKey = "jobs";
        public const string JobIdsKey = "job-ids";
        public const string UnarchivedJobsKey = "unarchived-jobs";
        public const string ArchivedJobsKey = "archived-jobs";
        public const string ContractorReviewsKey = "contractor-reviews";
        /// <summary>
        /// Added by SetApiKeyHeader and removed by ClearApiKeyHeader, so it is present only while
        /// an anonymous call's observable is live.
        /// </summary>
        protected const string ApiKeyHeaderName = "X-Api-Key";
        protected static GarteBexRestService? _instance;

        /// <summary>
        /// Null until the first active country is handled and replaced on every country change;
        /// methods dereference it with `!`, so calling them earlier throws NullReferenceException.
        /// </summary>
        private HttpClient? httpClient;
        private IGarteBexApi? restService;

        public static GarteBexRestService Instance
        {
            get
            {
                // Built on first access; building it wires the localization subscriptions, which
                // may already create the HTTP client.
                if (_instance is null)
                {
                    _instance = new GarteBexRestService();
                }
                return _instance;
            }
        }

        public GarteBexRestService()
        {
            // Makes Akavache hand back DateTime values from its caches with Local kind.
            BlobCache.ForcedDateTimeKind = DateTimeKind.Local;

            // WhenAnyValue emits the current value on subscription, so an already active country
            // builds the client inside this constructor. This subscription comes before the
            // language one because the language handler dereferences httpClient.
            LocalizationManager.Instance.WhenAnyValue(m => m.ActiveCountry)
                               .Where(ac => ac is not null)
                               .Subscribe(HandleActiveCountryUpdated);
            LocalizationManager.Instance.WhenAnyValue(m => m.ActiveLanguage)
                               .Where(al => al is not null)
                               .Subscribe(HandleActiveLanguageUpdated);
        }

        #region localization
        /// <summary>
        /// Replaces the whole client and proxy for the new country. Headers set on the old client,
        /// such as Authorization, API key and Accept-Language, do not carry over and stay absent
        /// until set again.
        /// </summary>
        private void HandleActiveCountryUpdated(AppCountry appCountry)
        {
            // The environment variable, when present, overrides the country's URL. For example,
            // ApiURL "A" with ApiVersion "v3" gives a base address of "A/v3".
            var apiURL = $"{System.Environment.GetEnvironmentVariable("GARTEBEX_API_URL") ?? appCountry.ApiURL}/{App.Config.ApiVersion}";
            httpClient = new HttpClient(new GarteBexHttpClientHandler())
            {
                BaseAddress = new Uri(apiURL),
            };

            // These default headers go on every request of this client: JSON responses, gzip, app
            // name and version-build as User-Agent, and device details.
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
            httpClient.DefaultRequestHeaders.UserAgent.Add(new ProductInfoHeaderValue(AppInfo.PackageName, $"{AppInfo.VersionString}-{AppInfo.BuildString}"));
            httpClient.DefaultRequestHeaders.Add("X-Device-Platform", DeviceInfo.Platform.ToString());
            httpClient.DefaultRequestHeaders.Add("X-Device-Product", DeviceInfo.Model);
            httpClient.DefaultRequestHeaders.Add("X-Device-Version", DeviceInfo.VersionString);

            // The serializer leaves null properties out of request bodies, and URL parameters are
            // formatted by GarteBexParameterFormatter. The transport exception factory returns the
            // caught exception itself rather than building a new one.
            restService = RestService.For<IGarteBexApi>(httpClient, new RefitSettings()
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer(new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                }),
                UrlParameterFormatter = new GarteBexParameterFormatter(),
                TransportExceptionFactory = (request, exception, cancellationToken) => exception
            });
        }

        /// <summary>
        /// Assumes httpClient already exists, which the country subscription ensures only if a
        /// country became active first.
        /// </summary>
        private void HandleActiveLanguageUpdated(AppLanguage appLanguage)
        {
            // Cleared first so exactly one language is sent, for example "nl-NL" from the culture
            // name.
            httpClient!.DefaultRequestHeaders.AcceptLanguage.Clear();
            httpClient!.DefaultRequestHeaders.AcceptLanguage.Add(new StringWithQualityHeaderValue(appLanguage.CultureInfo.Name));
        }
        #endregion

        #region Global
        /// <summary>
        /// True when the cached entry is at least an hour old. Cached at 10:00, a check at 10:59
        /// gives 0.98 hours and returns false, while a check at 11:00 returns true.
        /// </summary>
        private bool DefaultFetchPredicate(DateTimeOffset dateTime)
        {
            var hours = (DateTimeOffset.Now - dateTime).TotalHours;
            return hours >= 1;
        }

        /// <summary>
        /// Anonymous call guarded by the API key rather than by login.
        /// </summary>
        public IObservable<GlobalData> GetGlobalData(bool forceRefresh = false)
        {
            // The key is added when this method is called, not when the observable is subscribed,
            // and removed in Finally when the sequence completes, errors or is disposed.
            SetApiKeyHeader(App.Config.ApiKey);

            // GetAndFetchLatest yields the cached value first if one exists, then fetches and
            // caches a fresh one when the predicate allows. With forceRefresh the age check is
            // skipped.
            return BlobCache.LocalMachine.GetAndFetchLatest(GlobalDataKey,
                        () => restService!.GetGlobalData(),
                        (DateTimeOffset date) => forceRefresh || DefaultFetchPredicate(date))
                            .Finally(ClearApiKeyHeader);
        }
        #endregion

        #region Login
        /// <summary>
        /// Sets Authorization immediately with the tried credentials. The login is stored in the
        /// Secure cache only after the server returns the contractor. On error nothing is stored,
        /// and the header keeps the tried credentials.
        /// </summary>
        public IObservable<Contractor> CheckCredentials(LoginInfo loginInfo)
        {
            SetAuthorizationHeader(loginInfo);

            return restService!.GetContractor()
                               .Do(_ => BlobCache.Secure.SaveLogin(loginInfo.UserName, loginInfo.Password));
        }

        /// <summary>
        /// Drops any login header and sends only the API key, so registration runs as an anonymous
        /// request.
        /// </summary>
        public IObservable<Contractor> PostRegister(string email, string password)
        {
            SetAuthorizationHeader(null);
            SetApiKeyHeader(App.Config.ApiKey);

            return restService!.PostRegister(new PostRegister(email, password))
                               .Finally(ClearApiKeyHeader);
        }

        /// <summary>
        /// Each Do step runs when EraseLogin emits. Cached reviews and archived jobs belonging to
        /// the old account are invalidated, and then Authorization is removed.
        /// </summary>
        public IObservable<Unit> Logout()
        {
            return BlobCache.Secure.EraseLogin()
                                   .Do(_ => BlobCache.UserAccount.Invalidate(GarteBexRestService.ContractorReviewsKey))
                                   .Do(_ => BlobCache.UserAccount.Invalidate(GarteBexRestService.ArchivedJobsKey)) // Because jobs are per contractor, archived jobs must be invalidated
                                   .Do(_ => SetAuthorizationHeader(null)); // Remove the request authorization
        }
        #endregion

        #region Contractor
        /// <summary>
        /// Restores the stored login onto the client before asking for the contractor. A null login
        /// is filtered out, so the sequence completes without a request or a value.
        /// </summary>
        public IObservable<Contractor> GetContractor()
        {
            return BlobCache.Secure.GetLoginAsync()
                                   .Where(loginInfo => loginInfo != null)
                                   .Do(SetAuthorizationHeader)
                                   .SelectMany(_ => restService!.GetContractor());
        }

        /// <summary>
        /// Cached per user account and refreshed when older than an hour. It relies on
        /// Authorization already being set on the client.
        /// </summary>
        public IObservable<ReviewList> GetContractorReviews()
        {
            return BlobCache.UserAccount.GetAndFetchLatest(ContractorReviewsKey,
                                        () => restService!.GetContractorReviews(),
                                        DefaultFetchPredicate);
        }

        /// <summary>
        /// This and the following pass-through calls send whatever Authorization header the shared
        /// client currently holds.
        /// </summary>
        public IObservable<Contractor> PostUpdateContractor(PostUpdateContractor postUpdateContractor)
        {
            return restService!.PostUpdateContractor(postUpdateContractor);
        }

        public IObservable<string> PostDeleteContractor(PostDeleteContractor postDeleteContractor)
        {
            return restService!.PostDeleteContractor(postDeleteContractor);
        }

        public IObservable<Contractor> PostUpdateImage(Stream stream)
        {
            // The stream is always sent as a part named photo.jpg with JPEG content type, whatever
            // its actual format.
            return restService!.PostUpdateImage(new StreamPart(stream, "photo.jpg", "image/jpeg"));
        }

        public IObservable<Contractor> DeleteImage()
        {
            return restService!.DeleteImage();
        }

        public IObservable<Unit> PostFcmToken(string fcmToken)
        {
            return restService!.PostFcmToken(new PostFcmToken(fcmToken));
        }

        public IObservable<Unit> DeleteFcmToken(string fcmToken)
        {
            return restService!.DeleteFcmToken(fcmToken);
        }

        public IObservable<string> GetContractorKlusCV()
        {
            return restService!.GetContractorKlusCV();
        }

        public IObservable<ContractorInvoicesLink> GetInvoicesLink()
        {
            return restService!.GetInvoicesLink();
        }

        public IObservable<ContractorSVHLink> GetSVHLink()
        {
            return restService!.GetSVHLink();
        }
        #endregion

        #region Forgot password
        /// <summary>
        /// Like registration, this is sent without login and with the API key, which is removed
        /// when the observable finishes.
        /// </summary>
        public IObservable<string> PostPasswordForgottenRequest(string emailAddress)
        {
            SetAuthorizationHeader(null);
            SetApiKeyHeader(App.Config.ApiKey);

            return restService!.PostPasswordForgottenRequest(new PostPasswordForgottenRequest(emailAddress))
                               .Finally(ClearApiKeyHeader);
        }

        /// <summary>
        /// The hash identifies the reset request on the server side; the call is anonymous, like
        /// the forgotten-password request.
        /// </summary>
        public IObservable<string> PostPasswordReset(string password, string hash)
        {
            SetAuthorizationHeader(null);
            SetApiKeyHeader(App.Config.ApiKey);

            return restService!.PostPasswordReset(new PostPasswordReset(password, hash))
                               .Finally(ClearApiKeyHeader);
        }
        #endregion

        #region Hook
        public IObservable<JobList> GetJobs(JobSection section, int take, int? searchAfter = null, List<int>? excludedJobIds = null, SortingId? sorting = null, SortingDirection? sortingDirection = null, string? searchQuery = null, List<string>? searchDates = null, Location? location = null, List<QuickFilterIdentifier>? quickFilters = null)
        {
            // Coordinates use the invariant culture, so 52.37 is sent as "52.37" even when the
            // device culture writes "52,37". A null location sends null for both.
            return restService!.GetJobs(section, take, searchAfter, excludedJobIds, sorting, sortingDirection, searchQuery, searchDates, location?.Latitude.ToString(CultureInfo.InvariantCulture), location?.Longitude.ToString(CultureInfo.InvariantCulture), quickFilters);
        }

        public IObservable<Job> GetJob(int jobId, JobType type = JobType.Regular, int? substituteJobId = null)
        {
            return restService!.GetJob(jobId, type, substituteJobId);
        }

        public IObservable<JobList> GetSimilarJobs(Job job)
        {
            return restService!.GetSimilarJobs(job.Id);
        }

        public IObservable<Job> ReadJob(Job job)
        {
            // The server response is discarded and the same Job instance passed in is emitted.
            return restService!.ReadJob(job.Id)
                               .Select(_ => job);
        }

        public IObservable<JobIdList> GetJobIds()
        {
            return restService!.GetJobIds();
        }

        public IObservable<Job> PostApplyForJob(int jobId, string remark, Money hourlyRate, bool ignoreOverlappingMatches, int expirationTime)
        {
            return restService!.PostApplyForJob(jobId, new PostApplyForJob(remark, hourlyRate, ignoreOverlappingMatches, expirationTime));
        }

        public IObservable<JobList> PostApplyForMultipleJob(IEnumerable<int> jobIds, string remark, Money hourlyRate, bool ignoreOverlappingMatches, int expirationTime)
        {
            // Every id gets its own body with the same remark, rate, overlap flag and expiration
            // time. An empty id list still posts an empty list.
            var postApplyForJobList = jobIds
                .Select(i => new PostApplyForJob(i, remark, hourlyRate, ignoreOverlappingMatches, expirationTime))
                .ToList();

            return restService!.PostApplyForMultipleJob(new PostApplyForMultipleJobs(postApplyForJobList));
        }

        public IObservable<Job> PostUpdateWorkIntent(Job job, string remark, Money hourlyRate, bool ignoreOverlappingMatches, int expirationTime)
        {
            // Same body type as applying, built without a job id, because the id goes in the route
            // instead.
            return restService!.PostUpdateWorkIntent(job.Id, new PostApplyForJob(remark, hourlyRate, ignoreOverlappingMatches, expirationTime));
        }

        public IObservable<string> PostJobDeclaration(Job job, DateTime startedAt, DateTime endedAt, int breakDuration, string hoursRemark, int reviewScore, string reviewRemark, PayoutPreference? payoutPreference, int additionalExpensesAmount, string additionalExpensesRemark)
        {
            return restService!.PostJobDeclaration(job.Id, new PostJobDeclaration(startedAt, endedAt, breakDuration, hoursRemark, reviewScore, reviewRemark, payoutPreference, additionalExpensesAmount, additionalExpensesRemark));
        }

        public IObservable<string> PostJobNoShow(Job job)
        {
            return restService!.PostJobNoShow(job.Id);
        }

        public IObservable<string> PostCancelJob(Job job, string remark)
        {
            return restService!.PostCancelJob(job.Id, new PostCancelJob(remark));
        }

        public IObservable<Job> PostClaimJob(Job job, bool claim, PayoutPreference? payoutPreference = null)
        {
            return restService!.PostClaimJob(job.Id, new PostClaimJob(claim, payoutPreference));
        }

        public IObservable<string> PostAcceptDeclaration(Job job)
        {
            return restService!.PostAcceptDeclaration(job.Id);
        }

        public IObservable<Job> PostSubstituteRequest(int jobId, string firstName, string lastName, string phoneNumber, string emailAddress, string remark)
        {
            return restService!.PostSubstituteRequest(new PostSubstituteRequest(jobId, firstName, lastName, phoneNumber, emailAddress, remark));
        }

        public IObservable<Job> DeleteSubstituteRequest(string substituteRequestId)
        {
            return restService!.DeleteSubstituteRequest(substituteRequestId);
        }

        public IObservable<PendingSubstituteRequests> GetPendingSubstituteRequests()
        {
            return restService!.GetPendingSubstituteRequests();
        }

        /// <summary>
        /// Requires job.TargetSubstituteRequest to be set; otherwise this throws
        /// NullReferenceException before any request.
        /// </summary>
        public IObservable<Job> PatchAcceptSubstituteRequest(Job job)
        {
            return restService!.PatchAcceptSubstituteRequest(job.TargetSubstituteRequest!.Id);
        }

        public IObservable<string> PatchDeclineSubstituteRequest(string substituteRequestId)
        {
            return restService!.PatchDeclineSubstituteRequest(substituteRequestId);
        }

        public IObservable<Address> LookupAddress(string postalCode, int houseNumber)
        {
            return restService!.LookupAddress(postalCode, houseNumber);
        }

        public IObservable<List<Client>> GetFavoriteClients()
        {
            return restService!.GetFavoriteClients();
        }

        public IObservable<int> PostFavoriteClient(int clientId)
        {
            // The response is replaced by clientId so subscribers know which client was added;
            // DeleteFavoriteClient does the same.
            return restService!.PostFavoriteClient(clientId)
                               .Select(_ => clientId);
        }

        public IObservable<int> DeleteFavoriteClient(int clientId)
        {
            return restService!.DeleteFavoriteClient(clientId)
                               .Select(_ => clientId);
        }

        public IObservable<Job> SubstituteRequestThroughGarteBex(int jobId)
        {
            return restService!.SubstituteRequestThroughGarteBex(jobId);
        }

        public IObservable<Job> DeleteSubstituteThroughGarteBex(int substituteJobId)
        {
            return restService!.DeleteSubstituteThroughGarteBex(substituteJobId);
        }

        public IObservable<Job> PostApplyForSubstituteJobThroughGarteBex(int substituteJobId, bool ignoreOverlappingMatches)
        {
            return restService!.PostApplyForSubstituteJobThroughGarteBex(substituteJobId, new PostApplyForSubstituteJobThroughGarteBex(ignoreOverlappingMatches));
        }

        public IObservable<List<SubstituteWorkIntent>> GetSubstituteJobWorkIntents(int substituteJobId)
        {
            return restService!.GetSubstituteJobWorkIntents(substituteJobId);
        }

        public IObservable<string> AcceptSubstituteWorkIntent(int substituteWorkIntentId)
        {
            return restService!.AcceptSubstituteWorkIntent(substituteWorkIntentId);
        }

        public IObservable<string> DeleteSubstituteWorkIntent(int substituteWorkIntentId)
        {
            return restService!.DeleteSubstituteWorkIntent(substituteWorkIntentId);
        }

        public IObservable<ContractorFactoringAuthorizationLink> GetFactoringAuthorizationLink()
        {
            return restService!.GetFactoringAuthorizationLink();
        }
        #endregion

        #region RestServiceHelpers
        /// <summary>
        /// Sets or removes the HTTP Basic Authoriziation header.
        /// </summary>
        /// <param name="loginInfo">If not null, sets the Basic Authorization header with the login information, otherwise removes the header.</param>
        public void SetAuthorizationHeader(LoginInfo? loginInfo)
        {
            // Cleared first, so a null argument leaves no Authorization header and a non-null one
            // replaces the previous value.
            httpClient!.DefaultRequestHeaders.Authorization = null;
            if (loginInfo != null)
            {
                httpClient.DefaultRequestHeaders.Authorization = GetBasicAuthenticationHeader(loginInfo.UserName, loginInfo.Password);
            }
        }

        private void SetApiKeyHeader(string apiKey)
        {
            // HttpHeaders.Add appends another value when the header already exists, so any
            // previous key is removed first to keep a single value.
            ClearApiKeyHeader();

            httpClient!.DefaultRequestHeaders.Add(ApiKeyHeaderName, apiKey);
        }

        private void ClearApiKeyHeader()
        {
            // Removing an absent header is allowed, so this is harmless when no key was set.
            httpClient!.DefaultRequestHeaders.Remove(ApiKeyHeaderName);
        }

        public IObservable<string> PostReportClient(Job job, string remark, ReportOption reportOption)
        {
            return restService!.PostReportClient(job.Id, new PostReportClient(remark, reportOption));
        }

        /// <summary>
        /// Builds the standard Basic scheme value from UTF-8 "user:password". For example, "abc"
        /// and "pw" give "abc:pw", encoded as "YWJjOnB3".
        /// </summary>
        private AuthenticationHeaderValue GetBasicAuthenticationHeader(string username, string password)
        {
            string credentials = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(username + ":" + password));
            return new AuthenticationHeaderValue("Basic", credentials);
        }
        #endregion
    }
}
