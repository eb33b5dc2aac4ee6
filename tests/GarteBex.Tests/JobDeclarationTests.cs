/*
 * Declares hours, declares a no-show and checks a client's counter-declaration through the host,
 * starting from the declarable tab of the jobs screen. Open stores a login, starts the app, then
 * taps the fourth tab and a row. Going by the ids checked afterwards, row 1 is job 130, row 2 is
 * 133 and row 3 is 131. Stored reads a job back through the app's REST service. Declarable
 * searches the first 50 declarable jobs, which lets a test show that a sent declaration took the
 * job off that list.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using GarteBex.Droid;
using GarteBex.Mobile;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// Declaring hours through the host, logged in by a stored login, from the jobs screen's declarable tab, against the
    /// server replacement.
    /// </summary>
    [Collection("App")]
    public class JobDeclarationTests : HostTest
    {
        public JobDeclarationTests() : base(NoPendingSubstituteRequests)
        {
        }

        /// <summary>Starts the app logged in and opens item N of the declarable tab.</summary>
        private void Open(int item)
        {
            StoreLogin("complete@example.com");
            host.Start();
            host.Execute("item TabsRecyclerView 4");
            host.Execute($"item RecyclerView {item}");
        }

        private static Job Stored(int jobId) => GarteBexRestService.Instance.GetJob(jobId).Wait();

        private static bool Declarable(int jobId) => GarteBexRestService.Instance.GetJobs(JobSection.Declarable, 50).Wait().Any(j => j.Id == jobId);

        [Fact]
        public void Declare_WithHoursExpensesReviewAndPayout_IsStored_AndTheJobLeavesTheDeclarableList()
        {
            Open(1);
            // Yesterday's date, typed into the date picker, so the declared shift lies in the
            // past.
            var day = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            Assert.Matches(@"PayoutAfterClientPaidInvoiceRadioButton +RadioButton ""JobDeclaration_PayoutPreferenceAfterClientPaidInvoiceButton""", host.Execute("screen"));
            Assert.Contains("[browser] https://www.shiftapp.example/deed-of-assignment", Printed("tap PayoutPreferenceWithinDaysGuaranteeSubTextView"));
            var title = (ISpanned)host.Foreground.FindViewById<TextView>(Resource.Id.AdditionalExpensesAmountTitleTextView).TextFormatted;
            // The title must hold exactly one TextAppearanceSpan, and the text it covers must be
            // the VAT resource key.
            var smaller = title.GetSpans(0, title.Length(), Java.Lang.Class.FromType(typeof(TextAppearanceSpan))).Single();
            Assert.Equal("Declaration_AdditionalExpensesVat", title.ToString()[title.GetSpanStart(smaller)..title.GetSpanEnd(smaller)]);

            // The end date is submitted at the picker's default. From 17:15 to 23:30 is 375
            // minutes, and less the 45-minute break that gives the 330 checked below. Typing 12
            // and 50 into the two amount parts gives 1250 in minor units.
            Run("tap StartAtDateTextView", $"type DatePicker {day}", "tap SubmitButton", "type TimePicker 17:15", "tap SubmitButton",
                "tap EndAtDateTextView", "tap SubmitButton", "type TimePicker 23:30", "tap SubmitButton",
                "tap BreakTimeTextView", "type MinutesNumberPicker 45", "tap SubmitButton",
                "check AdditionalExpensesSwitch", "type AdditionalExpensesAmountIntegralPartEditText 12",
                "type AdditionalExpensesAmountFractionalPartEditText 50", "type AdditionalExpensesRemarkEditText Parking",
                "type ReviewScoreStarView 4", "tap PayoutAfterClientPaidInvoiceRadioButton", "tap SubmitButton");

            Assert.IsNotType<JobDeclarationActivity>(host.Foreground);
            var declaration = Stored(130).Declaration;
            // 17.25 hours after midnight is 17:15 on the previous day.
            Assert.Equal(DateTime.Today.AddDays(-1).AddHours(17.25), declaration.StartedAt.Value.LocalDateTime);
            Assert.Equal(45, declaration.BreakDuration);
            Assert.Equal(330, declaration.TotalMinutes);
            Assert.Equal(1250, declaration.AdditionalExpenses.Amount.Value);
            Assert.Equal("Parking", declaration.AdditionalExpenses.Remark);
            Assert.Equal(PayoutPreference.AfterClientPaidInvoice, declaration.PayoutContract.Preference);
            Assert.False(Declarable(130));
        }

        [Fact]
        public void Declare_ANoShow_IsStored_AndTheJobLeavesTheDeclarableList()
        {
            Open(2);

            host.Execute("check NoShowSwitch");
            // With no-show on, the start date field is gone, so no times are asked before
            // submitting.
            Assert.DoesNotContain("StartAtDateTextView", host.Execute("screen"));
            host.Execute("tap SubmitButton");

            Assert.Equal(Discriminator.Contractor, Stored(133).NoShow.By);
            Assert.False(Declarable(133));
        }

        [Fact]
        public void Declare_AnExpenseWithoutItsRemark_ShowsTheMessage_AndCannotBeSent()
        {
            Open(1);
            host.Execute("type ReviewScoreStarView 4");
            host.Execute("tap PayoutAfterClientPaidInvoiceRadioButton");
            host.Execute("check AdditionalExpensesSwitch");
            host.Execute("type AdditionalExpensesAmountIntegralPartEditText 12");

            var screen = host.Execute("screen");
            Assert.Contains("AdditionalExpensesRemarkErrorTextView", screen);
            // An amount without a remark shows the remark error and disables submit until the
            // remark is typed.
            Assert.Matches(@"SubmitButton +DefaultButton ""JobDeclaration_SubmitButton"" +\(disabled\)", screen);

            host.Execute("type AdditionalExpensesRemarkEditText Parking");
            screen = host.Execute("screen");
            Assert.DoesNotContain("AdditionalExpensesRemarkErrorTextView", screen);
            Assert.DoesNotContain("(disabled)", screen);

            host.Execute("tap PayoutPreferenceWithinDaysGuaranteeRadioButton");
            host.Execute("tap CancelButton");
            // Choosing the within-days guarantee and then tapping cancel leaves submit disabled,
            // though the other fields are still filled.
            Assert.Matches(@"SubmitButton +DefaultButton ""JobDeclaration_SubmitButton"" +\(disabled\)", host.Execute("screen"));
        }

        [Fact]
        public void CheckDeclaration_Accept_AcceptsTheClientsCounterDeclaration()
        {
            Open(3);
            // The client's counter-declaration text is shown before the contractor accepts it.
            Assert.Contains("\"You left at 14:00.\"", host.Execute("screen"));

            host.Execute("tap AcceptButton");

            Assert.IsNotType<JobCheckDeclarationActivity>(host.Foreground);
            Assert.Equal(DeclarationStatus.Accepted, Stored(131).ClientData.DeclarationStatus);
            Assert.False(Declarable(131));
        }

        [Fact]
        public void CheckDeclaration_Decline_OffersToCallTheClient()
        {
            Open(3);
            host.Execute("tap DeclineButton");
            Assert.Contains("sheet JobCallClientFragment", host.Execute("screen"));

            Assert.Contains("[browser] tel:0031101234567", Printed("tap CallClientButton"));
            Assert.Equal(DeclarationStatus.Declined, Stored(131).ClientData.DeclarationStatus);
        }
    }
}
