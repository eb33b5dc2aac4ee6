/*
 * Drives login and password reset through the host, starting each test from an empty app and
 * reading the server's printed mails from a redirected console. The constructor points Console.Out
 * at a buffer and Dispose puts the original back, so the buffer holds everything printed during
 * one test. Restart throws the host away and builds a new one, so a second start sees what the
 * first one stored. Each test calls host.Start, then OpenLogin, before typing into the login
 * screens.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using AndroidHost;
using GarteBex.Droid;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// Logging in, and asking for and using a password reset, through the host from the app's start, against the server
    /// replacement on a free loopback port (whose printed mails are read for the reset link), on an empty data folder.
    /// </summary>
    [Collection("App")]
    public class LoginTests : HostTest
    {
        /// <summary>
        /// Console.Out is process-wide, so the writer in place before the test is kept here to be
        /// restored; otherwise later tests would keep printing into this buffer.
        /// </summary>
        private readonly TextWriter console = Console.Out;
        /// <summary>
        /// Collects everything printed during the test; the reset test scans it for the mailed
        /// link's hash.
        /// </summary>
        private readonly StringWriter mails = new StringWriter();

        public LoginTests()
        {
            // The synchronized wrapper lets prints from more than one thread land in the buffer
            // without corrupting it.
            Console.SetOut(TextWriter.Synchronized(mails));
        }

        public override void Dispose()
        {
            base.Dispose();
            // Restored only after the base teardown, so anything printed during that teardown
            // still goes to the buffer.
            Console.SetOut(console);
        }

        private void Restart(Intent launch = null)
        {
            // Disposing and recreating the host stands in for a new process start, while the data
            // stored by the first host stays for the second.
            host.Dispose();
            host = new Host();
            host.Start(launch);
        }

        [Fact]
        public void LoggingIn_ShowsTheJobsFromTheServer_AndTheNextStartGoesStraightToThem()
        {
            host.Start();
            OpenLogin();
            var login = host.Execute("screen");
            Assert.Contains("hint \"Global_PasswordLabel\"", login);
            Assert.Contains("SubmitButton                       DefaultButton \"Login_LoginButtonTitle\"", login);
            LogIn("queued@example.com", "Secret123!");

            Assert.IsType<JobsActivity>(host.Foreground);
            // The first load of the jobs may still be under way.
            var screen = host.Execute("screen");
            // Re-reads the screen up to 20 times and stops as soon as the job shows; the assertion
            // below fails if it never does.
            for (var i = 0; i < 20 && !screen.Contains("\"Order picker early shift\""); i++)
                screen = host.Execute("screen");
            Assert.Contains("\"Order picker early shift\"", screen);
            // A contractor in the queue sees the jobs under the queued notice.
            Assert.Contains("QueuedLinearLayout", screen);

            Restart();
            // A single activity shows the second start went straight to the jobs, with no login
            // screen beneath them.
            Assert.IsType<JobsActivity>(Assert.Single(host.Activities));
        }

        [Fact]
        public void AWrongPassword_ShowsTheLoginError()
        {
            host.Start();
            OpenLogin();

            Assert.Contains("[banner] Login_LoginCommandExceptionUnauthorized", LogIn("sam@example.com", "wrong"));
            Assert.IsType<LoginActivity>(host.Foreground);
        }

        [Theory]
        [InlineData("sam@example.com", "ForgotPassword_SuccesMessage")]
        [InlineData("nobody@example.com", "ForgotPassword_ForgotPasswordCommandExceptionContractorNotFound")]
        public void ForgotPassword_ShowsTheSuccessBanner_OrForAnUnknownAddressTheError(string email, string banner)
        {
            host.Start();
            OpenLogin();
            host.Execute("tap ForgotPasswordButton");
            host.Execute("type EmailAddressEditText " + email);

            Assert.Contains("[banner] " + banner, host.Execute("tap SubmitButton"));
        }

        [Fact]
        public void TheResetLink_SetsThePasswordThatTheNextLoginUses()
        {
            host.Start();
            OpenLogin();
            host.Execute("tap ForgotPasswordButton");
            host.Execute("type EmailAddressEditText sam@example.com");
            host.Execute("tap SubmitButton");
            var hash = Regex.Match(mails.ToString(), @"type=update_password hash=(\w+)").Groups[1].Value;

            // Starts again with a VIEW intent carrying the link, as if it were opened from the
            // mail.
            Restart(new Intent(Intent.ActionView, Android.Net.Uri.Parse("gartebex://open?type=update_password&hash=" + hash)));
            host.Execute("type NewPasswordEditText NewSecret9");
            host.Execute("type ConfirmNewPasswordEditText NewSecret9");
            Assert.Contains("[banner] ResetPassword_SuccesMessage", host.Execute("tap SubmitButton"));

            // The old password is now refused, which shows the reset really replaced it.
            Assert.Contains("[banner] Login_LoginCommandExceptionUnauthorized", LogIn("sam@example.com", "Secret123!"));
            LogIn("sam@example.com", "NewSecret9");
            Assert.IsType<JobsActivity>(host.Foreground);
        }
    }
}
