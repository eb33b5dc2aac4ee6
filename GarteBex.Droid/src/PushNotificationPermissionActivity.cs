/*
 * Shows a screen with one submit button. On API 33 and up, tapping it requests the
 * notification-posting permission. On older versions it simply closes the screen, since no runtime
 * request is needed there. Whether the user grants or denies, the result callback closes the
 * activity without reading the outcome.
 */
using System;
using System.Reactive.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using ReactiveUI;

namespace GarteBex.Droid
{
	[Activity(Theme = "@style/Theme.GarteBex.Primary")]
	public class PushNotificationPermissionActivity : BaseActivity
	{
        DefaultButton SubmitButton { get; set; }

        public PushNotificationPermissionActivity()
        {

        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.pushnotificationpermission_layout);
            this.WireUpControls();

            this.WhenActivated(d =>
            {
                Observable.FromEventPattern(
                    h => SubmitButton.Click += h,
                    h => SubmitButton.Click -= h)
                .Subscribe(_ => HandleSubmitButton());
            });
        }

        void HandleSubmitButton()
        {
            // From API 33 onward, POST_NOTIFICATIONS is a runtime permission that must be
            // requested.
            if ((int)Build.VERSION.SdkInt >= 33)
            {
                // Request code 0, which the result handler ignores.
                RequestPermissions(new string[] { "android.permission.POST_NOTIFICATIONS" }, 0);
            }
            else
            {
                SupportFinishAfterTransition();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            SupportFinishAfterTransition();
        }
    }
}
