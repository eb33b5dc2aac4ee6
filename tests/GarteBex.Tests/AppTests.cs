using System.Globalization;
using System.Resources;
using GarteBex.Mobile;
using Xunit;

namespace GarteBex.Tests
{
    [Collection("App")]
    public class AppTests
    {
        [Fact]
        public void Initialize_RunsToItsEnd()
        {
            // AppFixture has run App.Initialize() on an empty data folder.
            Assert.IsType<ProdConfig>(App.Config);
            Assert.NotNull(LocalizationManager.Instance);
        }

        [Fact]
        public void Translate_ReturnsTheResxValue_InTheActiveLanguage()
        {
            LocalizationManager.Instance.SetCountry(CountryIdentifier.Netherlands);

            // The resource set is found under the designer's name (a missing one throws) and each
            // value is its own key.
            var resources = new ResourceManager("GarteBex.Mobile.AppResources", typeof(App).Assembly);
            Assert.Equal("Global_Next", resources.GetString("Global_Next"));
            Assert.Equal("Global_Next", "Global_Next".Translate());
            Assert.Equal(LocalizationManager.Instance.ActiveLanguage.CultureInfo, CultureInfo.DefaultThreadCurrentCulture);
        }
    }
}
