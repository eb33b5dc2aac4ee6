using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using AndroidHUD;
using Plugin.CurrentActivity;
using Pririrex.Dialogs;
using Pririrex.Dialogs.Droid;
using Splat;
using Xunit;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using HudMask = AndroidHUD.MaskType;
using MaskType = Pririrex.Dialogs.MaskType;

namespace GarteBex.Tests
{
    [Collection("App")]
    public class DroidDialogsTests
    {
        private readonly Activity activity = new Activity();
        private readonly Dialogs dialogs;

        public DroidDialogsTests()
        {
            CrossCurrentActivity.Current.Activity = activity;
            // The library's defaults: the app's start (host tests) sets its own.
            AndHUDImpl.DefaultMaskType = MaskType.Gradient;
            AndHUDImpl.MinimumDismissTimeInterval = 5;
            Locator.CurrentMutable.InitializeDialogs();
            dialogs = new Dialogs();
        }

        private static AlertDialog ShownAlert() => (AlertDialog)Dialog.ShowingDialogs.Last(d => d is AlertDialog);

        [Fact]
        public void ShowAlert_ShowsAnAlertOnTheCurrentActivityWhoseButtonRunsItsAction()
        {
            ButtonType? pressed = null;

            dialogs.ShowAlert("Title", "Message", "Close", button => pressed = button);

            var alert = ShownAlert();
            Assert.Equal(("Title", "Message", "Close"), (alert.Title, alert.Message, alert.GetButton((int)DialogButtonType.Neutral).Text));
            Assert.Same(activity, ((ContextWrapper)alert.Context).BaseContext);
            alert.GetButton((int)DialogButtonType.Neutral).PerformClick();
            Assert.Equal(ButtonType.Neutral, pressed);
            Assert.False(alert.IsShowing);
        }

        [Fact]
        public async Task ShowConfirmAsync_CompletesWithThePressedButton()
        {
            var task = dialogs.ShowConfirmAsync("Delete?", positiveButton: "Yes", neutralButton: "No");

            ShownAlert().GetButton((int)DialogButtonType.Positive).PerformClick();

            Assert.Equal(ButtonType.Positive, await task);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void BackPress_ClosesTheAlertOnlyWhenCancelable(bool cancelable)
        {
            dialogs.ShowConfirmAsync("Delete?", cancelable: cancelable);
            var alert = ShownAlert();

            alert.OnBackPressed();

            Assert.Equal(!cancelable, alert.IsShowing);
        }

        [Theory]
        [InlineData(null, 0, HudMask.Clear, 5.0)]
        [InlineData(MaskType.None, 50, HudMask.None, 5.0)]
        [InlineData(MaskType.Black, 100, HudMask.Black, 6.5)]
        public void ShowError_ReachesAndHUDWithTheMappedMaskAndComputedTimeout(MaskType? mask, int length, HudMask expectedMask, double expectedSeconds)
        {
            dialogs.ShowError(length == 0 ? null : new string('x', length), mask);

            var request = AndHUD.Shared.Requests.Last();
            Assert.Equal(("Error", activity, expectedMask, TimeSpan.FromSeconds(expectedSeconds)), (request.Kind, request.Context, request.MaskType, request.Timeout.Value));
            Assert.True(AndHUD.Shared.CurrentDialog.IsShowing);
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public void Dismiss_LeavesTheHUDOfAFinishingActivity(bool finishing, bool stillShowing)
        {
            dialogs.ShowLoading("Loading");
            if (finishing)
                activity.Finish();

            dialogs.Dismiss();

            Assert.Equal(stillShowing, AndHUD.Shared.CurrentDialog?.IsShowing ?? false);
        }
    }
}
