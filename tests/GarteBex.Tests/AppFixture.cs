using System;
using System.IO;
using GarteBex.Mobile;
using Pririrex.Dialogs;
using Splat;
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
            // Dialogs.Instance looks its platform services up once, on first use, and keeps them for the process, while
            // the tests register others in turn (the app's start its Android ones, ServerJobsFixture its recorder): the
            // facade is made here on services that pass each call to those registered at the time.
            var current = new CurrentDialogServices();
            Locator.CurrentMutable.RegisterConstant<IAlertBuilder>(current);
            Locator.CurrentMutable.RegisterConstant<IProgressHUD>(current);
            _ = Dialogs.Instance;
            Locator.CurrentMutable.UnregisterCurrent(typeof(IAlertBuilder));
            Locator.CurrentMutable.UnregisterCurrent(typeof(IProgressHUD));
        }
    }

    public class CurrentDialogServices : IAlertBuilder, IProgressHUD
    {
        private static IProgressHUD Hud => Locator.Current.GetService<IProgressHUD>();

        public IAlert Create() => Locator.Current.GetService<IAlertBuilder>().Create();
        public void ShowLoading(string message = null, MaskType? maskType = null) => Hud.ShowLoading(message, maskType);
        public void ShowProgress(float progress, string message = null, MaskType? maskType = null) => Hud.ShowProgress(progress, message, maskType);
        public void ShowInfo(string message = null, MaskType? maskType = null, TimeSpan? timeout = null) => Hud.ShowInfo(message, maskType, timeout);
        public void ShowError(string message = null, MaskType? maskType = null, TimeSpan? timeout = null) => Hud.ShowError(message, maskType, timeout);
        public void ShowSuccess(string message = null, MaskType? maskType = null, TimeSpan? timeout = null) => Hud.ShowSuccess(message, maskType, timeout);
        public void ShowToast(string message = null, MaskType? maskType = null, ToastPosition? toastPosition = null, TimeSpan? timeout = null) => Hud.ShowToast(message, maskType, toastPosition, timeout);
        public void Dismiss() => Hud.Dismiss();
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
