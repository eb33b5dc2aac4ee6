using System;
using System.Reflection;
using GarteBex.Mobile;
using Xunit;

namespace GarteBex.Tests
{
    [Collection("App")]
    public class GarteBexRestServiceTests
    {
        /// <summary>
        /// The predicate GetAndFetchLatest gets for global data and reviews: cached data is fetched
        /// again once it is an hour old.
        /// </summary>
        [Theory]
        [InlineData(0, false)]
        [InlineData(59, false)]
        [InlineData(61, true)]
        [InlineData(-120, false)]
        public void CachedData_IsRefetchedFromAnHourOld(int minutesAgo, bool expected)
        {
            LocalizationManager.Instance.SetCountry(CountryIdentifier.Netherlands);
            var predicate = typeof(GarteBexRestService).GetMethod("DefaultFetchPredicate", BindingFlags.NonPublic | BindingFlags.Instance);

            var refetch = (bool)predicate.Invoke(GarteBexRestService.Instance, new object[] { DateTimeOffset.Now.AddMinutes(-minutesAgo) });

            Assert.Equal(expected, refetch);
        }
    }
}
