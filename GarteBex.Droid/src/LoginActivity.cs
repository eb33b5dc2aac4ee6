/*
 * The view model is created in OnCreate, but it is bound only while the activity is active, with
 * the email and password fields two-way bound to its credentials. The Login command can be run
 * from the submit button or from the password field's editor action. Every result Login yields
 * hides the keyboard and ends the activity with Ok, so a caller that started it for a result
 * learns of the login. While active, the screen also shows each notification banner published on
 * the message bus at its top.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.Core.Content.Resources;
using ObvaTra.NotificationBanner;
using ObvaTra.NotificationBanner.Droid;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// The login form. Opens the forgot-password sheet, and the reset-password sheet when started
    /// with a reset hash; a login that the server accepts finishes it with Ok.
    /// </summary>
    [Activity(Label = "Login", Theme = "@style/Theme.GarteBex.Primary")]
    public class LoginActivity : BaseActivity<LoginViewModel>
    {
        /// <summary>
        /// These are the keys of the two extras that CreateIntent writes and OnCreate reads, so
        /// both sides must use the same names.
        /// </summary>
        protected const string ResetPasswordExtra = "ShowResetPassword";
        protected const string ResetPasswordHashExtra = "ResetPasswordHash";

        private LinearLayout RootView { get; set; }
        private DefaultEditText EmailAddressEditText { get; set; }
        private PasswordEditText PasswordEditText { get; set; }
        private ImageButton PasswordVisibilityButton { get; set; }
        private Button SubmitButton { get; set; }
        private DefaultButton ForgotPasswordButton { get; set; }
        private DefaultButton BackButton { get; set; }

        /// <summary>
        /// Only showResetPassword decides whether the reset sheet opens; the hash is handed to the
        /// sheet unchecked.
        /// </summary>
        public static Intent CreateIntent(Context context, bool showResetPassword, string resetPasswordHash)
        {
            var intent = new Intent(context, typeof(LoginActivity));
            intent.PutExtra(ResetPasswordExtra, showResetPassword);
            intent.PutExtra(ResetPasswordHashExtra, resetPasswordHash);
            return intent;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_login);

            this.WireUpControls();

            ViewModel = new LoginViewModel();

            // The field starts masked; the visibility button later switches it through
            // ToggleInputType.
            PasswordEditText.TransformationMethod = new Android.Text.Method.PasswordTransformationMethod();

            // This is checked on every OnCreate, a recreation included, because the launching
            // intent keeps the extra.
            if (Intent.GetBooleanExtra(ResetPasswordExtra, false))
            {
                var resetPasswordFragment = new ResetPasswordFragment(Intent.GetStringExtra(ResetPasswordHashExtra), this, RootView);
                resetPasswordFragment.Show(SupportFragmentManager, resetPasswordFragment.Tag);
            }

            this.WhenActivated(d =>
            {
                this.Bind(ViewModel, vm => vm.Username, v => v.EmailAddressEditText.Text)
                    .DisposeWith(d);

                this.Bind(ViewModel, vm => vm.Password, v => v.PasswordEditText.Text)
                    .DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.Login, v => v.SubmitButton)
                    .DisposeWith(d);

                // Every editor action fires Login, not just Done, since nothing filters the action
                // id; SelectUnit drops the event arguments.
                Observable.FromEventPattern<TextView.EditorActionEventArgs>(
                        h => PasswordEditText.EditorAction += h,
                        h => PasswordEditText.EditorAction -= h)
                    .SelectUnit()
                    .InvokeCommand(ViewModel.Login)
                    .DisposeWith(d);

                // Login emits only when it yields a result, and an error is not an emission here,
                // so a failed login leaves the activity open.
                ViewModel.Login
                    .Subscribe(_ => HandleLogin())
                    .DisposeWith(d);

                Observable.FromEventPattern(
                        h => PasswordVisibilityButton.Click += h,
                        h => PasswordVisibilityButton.Click -= h)
                    .Subscribe(_ => PasswordEditText.ToggleInputType())
                    .DisposeWith(d);

                Observable.FromEventPattern(
                        h => ForgotPasswordButton.Click += h,
                        h => ForgotPasswordButton.Click -= h)
                    .Subscribe(_ => ShowForgotPassword())
                    .DisposeWith(d);

                // Back closes the activity without calling SetResult, so the caller gets Android's
                // default Canceled.
                Observable.FromEventPattern(
                        h => BackButton.Click += h,
                        h => BackButton.Click -= h)
                    .Subscribe(_ => SupportFinishAfterTransition())
                    .DisposeWith(d);

                // Listening stops when the activity deactivates, so a banner published while it is
                // in the background is not shown here.
                MessageBus.Current
                    .Listen<NotificationBannerEvent>()
                    .Subscribe(HandleNotificationBannerEvent)
                    .DisposeWith(d);
            });
        }

        protected override void OnResume()
        {
            base.OnResume();
            // This runs on every resume, so coming back to this screen from another one is tracked
            // again.
            AnalyticsHelper.TrackScreen(Screen.Login, ToString());
        }

        private void HandleLogin()
        {
            // The keyboard is hidden before Finish so it does not remain over the next screen.
            HideKeyboard();
            SetResult(Result.Ok);
            Finish();
        }

        private void ShowForgotPassword()
        {
            var forgotPasswordFragment = new ForgotPasswordFragment(this, RootView);
            forgotPasswordFragment.Show(SupportFragmentManager, forgotPasswordFragment.Tag);
        }

        private void HandleNotificationBannerEvent(NotificationBannerEvent notificationBannerEvent)
        {
            // Each event builds a new banner anchored to RootView, and the event's style also
            // picks the icon.
            new FloatingNotificationBanner(
                RootView,
                this,
                BannerPosition.Top,
                notificationBannerEvent.BannerStyle,
                10,
                notificationBannerEvent.Message,
                ResourcesCompat.GetFont(this, Resource.Font.SFDISPLAY_MEDIUM),
                icon: notificationBannerEvent.BannerStyle.GetIcon(),
                colors: new CustomBannerColors()
            ).Show();
        }
    }
}
