using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using GarteBex.Mobile;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// The filter sheet of the open jobs, used through the host from the jobs screen as complete@example.com.
    /// </summary>
    [Collection("App")]
    public class JobFilterTests : HostTest
    {
        public JobFilterTests() : base(NoPendingSubstituteRequests)
        {
            StoreLogin("complete@example.com");
        }

        public override void Dispose()
        {
            base.Dispose();
            // The filters live as long as the app; the next test's app starts without them.
            var filters = JobsFilterManager.GetInstanceForSection(JobSection.Open);
            (filters.SortOption, filters.QuickFilters) = (null, new List<QuickFilterIdentifier>());
            filters.ClearDays();
        }

        [Fact]
        public void SavedSortQuickFilterDaysAndJobTitles_ChangeTheOpenJobs()
        {
            host.Start();
            Assert.Equal(new[] { 103, 101, 102, 105, 104 }, OpenJobIds());

            host.Execute("tap FilterButton");
            var sheet = host.Execute("screen");
            Assert.Matches("1\\. TitleTextView +TextView \"Hospitality\"\\s+2\\.", sheet);
            Assert.Contains("SubmitButton                       DefaultButton \"Global_Apply\"", sheet);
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
