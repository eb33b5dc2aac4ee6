using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive.Linq;
using System.Text;
using Akavache;
using AndroidHost;
using GarteBex.Mobile;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// The filter sheet of the open jobs, used through the host from the jobs screen as complete@example.com.
    /// </summary>
    [Collection("App")]
    public class JobFilterTests : IDisposable
    {
        private readonly string data = Environment.GetEnvironmentVariable("GARTEBEX_DATA");
        private readonly WebApplication server = GarteBexServer.Program.Start("http://127.0.0.1:0");
        private readonly Host host = new Host();

        public JobFilterTests()
        {
            Environment.SetEnvironmentVariable("GARTEBEX_DATA", Path.Combine(Path.GetTempPath(), "gartebex-tests-" + Guid.NewGuid().ToString("N")));
            Environment.SetEnvironmentVariable("GARTEBEX_API_URL", server.Urls.First());
            // The jobs screen opens the pending substitute requests screen (not in the build yet) while Sam's request
            // to this contractor is pending, so the contractor declines it first.
            using var client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("complete@example.com:Secret123!")));
            client.PatchAsync(server.Urls.First() + "/v2/substitute-requests/sr-1/_decline", null).Result.EnsureSuccessStatusCode();
            BlobCache.Secure.SaveLogin("complete@example.com", "Secret123!").Wait();
        }

        public void Dispose()
        {
            host.Dispose();
            server.DisposeAsync().AsTask().Wait();
            // The filters live as long as the app; the next test's app starts without them.
            var filters = JobsFilterManager.GetInstanceForSection(JobSection.Open);
            (filters.SortOption, filters.QuickFilters) = (null, new List<QuickFilterIdentifier>());
            filters.ClearDays();
            Environment.SetEnvironmentVariable("GARTEBEX_API_URL", null);
            Environment.SetEnvironmentVariable("GARTEBEX_DATA", data);
        }

        [Fact]
        public void SavedSortQuickFilterDaysAndJobTitles_ChangeTheOpenJobs()
        {
            host.Start();
            Assert.Equal(new[] { 103, 101, 102, 105, 104 }, OpenJobIds());

            host.Execute("tap FilterButton");
            host.Execute("tap SortOptionEditText");
            host.Execute("tap Suggested");
            host.Execute("item QuickFiltersRecyclerView 1");
            // The days of jobs 102 and 104, both of the favourite Harbour Brasserie.
            var month = DateTime.Today.Month;
            foreach (var day in new[] { DateTime.Today.AddDays(4), DateTime.Today.AddDays(6) })
            {
                if (day.Month != month)
                {
                    host.Execute("tap CalendarNextMonthButton");
                    month = day.Month;
                }
                host.Execute($"item CalendarDaysRecyclerView {day.Day}");
            }
            // Waiter off: the bartender's job (104) is now suggested before the waiter's (102).
            host.Execute("item JobTitlesRecyclerView 2");
            host.Execute("tap SubmitButton");

            Assert.DoesNotContain("sheet JobFilterFragment", host.Execute("screen"));
            Assert.Equal(new[] { 104, 102 }, OpenJobIds());
        }

        private static IEnumerable<int> OpenJobIds() =>
            JobsManager.Instance.GetListForSection(JobSection.Open).Items.Select(c => c.Job.Id).ToList();
    }
}
