using System;
using System.Linq;
using System.Reactive.Linq;
using System.Text.Json.Nodes;
using AndroidHost;
using GarteBex.Droid;
using GarteBex.Mobile;
using Newtonsoft.Json;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// Server states and launches through the host, as complete@example.com (stored login): what the server says (maintenance, an
    /// update) and what the app is launched with (a push's extras, a link), each against a seed written for the test.
    /// </summary>
    [Collection("App")]
    public class LinksTests : HostTest
    {
        public override void Dispose()
        {
            base.Dispose();
            // A search link's query stays with the app's open jobs; the next test's app starts without it.
            JobsFilterManager.GetInstanceForSection(JobSection.Open).SearchQuery = string.Empty;
        }

        [Fact]
        public void MaintenanceModeOnTheServer_ShowsTheMaintenanceScreen()
        {
            Start(seed => seed["globalData"]["settings"].AsArray().Single(s => (string)s["identifier"] == "maintenance_mode_enabled")["value"] = "true");

            Assert.IsType<MaintenanceActivity>(Assert.Single(host.Activities));
        }

        [Fact]
        public void AnUpdateAskedForByTheServer_ShowsThePrompt_WhoseButtonOpensTheStore()
        {
            Start(seed => seed["userAgentStatus"] = "upgrade");

            var screen = host.Execute("screen");
            Assert.Contains("sheet AppUpdateModalFragment", screen);
            Assert.Contains("TitleTextView                      DefaultTextView \"AppUpdateModal_TitleLabel\"", screen);
            Assert.Contains("[intent] android.intent.action.VIEW market://details?id=com.gartebex.app", host.Execute("tap AppStoreButton"));
        }

        [Fact]
        public void AnUpdateStatusTheAppDoesNotKnow_IsIgnored_AndTheAppStarts()
        {
            Start(seed => seed["userAgentStatus"] = "sunset");

            var screen = host.Execute("screen");
            Assert.DoesNotContain("AppUpdateModalFragment", screen);
            Assert.DoesNotContain("Global_GenericError", screen);
            Assert.NotEmpty(JobsManager.Instance.GetListForSection(JobSection.Open).Items);
        }

        [Fact]
        public void PushWithAJobId_OpensThatJob()
        {
            Start(launch: "--push identifier=open_job jobId=101");

            Assert.IsType<JobDetailActivity>(host.Foreground);
            Assert.Equal(101, JsonConvert.DeserializeObject<Job>(host.Foreground.Intent.GetStringExtra("job")).Id);
        }

        [Fact]
        public void ResetLink_OpensTheResetPasswordSheet_WithItsHash()
        {
            Start(launch: "gartebex://open?type=update_password&hash=abc123");

            Assert.Contains("sheet ResetPasswordFragment", host.Execute("screen"));
            Assert.Equal("abc123", Assert.IsType<LoginActivity>(host.Foreground).Intent.GetStringExtra("ResetPasswordHash"));
        }

        [Fact]
        public void SearchLink_OpensTheJobsWithItsQuery()
        {
            Start(launch: "gartebex://open?type=search_jobs&search_query=Bartender");

            Assert.IsType<JobsActivity>(host.Foreground);
            Assert.Contains("EditText \"Bartender\"", host.Execute("screen"));
            Assert.Equal(new[] { 104 }, JobsManager.Instance.GetListForSection(JobSection.Open).Items.Select(c => c.Job.Id));
        }

        [Fact]
        public void LinkToAnUnknownJob_ShowsTheJobUnavailableScreen()
        {
            Start(launch: "gartebex://open?type=job_detail&job_id=999");

            Assert.IsType<JobUnavailableActivity>(host.Foreground);
        }

        /// <summary>Serves the seed (Sam's pending substitute requests declined, then edit), and starts the app with a
        /// stored login and the launch arguments the program takes.</summary>
        private void Start(Action<JsonNode> edit = null, string launch = null)
        {
            Serve(seed =>
            {
                NoPendingSubstituteRequests(seed);
                edit?.Invoke(seed);
            });
            StoreLogin("complete@example.com");
            host.Start(Program.LaunchIntent(launch?.Split(' ') ?? new string[0]));
        }
    }
}
