/*
 * Tests the profile screen reached from the jobs screen, with the app started on a stored login
 * and no pending substitute requests. The constructor sends console output to a buffer so printed
 * browser links can be checked. It also points the private fields of the process-wide Dialogs
 * instance at the services the app's start registered, then opens the profile. Dispose undoes
 * these in turn: host, Dialogs fields, console and the static night mode, so the next test starts
 * from the same global state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Akavache;
using AndroidHost;
using AndroidX.AppCompat.App;
using GarteBex.Droid;
using GarteBex.Mobile;
using Pririrex.Dialogs;
using Splat;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// The profile, opened from the jobs screen by the profile button, logged in as complete@example.com (stored login),
    /// against the server replacement, each time on an empty data folder.
    /// </summary>
    [Collection("App")]
    public class ProfileTests : HostTest
    {
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter printed = new StringWriter();
        /// <summary>
        /// Every private instance field of Dialogs; heldDialogsServices keeps their values at the
        /// same index, so the two arrays pair up by position.
        /// </summary>
        private readonly FieldInfo[] dialogsServices = typeof(Dialogs).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
        private readonly object[] heldDialogsServices;

        public ProfileTests() : base(NoPendingSubstituteRequests)
        {
            // Browser opens are printed, which lets the test check links via this buffer.
            Console.SetOut(printed);
            StoreLogin("complete@example.com");
            host.Start();
            // Dialogs.Instance is made once a process: another test's recording alerts and HUD may hold it. Here it shows
            // the app's own, which its start registered, as in the app's process.
            heldDialogsServices = dialogsServices.Select(f => f.GetValue(Dialogs.Instance)).ToArray();
            foreach (var field in dialogsServices)
                field.SetValue(Dialogs.Instance, Locator.Current.GetService(field.FieldType));
            // Every test begins on the profile screen.
            host.Execute("tap MyProfileImageView");
        }

        public override void Dispose()
        {
            base.Dispose();
            for (var i = 0; i < dialogsServices.Length; i++)
                dialogsServices[i].SetValue(Dialogs.Instance, heldDialogsServices[i]);
            Console.SetOut(console);
            // DefaultNightMode is static, and the theme test sets it to yes, so it is reset to
            // follow the system.
            AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightFollowSystem;
        }

        [Fact]
        public void Profile_ShowsTheServersData_UploadsAPhoto_PrintsLinks_AndKeepsThemeAndLanguage()
        {
            var screen = host.Execute("screen");
            Assert.IsType<MyProfileActivity>(host.Foreground);
            Assert.Contains("\"Eva de Vries\"", screen);
            Assert.Contains("rating 4.5/5", screen);
            Assert.Contains("\"96%\"", screen);
            Assert.Contains("LogOutButton                       DefaultButton \"MyProfile_LogOut\"", screen);

            host.Execute("tap ContractorImageView");
            host.Execute("tap Global_PickFromLibrary");
            // After picking from the library, the image points at an upload on the loopback
            // server, whose port varies, hence the pattern.
            Assert.Matches("ContractorImageView .*image \"http://127.0.0.1:\\d+/v2/images/1-", host.Execute("screen"));

            host.Execute("tap OpenReviewsButton");
            Assert.Contains("\"Great with our guests.\"", host.Execute("screen"));
            host.Execute("back");
            host.Execute("tap FavoriteClientsButton");
            Assert.Contains("\"Harbour Brasserie\"", host.Execute("screen"));
            host.Execute("back");
            host.Execute("item ExternalLinksRecyclerView 1");
            // Single requires the success message exactly once, both in the tap's output and on
            // the screen, so a doubled message fails.
            Assert.Single(Regex.Matches(host.Execute("tap SubmitButton"), "MyProfileKlusCV_SuccessMessage"));
            Assert.Single(Regex.Matches(host.Execute("screen"), "MyProfileKlusCV_SuccessMessage"));
            host.Execute("tap InvoicesButton");
            host.Execute("item ExternalLinksRecyclerView 2");
            // The whole buffer is searched because both the invoices button and the second link
            // print a browser line.
            Assert.Contains("[browser] https://www.shiftapp.example/invoices?contractor=1", printed.ToString());
            Assert.Contains("[browser] https://training.shiftapp.example/svh?contractor=1", printed.ToString());

            host.Execute("tap DarkThemeButton");
            host.Execute("tap Global_On");
            // Choosing the theme leaves the profile for the jobs screen, which is why the profile
            // is reopened before the language is changed.
            Assert.IsType<JobsActivity>(host.Foreground);
            Assert.Equal(AppCompatDelegate.ModeNightYes, AppCompatDelegate.DefaultNightMode);
            host.Execute("tap MyProfileImageView");
            host.Execute("tap LanguageButton");
            host.Execute("tap Nederlands");
            Assert.Equal(LanguageIdentifier.Dutch, LocalizationManager.Instance.ActiveLanguage.Identifier);
            // The language choice also leaves the profile; reopening it shows that both choices
            // were kept.
            host.Execute("tap MyProfileImageView");
            screen = host.Execute("screen");
            Assert.Contains("DarkThemeTextView                  TextView \"Global_On\"", screen);
            Assert.Contains("LanguageTextView                   TextView \"Nederlands\"", screen);
        }

        [Fact]
        public void Edits_AreSavedAndShowOnReopening_AndInvalidValuesGetTheAppsAnswer()
        {
            host.Execute("tap PersonalInformationButton");
            host.Execute("type FirstNameEditText Eva-Maria");
            host.Execute("tap SubmitButton");
            Assert.Contains("\"Eva-Maria de Vries\"", host.Execute("screen"));
            host.Execute("tap PersonalInformationButton");
            Assert.Contains("FirstNameEditText                  DefaultEditText \"Eva-Maria\"", host.Execute("screen"));
            host.Execute("back");

            host.Execute("tap AddressInformationButton");
            host.Execute("type PostalCodeEditText 12345");
            // An invalid postal code keeps submit disabled, which the host reports on the tap.
            Assert.Contains("SubmitButton is disabled", host.Execute("tap SubmitButton"));
            host.Execute("type PostalCodeEditText 3511AZ");
            host.Execute("type HouseNumberEditText 158");
            // The lookup waits for 600 ms without typing.
            Thread.Sleep(800);
            host.Execute("tap SubmitButton");
            host.Execute("tap AddressInformationButton");
            Assert.Contains("StreetEditText                     DefaultEditText \"Oudegracht\"", host.Execute("screen"));
            host.Execute("back");

            host.Execute("tap BusinessInformationButton");
            host.Execute("tap SmallBusinessSchemeButton");
            Assert.Contains("SubmitButton is disabled", host.Execute("tap SubmitButton"));
            host.Execute("check OfficialCheckBox");
            host.Execute("check NoVatCheckBox");
            host.Execute("check ThreeYearNoChangeCheckBox");
            host.Execute("tap SmallBusinessSchemeStartDateEditText");
            host.Execute("type DatePicker 2027-01-01");
            host.Execute("tap SubmitButton");
            host.Execute("tap SubmitButton");
            // The saved start date comes back on the screen written as day-month-year.
            Assert.Contains("SmallBusinessSchemeEditText        DefaultEditText \"01-01-2027\"", host.Execute("screen"));
            host.Execute("back");

            host.Execute("tap ChangePasswordButton");
            Assert.Contains("hint \"MyProfileChangePassword_CurrentPassword\"", host.Execute("screen"));
            host.Execute("type CurrentPasswordEditText wrong");
            host.Execute("type NewPasswordEditText NewSecret1!");
            host.Execute("type ConfirmNewPasswordEditText NewSecret1!");
            host.Execute("tap SubmitButton");
            // A wrong current password shows the mismatch alert, which must be dismissed with Ok
            // before retrying.
            Assert.Contains("MyProfileChangePassword_PasswordMismatch", host.Execute("screen"));
            host.Execute("tap Ok");
            host.Execute("type CurrentPasswordEditText Secret123!");
            host.Execute("tap SubmitButton");
            // The stored login in the secure cache now carries the new password.
            Assert.Equal("NewSecret1!", BlobCache.Secure.GetLoginAsync().Wait().Password);

            host.Execute("tap DeleteAccountButton");
            Assert.Contains("SubmitButton is disabled", host.Execute("tap SubmitButton"));
            // The validation text is read from the view itself, since the tap's output only says
            // the button is disabled.
            var sheet = ((AndroidX.Fragment.App.FragmentActivity)host.Foreground).SupportFragmentManager.Fragments.OfType<MyProfileDeleteAccountFragment>().Single();
            Assert.StartsWith("Reason is required", sheet.View.FindViewById<DefaultEditText>(Resource.Id.ReasonEditText).ValidationText);
            host.Execute("type ReasonEditText Moving abroad");
            host.Execute("tap SubmitButton");
            host.Execute("tap MyProfileDeleteAccount_TitleLabel");
            // Once the deletion is confirmed, only the start screen is left.
            Assert.IsType<StartActivity>(Assert.Single(host.Activities));
        }

        [Fact]
        public void LogOut_GoesToTheStartScreen_AndTheNextStartShowsIt()
        {
            host.Execute("tap LogOutButton");
            host.Execute("tap MyProfile_LogOut");
            Assert.IsType<StartActivity>(Assert.Single(host.Activities));
            OpenLogin();
            // The login error must show exactly once, in the tap's output and on the screen alike.
            Assert.Single(Regex.Matches(LogIn("complete@example.com", "wrong"), "Login_LoginCommandExceptionUnauthorized"));
            Assert.Single(Regex.Matches(host.Execute("screen"), "Login_LoginCommandExceptionUnauthorized"));

            host.Dispose();
            // A new host stands in for a new process; logging out removed the stored login, so it
            // opens on the start screen.
            host = new Host();
            host.Start();
            Assert.IsType<StartActivity>(Assert.Single(host.Activities));
        }
    }
}
