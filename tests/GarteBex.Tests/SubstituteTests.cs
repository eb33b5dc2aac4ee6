/*
 * Drives substitution flows through the host with text commands (tap, type, item, screen, wait)
 * against the server replacement, then reads back from the server through GarteBexRestService what
 * changed. Each test starts the host after storing a login, then either opens a job from the
 * ready-for-execution section or begins on the screen the app shows first. The server's state is
 * checked through Ready, where a null job means it has left that section.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using GarteBex.Droid;
using GarteBex.Mobile;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// Substitutes through the host against the server replacement on a free loopback port, logged in by a stored
    /// login as Eva, whom Sam's seeded requests sr-1 (job 122) and sr-2 (job 123) ask to take over; Noah applied to
    /// substitute for her job 124.
    /// </summary>
    [Collection("App")]
    public class SubstituteTests : HostTest
    {
        /// <summary>
        /// The login is stored before the host starts, and the current contractor is loaded before
        /// any command, so the first screen is built for a logged-in contractor.
        /// </summary>
        private void Start()
        {
            StoreLogin("complete@example.com");
            host.Start();
            ContractorManager.Instance.GetCurrentContractor().Wait();
            host.Execute("wait 0");
        }

        /// <summary>
        /// Job detail is opened on the job as the server currently lists it; if the id is not in
        /// the list, Ready gives null to the intent.
        /// </summary>
        private void OpenJob(int id)
        {
            Start();
            host.Foreground.StartActivity(JobDetailActivity.CreateIntent(host.Foreground, Ready(id), true));
            host.Execute("wait 0");
        }

        /// <summary>
        /// The job with the given id in the ready-for-execution section, or null when absent;
        /// SingleOrDefault throws if the id appears twice.
        /// </summary>
        private Job Ready(int id) => GarteBexRestService.Instance.GetJobs(JobSection.ReadyForExecution, 30).Wait().SingleOrDefault(j => j.Id == id);

        [Fact]
        public void A12_RequestingANamedSubstitute_SendsTheirDetails()
        {
            OpenJob(120);
            host.Execute("tap SubstituteButton");
            host.Execute("type FirstNameEditText Sam");
            host.Execute("type LastNameEditText Jansen");
            host.Execute("type PhoneNumberEditText +31612345678");
            host.Execute("type EmailAddressEditText sam@example.com");
            host.Execute("type RemarkEditText I am moving that week.");
            host.Execute("tap SubmitButton");

            // Fetched again from the server, so the request is checked as stored there, not as the
            // screen shows it.
            var request = Ready(120).SourceSubstituteRequest;
            Assert.Equal(SubstituteRequestStatus.Pending, request.Status);
            Assert.Equal("sam@example.com", request.TargetContractor.EmailAddress);
            Assert.Contains("DeleteSubstituteRequestButton", host.Execute("screen"));
        }

        [Fact]
        public void A12_AskingThroughThePlatform_ThenDeletingIt()
        {
            OpenJob(121);
            host.Execute("tap SubstituteThroughGarteBexButton");
            host.Execute("tap SubmitButton");
            host.Execute("tap SubstituteThroughGarteBex_ConfirmButton");
            // Confirming gives the job a substitute job id; deleting the request must clear it
            // again.
            Assert.NotNull(Ready(121).SubstituteJobId);

            host.Execute("tap DeleteSubstituteThroughGarteBexButton");
            host.Execute("tap SubstituteRequestInfo_ConfirmDeleteButton");
            Assert.Null(Ready(121).SubstituteJobId);
        }

        [Fact]
        public void A12_SelectingAnApplicant_HandsTheJobOver()
        {
            OpenJob(124);
            host.Execute("tap SelectSubstituteButton");
            // The substitutes screen must list the applicant before the first list item's select
            // button is tapped.
            Assert.Contains("ContractorNameAgeTextView          TextView \"Noah (", host.Execute("screen"));
            host.Execute("item SubstitutesRecyclerView 1 SelectSubstituteButton");
            host.Execute("tap SelectSubstituteThroughGarteBex_ConfirmButton");

            // Handing the job over leaves job detail and removes the job from the ready list.
            Assert.False(host.Foreground is JobDetailActivity);
            Assert.Null(Ready(124));
        }

        [Fact]
        public void A12_AcceptingOneRequest_AndDecliningAnother_FromThePendingRequestsScreen()
        {
            Start();
            Assert.IsType<PendingSubstituteRequestsActivity>(host.Foreground);
            host.Execute("tap ViewJobButton");
            host.Execute("tap SubstituteAcceptButton");
            // Printed gives the output of the command; exactly one match means the acceptance
            // message is shown once.
            Assert.Single(Regex.Matches(Printed("tap Global_Accept"), "JobDetail_OnAcceptSubstitutionMessage"));
            Assert.NotNull(Ready(122));

            host.Execute("tap BackButton");
            Assert.IsType<PendingSubstituteRequestsActivity>(host.Foreground);
            host.Execute("tap ViewJobButton");
            host.Execute("tap SubstituteDeclineButton");
            host.Execute("tap JobDetail_DeclineSubstitutionNegativeButton");

            Assert.IsType<JobsActivity>(host.Foreground);
            // After accepting one request and declining the other, no pending requests remain on
            // the server, and the declined job is not in the ready list.
            Assert.Empty(GarteBexRestService.Instance.GetPendingSubstituteRequests().Wait().Items);
            Assert.Null(Ready(123));
        }
    }
}
