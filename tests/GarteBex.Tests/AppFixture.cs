using System;
using System.IO;
using GarteBex.Mobile;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// Starts the core once, on an empty data folder, for the tests that share its static state
    /// (App.Config, LocalizationManager, the caches); they run one at a time in the "App" collection.
    /// </summary>
    public class AppFixture
    {
        public AppFixture()
        {
            var data = Path.Combine(Path.GetTempPath(), "gartebex-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GARTEBEX_DATA", data);
            App.Initialize();
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
