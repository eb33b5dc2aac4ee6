/*
 * Declares the app's REST API for Refit, which builds the client: each method maps one HTTP verb
 * and route to an observable of the decoded response. Curly-brace route segments take the argument
 * with the same name. The remaining arguments of GET calls go to the query string, and the
 * leftover object on POST calls is sent as the body. The groups cover global data, the
 * contractor's own account, passwords, jobs, substitute requests, address lookup, favourite
 * clients and substitute jobs.
 */
using System;
using System.Collections.Generic;
using System.Reactive;

using Refit;

namespace GarteBex.Mobile
{
    public interface IGarteBexApi
    {
        #region Global

        [Get("/global-data")]
        IObservable<GlobalData> GetGlobalData();

        #endregion

        #region Contractor

        /// <summary>
        /// Creates an account from the PostRegister body and returns the new contractor.
        /// </summary>
        [Post("/contractor/_register")]
        IObservable<Contractor> PostRegister(PostRegister postRegister);

        [Get("/me")]
        IObservable<Contractor> GetContractor();

        [Get("/me/reviews")]
        IObservable<ReviewList> GetContractorReviews();

        [Post("/me/_update")]
        IObservable<Contractor> PostUpdateContractor(PostUpdateContractor postUpdateContractor);

        /// <summary>
        /// The reply comes back as raw text, not as a decoded object.
        /// </summary>
        [Post("/me/_delete")]
        IObservable<string> PostDeleteContractor(PostDeleteContractor postDeleteContractor);

        /// <summary>
        /// Multipart upload: the stream goes out as a form part named "file", and the updated
        /// contractor comes back.
        /// </summary>
        [Multipart]
        [Post("/me/_update-image")]
        IObservable<Contractor> PostUpdateImage([AliasAs("file")] StreamPart stream);

        [Delete("/me/_delete-image")]
        IObservable<Contractor> DeleteImage();

        /// <summary>
        /// Unit result: callers only learn that the call completed, with no payload.
        /// </summary>
        [Post("/me/device-tokens")]
        IObservable<Unit> PostFcmToken(PostFcmToken postFcmToken);

        /// <summary>
        /// The token is placed in the path, so Refit URL-escapes it.
        /// </summary>
        [Delete("/me/device-tokens/{fcmToken}")]
        IObservable<Unit> DeleteFcmToken(string fcmToken);

        /// <summary>
        /// The CV comes back as raw text, not as a decoded object.
        /// </summary>
        [Get("/me/gig-cv")]
        IObservable<string> GetContractorKlusCV();

        [Get("/me/invoices-link")]
        IObservable<ContractorInvoicesLink> GetInvoicesLink();

        [Get("/me/svh-link")]
        IObservable<ContractorSVHLink> GetSVHLink();

        /// <summary>
        /// Despite the Get prefix, this sends a POST with no body to /me/contracts and returns the
        /// authorization link.
        /// </summary>
        [Post("/me/contracts")]
        IObservable<ContractorFactoringAuthorizationLink> GetFactoringAuthorizationLink();

        #endregion

        #region Password

        [Post("/password/_forgotten-request")]
        IObservable<string> PostPasswordForgottenRequest(PostPasswordForgottenRequest postPasswordForgottenRequest);

        [Post("/password/_reset")]
        IObservable<string> PostPasswordReset(PostPasswordReset postPasswordReset);

        #endregion

        #region Jobs

        /// <summary>
        /// Every argument goes to the query string: section and take keep their names, and the
        /// others use their AliasAs names. Enum values are written as their EnumMember strings, and
        /// null arguments are left out of the URL. For example, section Open with take 20 and
        /// everything else null gives ?section=open&amp;take=20.
        /// </summary>
        [Get("/jobs")]
        IObservable<JobList> GetJobs(
            JobSection section,
            int? take,
            [AliasAs("search_after")] int? searchAfter,
            [AliasAs("excluded_job_ids")] List<int> excludedJobIds,
            [AliasAs("sorting_id")] SortingId? sortingId,
            [AliasAs("sorting_direction")] SortingDirection? sortingDirection,
            [AliasAs("search_query")] string searchQuery,
            [AliasAs("search_dates")] List<string> searchDates,
            [AliasAs("latitude")] string latitude,
            [AliasAs("longitude")] string longitude,
            [AliasAs("quick_filters")] List<QuickFilterIdentifier> quickFilters
        );

        [Get("/job-ids")]
        IObservable<JobIdList> GetJobIds();

        /// <summary>
        /// jobId fills the path, and type and substituteJobId go to the query; a null
        /// substituteJobId is omitted.
        /// </summary>
        [Get("/jobs/{jobId}")]
        IObservable<Job> GetJob(int jobId, JobType type, int? substituteJobId);

        [Get("/jobs/{jobId}/recommended-jobs")]
        IObservable<JobList> GetSimilarJobs(int jobId);

        /// <summary>
        /// Applies to several jobs in one request and returns the resulting job list.
        /// </summary>
        [Post("/jobs/_apply")]
        IObservable<JobList> PostApplyForMultipleJob(PostApplyForMultipleJobs postApplyForMultipleJobs);

