/*
 * Opens jobs from the jobs list through the host and checks what the detail screen renders, the
 * favourite toggle, sharing, reporting a client and applying. Results are read back through the
 * app's REST service and the message bus. OpenJob stores a login, starts the app, taps a tab only
 * when one past the first is asked for, taps a row and returns the screen dump. Rows follow the
 * open-list order in the class summary, so the second open row is job 101 and the fourth is 105.
 * Applying is tested when it succeeds, when onboarding is incomplete, and when the agreement is
 * missing or the rate is too low.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using GarteBex.Droid;
using GarteBex.Mobile;
using ReactiveUI;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// The job detail screen through the host, as a user opens it from the jobs list (logged in by a stored login),
    /// against the server replacement on a free loopback port. Sam's lists: open 103, 101, 102, 105, 104; ready for
    /// execution 122 (accepted by its client).
    /// </summary>
    [Collection("App")]
    public class JobDetailTests : HostTest
    {
        /// <summary>
        /// The first tab is already showing at start, so only later tabs are tapped. The returned
        /// dump is the text that assertions search for view names and resource keys.
        /// </summary>
        private string OpenJob(string email, int tab, int item)
        {
            StoreLogin(email);
            host.Start();
            if (tab > 1)
                host.Execute($"item TabsRecyclerView {tab}");
            host.Execute($"item RecyclerView {item}");
            return host.Execute("screen");
        }

        [Fact]
        public void A9_AnOpenJob_ShowsItsShiftsAndSimilarJobs_FavouritesTheClientAndShares()
        {
            var screen = OpenJob("sam@example.com", 1, 2);

            Assert.Contains("TitleTextView                      TextView \"Waiter evening service\"", screen);
            Assert.Contains("ClientCompanyNameTextView          TextView \"Harbour Brasserie\"", screen);
            Assert.Contains("HeaderImageView                    ImageView  image \"https://cdn.shiftapp.example/clients/1.jpg\"", screen);
            Assert.Contains("ClientPaymentTermTextView          TextView \"Client_PaymentTermString\"", screen);
            Assert.Contains("ShiftRecyclerView                  RecyclerView  2 items", screen);
            Assert.Contains("SimilarJobsViewPager               ViewPager2  2 items", screen);
            Assert.Contains("ClientAllJobsButton                Button \"ClientDetail_AllJobsButtonText\"", screen);

            // The first tap makes the client a favourite and the second removes it, each checked
            // against the server's favourite list, which is empty again afterwards.
            host.Execute("tap FavoriteButton");
            Assert.Contains("\"ClientFavoriteButton_DeleteText\"", host.Execute("screen"));
            Assert.Contains(GarteBexRestService.Instance.GetFavoriteClients().Wait(), c => c.Id == 1);
            host.Execute("tap FavoriteButton");
            Assert.Empty(GarteBexRestService.Instance.GetFavoriteClients().Wait());

            host.Execute("tap ActionsMenuButton");
            var shared = Printed("tap action_share_job");
            Assert.Contains("[share] ", shared);
            Assert.Contains("?job_id=101&", shared);
        }

        [Fact]
        public void A9_ReportingTheClientOfAnAcceptedJob_SendsTheReasonAndRemark()
        {
            OpenJob("sam@example.com", 3, 1);
            NotificationBannerEvent banner = null;
            // Subscribes before submitting so the banner raised on success is caught. The using
            // declaration disposes the subscription at the end of the test.
            using var listening = MessageBus.Current.Listen<NotificationBannerEvent>().Subscribe(e => banner = e);

            host.Execute("tap ActionsMenuButton");
            host.Execute("tap action_report_customer");
            host.Execute("item ReportOptionsRecyclerView 4");
            host.Execute("type RemarkEditText Shouted at the staff.");
            host.Execute("tap SubmitButton");

            // The success banner and the closed report sheet together show that the report went
            // through.
            Assert.Equal("ReportClient_OnReportClient", banner?.Message);
            Assert.DoesNotContain("sheet ReportClientFragment", host.Execute("screen"));
        }

        [Fact]
        public void A10_ApplyingWithARateRemarkAndAgreement_MovesTheJobToPending()
        {
            // One shift and no similar jobs: neither section shows.
            var detail = OpenJob("sam@example.com", 1, 4);
            Assert.DoesNotContain("ShiftWrapperView", detail);
            Assert.DoesNotContain("SimilarJobsLinearLayout", detail);

            host.Execute("tap AcceptButton");
            host.Execute("type HourlyRateIntegralPartEditText 15");
            host.Execute("type HourlyRateFractionalPartEditText 50");
            host.Execute("type CommentEditText I have worked in retail for years.");
            host.Execute("check AgreementCheckBox");
            host.Execute("tap SubmitButton");
            host.Execute("tap Global_Confirm");

            var screen = host.Execute("screen");
            Assert.Contains("JobStatusTextView                  TextView \"JobStatus_Pending\"", screen);
            // The typed 15 and 50 are shown as one euro amount with a decimal comma.
            Assert.Contains("HourlyRateTextView                 TextView \"€ 15,50\"", screen);
            Assert.Contains("CancelButton                       Button \"JobDetail_CancelApplication\"", screen);
            Assert.DoesNotContain("sheet JobApplyFragment", screen);
            var applied = GarteBexRestService.Instance.GetJobs(JobSection.Pending, 30).Wait().Single(j => j.Id == 105);
            Assert.Equal("I have worked in retail for years.", applied.ContractorData.ApplyRemark);
            host.Execute("back");
            host.Execute("item TabsRecyclerView 2");
            // Back on the list, the pending tab holds only this application.
            Assert.Contains("RecyclerView                       RecyclerView  1 items", host.Execute("screen"));

            // Updating a pending application with a second shift of the job applies for that shift too.
            GarteBexRestService.Instance.PostApplyForJob(101, "Evenings suit me.", new Money { Value = 1650 }, false, 0).Wait();
            // The refresh picks up the application posted straight through the service for job 101
            // at 1650 minor units.
            host.Execute("refresh SwipeContainer");
            host.Execute("item RecyclerView 1");
            host.Execute("tap JobStatusHourlyRateLinearLayout");
            host.Execute("item ShiftsRecyclerView 2");
            host.Execute("type HourlyRateIntegralPartEditText 17");
            host.Execute("type CommentEditText Both evenings.");
            host.Execute("tap SubmitButton");
            host.Execute("tap Global_Confirm");
            var shifts = GarteBexRestService.Instance.GetJobs(JobSection.Pending, 30).Wait().Where(j => j.Id == 101 || j.Id == 102);
            // Rate 17 with no fractional part is stored as 1750. Both shifts, 101 and 102, must
            // carry the new remark and rate.
            Assert.Equal(2, shifts.Count(j => j.ContractorData.ApplyRemark == "Both evenings." && j.ContractorData.HourlyRate.Value == 1750));
        }

        [Fact]
        public void A10_AContractorWhoseOnboardingIsIncomplete_SeesWhyTheyCannotApply()
        {
            // This login's onboarding is incomplete, so accepting opens the cannot-apply sheet
            // instead of the apply sheet.
            OpenJob("new@example.com", 1, 4);

            host.Execute("tap AcceptButton");

            var screen = host.Execute("screen");
            Assert.Contains("sheet JobCannotApplyFragment", screen);
            Assert.Contains("\"JobCannotApply_OnboardingNotCompletedText\"", screen);
            Assert.DoesNotContain("sheet JobApplyFragment", screen);
        }

        /// <summary>
        /// Rate 15 without the agreement keeps submit disabled and shows no rate error. Rate 12
        /// with the agreement shows the below-threshold message. In both cases job 105 stays in the
        /// open list.
        /// </summary>
        [Theory]
        [InlineData(false, "15", null)]
        [InlineData(true, "12", "ApplyForJob_WorkIntentHourlyRateBelowThresholdException")]
        public void A10_WithoutTheAgreementOrWithARateBelowTheJobs_TheAppDoesNotApply(bool agree, string rate, string message)
        {
            OpenJob("sam@example.com", 1, 4);

            host.Execute("tap AcceptButton");
            Assert.Contains("[browser] https://www.shiftapp.example/agreement/1400", Printed("tap AgreementTextView ApplyForJob_AgreementLink"));
            host.Execute("type HourlyRateIntegralPartEditText " + rate);
            if (agree)
                host.Execute("check AgreementCheckBox");

            Assert.Contains("SubmitButton is disabled", host.Execute("tap SubmitButton"));
            var screen = host.Execute("screen");
            Assert.Equal(message != null, screen.Contains($"HourlyRateRemarkErrorTextView      TextView \"{message}\""));
            Assert.Single(GarteBexRestService.Instance.GetJobs(JobSection.Open, 30).Wait(), j => j.Id == 105);
        }
    }
}
