/*
 * Drives the app as a user would: a test may first store a login, then starts the host and either
 * checks which activities are open or sends text commands through host.Execute, where "tap"
 * followed by a view id presses that view and "screen" returns a text dump of the current screen
 * that the asserts search by activity name and view id.
 */
using System;
using System.Linq;
using GarteBex.Droid;
using GarteBex.Mobile;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// The app started through the host, as a user starts it, each time on an empty data folder and
    /// with the server replacement on a free loopback port.
    /// </summary>
    [Collection("App")]
    public class AppStartTests : HostTest
    {
        [Theory]
        [InlineData(false, typeof(StartActivity))]
        [InlineData(true, typeof(JobsActivity))]
        public void Start_GoesFromTheSplashToTheStartScreen_OrWithAStoredLoginToTheJobs(bool storedLogin, Type screen)
        {
            // The login is stored before Start so that it is already there when the app picks its
            // first screen.
            if (storedLogin)
                StoreLogin("sam@example.com");

            host.Start();

            // Assert.Single fails if any other activity is still open, so this checks both the
            // screen's type and that it is the only one left.
            Assert.IsType(screen, Assert.Single(host.Activities));
        }

        [Fact]
        public void FirstStart_ShowsTheCountryChoiceWithoutLoginOrRegister()
        {
            host.Start();

            var screen = host.Execute("screen");
            Assert.StartsWith("StartActivity", screen);
            Assert.Contains("SelectCountryEditText", screen);
            Assert.DoesNotContain("LoginButton", screen);
        }

        [Fact]
        public void ChoosingACountry_ShowsLoginAndRegister_AndMakesItTheActiveCountry()
        {
            host.Start();

            host.Execute("tap SelectCountryEditText");
            host.Execute("tap Country_Belgium");

            var screen = host.Execute("screen");
            Assert.Contains("LoginButton", screen);
            Assert.Contains("RegisterButton", screen);
            Assert.Contains("\"Country_Belgium\"", screen);
            // The choice must reach LocalizationManager too, whose static state is shared with the
            // other tests of the App collection.
            Assert.Equal(CountryIdentifier.Belgium, LocalizationManager.Instance.ActiveCountry.Identifier);
        }
    }
}
