/*
 * Runs registration and onboarding through the host and checks the results against what the server
 * then reports. Until advances the app's clock in 100 ms waits, because server answers can come in
 * after the host is idle. Page names the onboarding fragment in front. Me asks the server
 * directly, with a seeded password, to confirm what the app saved. StartRegister and
 * OpenOnboarding bring the app to the first screen under test.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using AndroidX.Fragment.App;
using GarteBex.Droid;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// Register and onboarding on the host, against the server replacement, each time on an empty data folder.
    /// </summary>
    [Collection("App")]
    public class RegisterOnboardingTests : HostTest
    {
        /// <summary>Lets the app's clock run until the condition holds (50 steps at most): an answer from the server can come
        /// after the host has gone quiet.</summary>
        private void Until(Func<bool> condition)
        {
            // At most 50 waits of 100 ms, which is five seconds of app clock; on timeout it just
            // returns, and the caller's assertion reports the failure.
            for (var i = 0; i < 50 && !condition(); i++)
                host.Execute("wait 100");
        }

        /// <summary>The onboarding page in front, e.g. "Bsn" for OnboardingBsnFragment.</summary>
        private string Page() => ((FragmentActivity)host.Foreground).SupportFragmentManager.Fragments
            .Single(f => !(f is DialogFragment)).GetType().Name.Replace("Onboarding", "").Replace("Fragment", "");

        /// <summary>The server's answer to GET /me (or a POST with a body) for a seeded password.</summary>
        private JsonNode Me(string email, string update = null)
        {
            // The client is disposed when Me returns, after the answer has been read in full.
            using var http = ServerClient(email);
            // Without update this is a GET of the account; with it, the JSON text is posted to the
            // update endpoint.
            var answer = update == null ? http.GetAsync("/v2/me")
                : http.PostAsync("/v2/me/_update", new StringContent(update, Encoding.UTF8, "application/json"));
            return JsonNode.Parse(answer.Result.Content.ReadAsStringAsync().Result);
        }

        private void StartRegister(string email, bool agree)
        {
            host.Start();
            // The agreement box is only checked when agree is true, so the second register case
            // leaves it unchecked.
            Run("tap SelectCountryEditText", "tap Country_Netherlands", "tap RegisterButton",
                "type EmailAddressEditText " + email, "type PasswordEditText Secret123!", agree ? "check AgreementCheckBox" : "");
        }

        /// <summary>Logs in as the seeded new contractor in the Netherlands and taps "complete your profile" on the jobs screen.</summary>
        private void OpenOnboarding()
        {
            host.Start();
            OpenLogin();
            LogIn("new@example.com", "Secret123!");
            // The jobs screen loads after the login, so the test waits for the complete-profile
            // button before tapping it.
            Until(() => host.Execute("screen").Contains("CompleteProfileButton"));
            host.Execute("tap CompleteProfileButton");
        }

        [Fact]
        public void Register_ThenJobPreferences_ReachesRegisterComplete_ThenTheJobs()
        {
            StartRegister("fresh@example.com", true);
            Assert.Contains("SubmitButton                       DefaultButton \"Register_SubmitButton\"", host.Execute("screen"));
            Assert.Contains("[browser] https://www.shiftapp.example/agreement", Printed("tap AgreementTextView"));
            host.Execute("tap SubmitButton");
            Until(() => host.Foreground is RegisterJobPreferencesActivity);
            Run("item BranchesRecyclerView 1", "tap SubmitButton");
            Until(() => host.Foreground is RegisterCompleteActivity);
            Assert.IsType<RegisterCompleteActivity>(host.Foreground);

            host.Execute("tap ShowJobsButton");

            Assert.IsType<JobsActivity>(Assert.Single(host.Activities));
            // The branch picked earlier saved job title ids 1 and 2 on the server for the new
            // account.
            Assert.Equal("[1,2]", Me("fresh@example.com")["jobTitleIds"].ToJsonString());
        }

        [Theory]
        [InlineData("new@example.com", true, "Register_RegisterCommandExceptionEmailAlreadyExists")]
        [InlineData("fresh@example.com", false, "SubmitButton is disabled")]
        public void Register_AKnownEmailShowsTheError_AndNoAgreementKeepsTheButtonDisabled(string email, bool agree, string said)
        {
            StartRegister(email, agree);

            Assert.Contains(said, host.Execute("tap SubmitButton"));
            Assert.IsType<RegisterActivity>(host.Foreground);
        }

        [Fact]
        public void Onboarding_InTheNetherlands_SavesEachStepInTheCoresOrder_AndCompletesTheProfile()
        {
            OpenOnboarding();
            var pages = Page();
            // Step remembers the page, runs the commands and waits for another page. If the page
            // never changes, the same name is added again and the final comparison fails.
            void Step(params string[] commands)
            {
                var page = Page();
                Run(commands);
                Until(() => Page() != page);
                pages += " " + Page();
            }

            Step("tap BirthDateEditText", "type DatePicker 1995-03-04", "tap SubmitButton", "tap PhoneNumberCountryEditText",
                "tap Netherlands (+31)", "type PhoneNumberEditText 0612345678", "tap EducationEditText", "item dialog 2", "tap SubmitButton");
            // Typed outside Step, because submit has to wait until the lookup has filled in the
            // street.
            Run("type PostalCodeEditText 3511AZ", "type HouseNumberEditText 158");
            // The street and city come from the address lookup, 600 ms after the last key.
            Until(() => host.Execute("screen").Contains("\"Oudegracht\""));
            Step("tap SubmitButton");
            Step("type CountryCodeEditText NL", "type ChecksumEditText 91", "tap ABN AMRO", "type BankAccountNumberEditText 0417164300", "tap SubmitButton");
            Step("type BsnNumberEditText 123456782", "check AgreementCheckBox", "tap SubmitButton");
            Step("type VatNumberEditText NL000099998B57", "tap SubmitButton");
            Step("type CocEditText 12345678", "tap SubmitButton");
            Assert.Contains("hint \"OnboardingWorkExperience_Placeholder\"", host.Execute("screen"));
            Step("type WorkExperienceEditText Two years in a bakery.", "tap SubmitButton");
            // The photo sheet's library choice hands the media picker's picture to the page's upload.
            var photo = ((FragmentActivity)host.Foreground).SupportFragmentManager.Fragments.OfType<OnboardingPhotoFragment>().Single();
            Run("tap UploadButton", "tap Global_PickFromLibrary");
            Until(() => photo.ViewModel.ImageUrl != null);
            Step("tap SubmitButton");
            // The pages match the Netherlands order that OnboardingTests derives from the
            // onboarding managers.
            Assert.Equal("PersonalInformation AddressInformation PayoutPreference Bsn VatNumber Coc WorkExperience Photo Completed", pages);
            Assert.Contains("TextTextView                       TextView \"OnboardingCompleted_TextLabel\"", host.Execute("screen"));

            host.Execute("tap SubmitButton");

            Assert.IsType<JobsActivity>(host.Foreground);
            var me = Me("new@example.com");
            // The fields are joined into one string so that a mismatch shows all of them at once.
            Assert.Equal("1995-03-04 Oudegracht NL91ABNA0417164300 123456782 NL000099998B57 12345678 Two years in a bakery. true",
                $"{me["birthDate"]} {me["address"]["street"]} {me["payoutNumber"]} {me["bsn"]} {me["vatNumber"]} {me["cocNumber"]} {me["workExperience"]} {me["onboardingCompleted"]}");
        }

        [Fact]
        public void Onboarding_AnInvalidIbanOrBsn_KeepsTheStep()
        {
            // Personal and address data are saved through the server first, so onboarding opens at
            // the payout step, as the check below confirms.
            Me("new@example.com", "{\"personalInformation\":{\"birthDate\":\"1995-03-04\",\"phoneNumber\":\"+31612345678\"},"
                + "\"addressInformation\":{\"street\":\"Oudegracht\",\"houseNumber\":\"158\",\"postalCode\":\"3511 AZ\",\"city\":\"Utrecht\"}}");
            OpenOnboarding();

            Run("type CountryCodeEditText NL", "type ChecksumEditText 92", "tap ABN AMRO", "type BankAccountNumberEditText 0417164300");
            // A wrong IBAN checksum keeps submit disabled and the payout page in front.
            Assert.Contains("SubmitButton is disabled", host.Execute("tap SubmitButton"));
            Assert.Equal("PayoutPreference", Page());

            Run("type ChecksumEditText 91", "tap ABN AMRO", "tap SubmitButton");
            Until(() => Page() == "Bsn");
            // A BSN the app rejects keeps submit disabled, even with the agreement checked.
            Run("type BsnNumberEditText 123456789", "check AgreementCheckBox");
            Assert.Contains("SubmitButton is disabled", host.Execute("tap SubmitButton"));
            Assert.Equal("Bsn", Page());
        }
    }
}