        /// <summary>
        /// A PUT with no body; the reply is raw text.
        /// </summary>
        [Put("/jobs/{jobId}/_read")]
        IObservable<string> ReadJob(int jobId);

        [Post("/jobs/{jobId}/_apply")]
        IObservable<Job> PostApplyForJob(int jobId, PostApplyForJob postApplyForJob);

        /// <summary>
        /// Takes the same PostApplyForJob body type as PostApplyForJob but sends it to the
        /// update-work-intent route.
        /// </summary>
        [Post("/jobs/{jobId}/_update-work-intent")]
        IObservable<Job> PostUpdateWorkIntent(int jobId, PostApplyForJob postApplyForJob);

        [Post("/jobs/{jobId}/_declaration")]
        IObservable<string> PostJobDeclaration(int jobId, PostJobDeclaration postJobDeclaration);

        /// <summary>
        /// No body: the job id in the path is the whole request.
        /// </summary>
        [Post("/jobs/{jobId}/_no-show")]
        IObservable<string> PostJobNoShow(int jobId);

        [Post("/jobs/{jobId}/_cancel")]
        IObservable<string> PostCancelJob(int jobId, PostCancelJob postCancelJob);

        [Post("/jobs/{jobId}/_claim")]
        IObservable<Job> PostClaimJob(int jobId, PostClaimJob postClaimJob);

        [Post("/jobs/{jobId}/_accept-declaration")]
        IObservable<string> PostAcceptDeclaration(int jobId);

        #endregion

        #region Substitute Request

        [Post("/substitute-requests")]
        IObservable<Job> PostSubstituteRequest(PostSubstituteRequest postSubstituteRequest);

        /// <summary>
        /// Substitute request ids are strings, unlike the int job ids, and are URL-escaped into the
        /// path.
        /// </summary>
        [Delete("/substitute-requests/{substituteRequestId}")]
        IObservable<Job> DeleteSubstituteRequest(string substituteRequestId);

        [Patch("/substitute-requests/{substituteRequestId}/_accept")]
        IObservable<Job> PatchAcceptSubstituteRequest(string substituteRequestId);

        /// <summary>
        /// Accepting returns the job, while declining returns only raw text.
        /// </summary>
        [Patch("/substitute-requests/{substituteRequestId}/_decline")]
        IObservable<string> PatchDeclineSubstituteRequest(string substituteRequestId);

        /// <summary>
        /// The status and context filters are fixed in the route, so this always sends
        /// status=pending and context=target, and no argument can change them.
        /// </summary>
        [Get("/substitute-requests?status=pending&context=target")]
        IObservable<PendingSubstituteRequests> GetPendingSubstituteRequests();

        #endregion

        #region Address

        /// <summary>
        /// Both values go into the path: postalCode is URL-escaped, and houseNumber is written as
        /// an integer.
        /// </summary>
        [Get("/address/lookup/{postalCode}/{houseNumber}")]
        IObservable<Address> LookupAddress(string postalCode, int houseNumber);

        #endregion

        #region Favorite Clients

        /// <summary>
        /// The reply is a bare JSON array, decoded into a list of clients.
        /// </summary>
        [Get("/favorite-clients")]
        IObservable<List<Client>> GetFavoriteClients();

        /// <summary>
        /// POST on this route adds and DELETE on the same route removes; both reply with raw text.
        /// </summary>
        [Post("/favorite-clients/{clientId}")]
        IObservable<string> PostFavoriteClient(int clientId);

        [Delete("/favorite-clients/{clientId}")]
        IObservable<string> DeleteFavoriteClient(int clientId);

        #endregion
        #region Id Check substitutes

        /// <summary>
        /// Sends no body and returns a job. The calls below address substitute jobs by
        /// substituteJobId rather than by the regular job id.
        /// </summary>
        [Post("/jobs/{jobId}/create-substitute-job")]
        IObservable<Job> SubstituteRequestThroughGarteBex(int jobId);

        [Delete("/substitute-jobs/{substituteJobId}")]
        IObservable<Job> DeleteSubstituteThroughGarteBex(int substituteJobId);

        [Post("/substitute-jobs/{substituteJobId}/_apply")]
        IObservable<Job> PostApplyForSubstituteJobThroughGarteBex(int substituteJobId, PostApplyForSubstituteJobThroughGarteBex postApplyForSubstituteJobThroughGarteBex);

        /// <summary>
        /// The substituteWorkIntentId routes below take the ids of the work intents listed here.
        /// </summary>
        [Get("/substitute-jobs/{substituteJobId}/substitute-work-intents")]
        IObservable<List<SubstituteWorkIntent>> GetSubstituteJobWorkIntents(int substituteJobId);

        [Put("/substitute-work-intents/{substituteWorkIntentId}/_accept")]
        IObservable<string> AcceptSubstituteWorkIntent(int substituteWorkIntentId);
        
        /// <summary>
        /// Sends the report body with the job id in the path, although it sits in this substitutes
        /// group.
        /// </summary>
        [Post("/jobs/{jobId}/_report")]
        IObservable<string> PostReportClient(int jobId, PostReportClient postReportClient);

        [Delete("/substitute-work-intents/{substituteWorkIntentId}")]
        IObservable<string> DeleteSubstituteWorkIntent(int substituteWorkIntentId);

        #endregion
    }
}
