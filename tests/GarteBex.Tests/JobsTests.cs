using System;
using System.Linq;
using System.Text.RegularExpressions;
using GarteBex.Mobile;
using Splat;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// The jobs screen through the host, logged in (a stored login) as the seeded contractor with jobs in every section,
    /// against the server replacement on a free loopback port. Its seed gets 30 more open jobs, so that the open list has
    /// a second page, and no pending substitute request, which would open its own screen over the jobs.
    /// </summary>
    [Collection("App")]
    public class JobsTests : HostTest
    {
        private readonly IDisposable loadingWatch;
        private bool loading;

        public JobsTests() : base(json =>
        {
            NoPendingSubstituteRequests(json);
            var jobs = json["jobs"].AsArray();
            var shopAssistant = jobs.Single(j => (int)j["id"] == 105);
            for (var i = 0; i < 30; i++)
            {
                var job = shopAssistant.DeepClone();
                (job["id"], job["title"], job["startsAt"], job["endsAt"]) = (200 + i, "Stock clerk " + i, $"@{6 + i} 09:00", $"@{6 + i} 17:00");
                jobs.Add(job);
            }
        })
        {
            StoreLogin("complete@example.com");
            // As a fresh process would: no jobs from an earlier test's start (the jobs only exist once an app start has
            // registered the remote config).
            if (Locator.Current.GetService<IRemoteConfigService>() != null)
                JobsManager.Instance.Clear();
            host.Start();
            loadingWatch = JobsManager.Instance.GetJobs.IsExecuting.Subscribe(executing => loading = executing);
        }

        public override void Dispose()
        {
            loadingWatch.Dispose();
            base.Dispose();
        }

        /// <summary>The screen, once it shows the text and the jobs are loaded (the first load may still be under way after
        /// the start).</summary>
        private string ScreenWith(string text)
        {
            var screen = host.Execute("screen");
            for (var i = 0; i < 20 && (loading || !screen.Contains(text)); i++)
                screen = host.Execute("screen");
            return screen;
        }

        private static int JobCount(string screen) => int.Parse(Regex.Match(screen, @"\n  RecyclerView +RecyclerView +(\d+) items").Groups[1].Value);

        [Theory]
        [InlineData(1, "Bartender weekend", "Bartender private party")]
        [InlineData(2, "Bartender private party", "Waiter lunch")]
        [InlineData(3, "Waiter lunch", "Waiter dinner")]
        [InlineData(4, "Waiter dinner", "Waiter wedding")]
        [InlineData(5, "Waiter wedding", "Bartender weekend")]
        public void EachTab_ListsThatSectionsJobsFromTheServer(int tab, string job, string otherSectionsJob)
        {
            ScreenWith("\"Bartender weekend\"");

            host.Execute($"item TabsRecyclerView {tab}");

            var screen = ScreenWith($"\"{job}\"");
            Assert.Contains($"\"{job}\"", screen);
            Assert.DoesNotContain($"\"{otherSectionsJob}\"", screen);
            Assert.Matches("\n  TitleTextView +TextView \"JobSection_", screen);
            Assert.Equal(tab is 1 or 5, screen.Contains("SearchImageButton"));
            Assert.Equal(tab == 1, Printed("tap ExtraInformationButton").Contains("[browser] https://gartebex.example/extra-information"));
            Assert.Equal(tab == 1, Printed("tap TouchpointButton").Contains("[browser] https://gartebex.example/touchpoints/five-star-rating"));
        }

        [Fact]
        public void PullToRefresh_FetchesTheListAgain_AndScrollingToTheEnd_LoadsTheNextPage()
        {
            ScreenWith("\"Bartender weekend\"");
            using (var client = ServerClient("complete@example.com"))
                client.PutAsync("/v2/jobs/104/_read", null).Result.EnsureSuccessStatusCode();

            host.Execute("refresh SwipeContainer");
            var refreshed = host.Execute("screen");
            Assert.DoesNotContain("\"Bartender weekend\"", refreshed);
            Assert.Equal(30, JobCount(refreshed));

            host.Execute("scroll JobsNestedScrollView");
            Assert.Equal(34, JobCount(host.Execute("screen")));
        }

        [Fact]
        public void ASearchQuery_NarrowsTheList_AndClosingTheSearchBringsItBack()
        {
            ScreenWith("\"Bartender weekend\"");

            host.Execute("tap SearchImageButton");
            host.Execute("type SearchEditText waiter");
            host.Execute("enter SearchEditText");
            var found = host.Execute("screen");
            Assert.Equal(2, JobCount(found));
            Assert.Contains("\"Waiter evening service\"", found);

            host.Execute("tap SearchClearImageView");
            Assert.Equal(30, JobCount(host.Execute("screen")));
        }

        [Fact]
        public void HidingAJob_RemovesItFromTheList()
        {
            ScreenWith("\"Bartender weekend\"");
            host.Execute("item TabsRecyclerView 2");
            var pending = ScreenWith("\"JobTableCell_ActionHideJob\"");
            var row = Regex.Matches(pending, @"\n    (\d+)\. ((?!\n    \d).)*", RegexOptions.Singleline).Single(m => m.Value.Contains("JobTableCell_ActionHideJob")).Groups[1].Value;

            Assert.Contains("[banner] Jobs_ArchiveSuccessMessage", host.Execute($"item RecyclerView {row} ActionButton"));

            var screen = host.Execute("screen");
            Assert.Equal(1, JobCount(screen));
            Assert.DoesNotContain("\"Order picker night\"", screen);
        }
    }
}
