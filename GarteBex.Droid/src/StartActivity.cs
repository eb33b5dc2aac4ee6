/*
 * Shows the welcome screen where the user picks a country and then opens registration or login,
 * moving a successful result on to the jobs screen. OnCreate creates a StartViewModel, inflates
 * the layout and wires its controls, then checks the launch intent, which may open login or
 * password reset at once. While activated, it binds view-model values to visibility and texts and
 * routes clicks to handlers. Login and registration are started for a result under their own
 * request codes, and OnActivityResult starts JobsActivity and finishes this activity when either
 * returns Ok.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using ReactiveUI;
using ReactiveUI.Validation.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Essentials;
using GarteBex.Mobile;
using static Android.Widget.AdapterView;

namespace GarteBex.Droid
{
    /// <summary>
    /// SingleTask keeps one instance in its task, so a later launch reaches the existing instance
    /// through OnNewIntent rather than OnCreate.
    /// </summary>
    [Activity(Label = "Welcome", Theme = "@style/Theme.GarteBex.Translucent", Exported = false, LaunchMode = LaunchMode.SingleTask)]
    [IntentFilter(new[] { "com.gartebex.app.MESSAGE" }, Categories = new[] { Intent.CategoryDefault })]
    public class StartActivity : BaseActivity<StartViewModel>
    {
        protected const string LoginExtra = "ShowLogin";
        protected const string ResetPasswordExtra = "ShowResetPassword";
        protected const string ResetPasswordHashExtra = "ResetPasswordHash";

        // Key for a boolean extra read from the registration result; when true, the jobs screen is
        // opened in onboarding mode.
        public static string OnboardingExtra = "Onboarding";

        // Request codes let OnActivityResult tell a login result from a registration result.
        protected const int LoginRequest = 1;
        protected const int RegisterRequest = 2;

        // Kept so the open dialog can be dismissed when it is shown again or when a country is
        // chosen.
        protected AlertDialog countryAlertDialog;

        private RelativeLayout SelectCountryRelativeLayout { get; set; }
        private DefaultTextInputLayout SelectCountryTextInputLayout { get; set; }
        private DefaultEditText SelectCountryEditText { get; set; }
        private LinearLayout ButtonLinearLayout { get; set; }
        private Button RegisterButton { get; set; }
        private Button LoginButton { get; set; }

        // NewTask with ClearTask empties the current task so this activity becomes its root. The
        // extras are read by CheckIntent, so CreateIntent(ctx, showResetPassword: true,
        // resetPasswordHash: h) opens LoginActivity in reset mode.
        public static Intent CreateIntent(Context context, bool showLogin = false, bool showResetPassword = false, string resetPasswordHash = null)
        {
            var intent = new Intent(context, typeof(StartActivity));
            intent.PutExtra(LoginExtra, showLogin);
            intent.PutExtra(ResetPasswordExtra, showResetPassword);
            intent.PutExtra(ResetPasswordHashExtra, resetPasswordHash);
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            return intent;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ViewModel = new StartViewModel();

            SetContentView(Resource.Layout.Start_Activity);

            // Must follow SetContentView, because ReactiveUI looks up the views in the inflated
            // layout by their property names.
            this.WireUpControls();
            // Runs before the bindings are set up, so login or reset may be launched on top before
            // this screen is used.
            CheckIntent(Intent);

            this.WhenActivated(d =>
            {
                this.OneWayBind(ViewModel, vm => vm.ShowCountrySelect, v => v.SelectCountryRelativeLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                // The register and login buttons stay hidden until a country other than Unknown is
                // set.
                this.OneWayBind(ViewModel, vm => vm.Country, v => v.ButtonLinearLayout.Visibility, country => country == CountryIdentifier.Unknown ? ViewStates.Gone : ViewStates.Visible)
                    .DisposeWith(d);

                this.WhenAnyValue(view => view.ViewModel.SelectCountryLabel)
                    .Subscribe(t =>
                    {
                        // The new label value is not used; each change only resets the hint to the
                        // same translated title.
                        SelectCountryTextInputLayout.UpdateHint(CultureExtensions.Translate("Start_CountrySelectTitle"));
                    })
                    .DisposeWith(d);

                // Null or empty text is filtered out, so the field keeps its previous text.
                this.WhenAnyValue(view => view.ViewModel.SelectCountryButtonText)
                    .Where(t => !string.IsNullOrEmpty(t))
                    .BindTo(this, v => v.SelectCountryEditText.Text)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, vm => vm.RegisterButtonText, v => v.RegisterButton.Text)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, vm => vm.LoginButtonText, v => v.LoginButton.Text)
                    .DisposeWith(d);

                // Each click subscription is disposed with d, detaching its handler when the
                // activity is deactivated.
                Observable
                    .FromEventPattern(h => SelectCountryEditText.Click += h, h => SelectCountryEditText.Click -= h)
                    .Subscribe(_ => ShowCountryAlertDialog())
                    .DisposeWith(d);

                Observable
                    .FromEventPattern(h => RegisterButton.Click += h, h => RegisterButton.Click -= h)
                    .Subscribe(_ => HandleRegisterButtonClicked())
                    .DisposeWith(d);

                Observable
                    .FromEventPattern(h => LoginButton.Click += h, h => LoginButton.Click -= h)
                    .Subscribe(_ => HandleLoginButtonClicked())
                    .DisposeWith(d);
            });
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Logged on every resume, including a return from login or registration.
            AnalyticsHelper.TrackScreen(Screen.Start, this.ToString());
        }

        protected override void OnNewIntent(Intent intent)
        {
            // Replaces the activity's Intent so later reads of Intent see the newly delivered one.
            Intent = intent;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Other request codes and results other than Ok are ignored, leaving this screen open.
            switch (requestCode)
            {
                case LoginRequest:
                    if (resultCode == Result.Ok)
                    {
                        StartActivity(typeof(JobsActivity));
                        SupportFinishAfterTransition();
                    }
                    break;

                case RegisterRequest:
                    if (resultCode == Result.Ok)
                    {
                        //onboarding sequence
                        var onboarding = data.GetBooleanExtra(OnboardingExtra, false);

                        // The flag defaults to false when the result carries no onboarding extra.
                        if (onboarding)
                        {
                            StartActivity(JobsActivity.CreateIntent(this, true));
                            SupportFinishAfterTransition();
                        }
                        else
                        {
                            StartActivity(typeof(JobsActivity));
                            SupportFinishAfterTransition();
                        }
                    }
                    break;
            }
        }

        private void CheckIntent(Intent intent)
        {
            // The reset path needs both the flag and a non-blank hash, and it wins over the login
            // extra; the return stops a second login from opening.
            if (intent.GetBooleanExtra(ResetPasswordExtra, false) && !string.IsNullOrWhiteSpace(intent.GetStringExtra(ResetPasswordHashExtra)))
            {
                StartActivityForResult(LoginActivity.CreateIntent(this, true, intent.GetStringExtra(ResetPasswordHashExtra)), LoginRequest);
                return;
            }

            if (intent.GetBooleanExtra(LoginExtra, false))
            {
                StartActivityForResult(typeof(LoginActivity), LoginRequest);
            }
        }

        private void ShowCountryAlertDialog()
        {
            // Closes any earlier dialog so only one is open at a time.
            countryAlertDialog?.Dismiss();

            var countryTitles = new List<string>();

            foreach (var country in Mobile.App.Config.Countries)
            {
                countryTitles.Add(CultureExtensions.Translate(string.Format("Country_{0}", country.Identifier)));
            }

            // The stored value is decremented to a list position, so 3 checks the third entry and
            // the default 0 becomes -1, which checks no item.
            var selectedIndex = Preferences.Get("active_country_identifier", 0);
            selectedIndex--;

            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetTitle(CultureExtensions.Translate("Start_CountrySelectMessage"));
            // Items are in the same order as Mobile.App.Config.Countries, which is what the
            // selection handler depends on.
            builder.SetSingleChoiceItems(countryTitles.ToArray(), selectedIndex, HandleCountryAlertDialogItemSelected);
            countryAlertDialog = builder.Create();
            countryAlertDialog.Show();
        }

        private void HandleCountryAlertDialogItemSelected(Object sender, DialogClickEventArgs e)
        {
            // e.Which is the tapped position; because titles were built in list order, it selects
            // the matching country.
            var country = Mobile.App.Config.Countries.ElementAtOrDefault(e.Which);
            LocalizationManager.Instance.SetCountry(country.Identifier);
            countryAlertDialog.Dismiss();
        }

        private void HandleRegisterButtonClicked()
        {
            // Logs the event to both helpers before starting registration under RegisterRequest,
            // so its result is handled in OnActivityResult.
            FacebookHelper.LogEvent("app_open_register", true);
            BranchHelper.LogEvent("app_open_register", true);
            StartActivityForResult(typeof(RegisterActivity), RegisterRequest);
        }

        private void HandleLoginButtonClicked()
        {
            // Logs the event to both helpers before starting login under LoginRequest, so a
            // successful login leads to JobsActivity.
            FacebookHelper.LogEvent("app_open_log_in", true);
            BranchHelper.LogEvent("app_open_log_in", true);
            StartActivityForResult(typeof(LoginActivity), LoginRequest);
        }
    }
}
