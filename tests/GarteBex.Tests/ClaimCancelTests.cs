/*
 * Drives the job detail screen through the host to claim, not claim and cancel jobs. It then
 * checks each result by reading job lists back through the app's REST service and, once, the
 * server's own JSON. Each test stores a login, starts the host and waits for the current
 * contractor before it looks up a job by id and opens the detail activity for it. The base
 * constructor seeds the server with every substitute request declined. Archived reads from the
 * archived section, so assertions on it expect the action to have moved the job there.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using GarteBex.Droid;
using GarteBex.Mobile;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// Claiming, not claiming and cancelling a job from its detail screen, through the host against the server
    /// replacement on a free loopback port, logged in by a stored login.
    /// </summary>
    [Collection("App")]
    public class ClaimCancelTests : HostTest
    {
        public ClaimCancelTests() : base(NoPendingSubstituteRequests) { }

        /// <summary>
        /// Waits for the current contractor before fetching the list. Single throws unless exactly
        /// one of the section's first 30 jobs has the id, which fails the test before any tapping.
        /// The trailing "wait 0" command runs before the caller reads or taps the screen.
        /// </summary>
        private void OpenJob(JobSection section, int id)
        {
            StoreLogin("complete@example.com");
            host.Start();
            ContractorManager.Instance.GetCurrentContractor().Wait();
            var job = GarteBexRestService.Instance.GetJobs(section, 30).Wait().Single(j => j.Id == id);
            host.Foreground.StartActivity(JobDetailActivity.CreateIntent(host.Foreground, job, true));
            host.Execute("wait 0");
        }

        /// <summary>
        /// Returns null when the job is not among the first 30 archived jobs, so reading its data
        /// in an assertion then throws instead of failing an Assert.
        /// </summary>
        private Job Archived(int id) => GarteBexRestService.Instance.GetJobs(JobSection.Archived, 30).Wait().SingleOrDefault(j => j.Id == id);

        [Fact]
        public void A11_ClaimingWithAPayoutPreference_AndNotClaimingAnother_MoveBothOutOfDeclarable()
        {
            OpenJob(JobSection.Declarable, 132);
            Assert.Contains("ClaimButton                        Button \"ClaimJob_AcceptButtonText\"", host.Execute("screen"));
            host.Execute("tap ClaimButton");
            // Submit stays disabled until a payout preference is chosen, which the next check
            // supplies.
            Assert.Contains("SubmitButton                       Button \"ClaimJob_SubmitButtonText\"  (disabled)", host.Execute("screen"));
            host.Execute("check AfterClientPaidRadioButton");
            host.Execute("tap SubmitButton");

            // Leaving the detail activity marks the claim as sent. Both the app's archived copy
            // and the server's stored payout preference are then checked.
            Assert.False(host.Foreground is JobDetailActivity);
            Assert.Equal(ClaimStatus.Submitted, Archived(132).ContractorData.ClaimStatus);
            using var client = ServerClient("complete@example.com");
            Assert.Contains("\"payoutPreference\":\"after_client_paid_invoice\"", client.GetStringAsync("/v2/jobs/132").Result);

            var job = GarteBexRestService.Instance.GetJobs(JobSection.Declarable, 30).Wait().Single(j => j.Id == 134);
            host.Foreground.StartActivity(JobDetailActivity.CreateIntent(host.Foreground, job, true));
            host.Execute("wait 0");
            host.Execute("tap DoNotClaimButton");
            host.Execute("tap ClaimJob_DoNotClaimAlertPositiveButton");

            Assert.False(host.Foreground is JobDetailActivity);
            // Not claiming still archives the job, but its claim status stays Unknown.
            Assert.Equal(ClaimStatus.Unknown, Archived(134).ContractorData.ClaimStatus);
            Assert.DoesNotContain(GarteBexRestService.Instance.GetJobs(JobSection.Declarable, 30).Wait(), j => j.Id == 132 || j.Id == 134);

            // 135 is archived with a pending claim: from the list, its detail screen takes the do-not-claim too.
            host.Execute("item TabsRecyclerView 5");
            host.Execute("item RecyclerView 3");
            host.Execute("tap DoNotClaimButton");
            host.Execute("tap ClaimJob_DoNotClaimAlertPositiveButton");
            // On a pending claim, the do-not-claim is recorded as the client cancelling the job,
            // and the row's pending-claim description disappears.
            Assert.Equal(JobStatus.CancelledByClient, Archived(135).JobStatus);
            Assert.DoesNotContain("\"JobTableCell_ActionDescriptionClaimPending\"", host.Execute("screen"));
        }

        [Fact]
        public void A11_CancellingAReadyJob_TakesARemark()
        {
            OpenJob(JobSection.ReadyForExecution, 120);
            host.Execute("tap CancelButton");
            // Submit is disabled until a remark is typed, and cancelling needs a second
            // confirmation. Only after that does the archived job carry a cancel time.
            Assert.Contains("SubmitButton                       Button \"CancelJob_SubmitButton\"  (disabled)", host.Execute("screen"));
            host.Execute("type RemarkEditText I broke my arm.");
            host.Execute("tap SubmitButton");
            host.Execute("tap CancelJob_ConfirmPositive");

            Assert.False(host.Foreground is JobDetailActivity);
            Assert.NotNull(Archived(120).ContractorData.CancelledAt);
        }
    }
}
