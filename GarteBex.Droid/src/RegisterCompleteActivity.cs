/*
 * Shows a registration-complete message whose title and body come from RegisterCompleteViewModel,
 * and offers two next steps. Each button logs its own analytics event, sets an Ok result carrying
 * a boolean under StartActivity.OnboardingExtra and then finishes. The boolean is true for the
 * onboarding button and false for the jobs button, so a caller that started this activity for a
 * result can tell which path was chosen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using ReactiveUI;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    [Activity(Label = "RegisterCompleteActivity", Theme = "@style/Theme.GarteBex.Translucent")]
    public class RegisterCompleteActivity : BaseActivity<RegisterCompleteViewModel>
    {
        private TextView TitleTextView { get; set; }

        private TextView TextTextView { get; set; }

        private Button ShowJobsButton { get; set; }

        private Button ShowOnboardingButton { get; set; }

        /// <summary>
        /// Builds an explicit intent for this activity, and the caller supplies the context and
        /// decides how to start it.
        /// </summary>
        public static Intent CreateIntent(Context context)
        {
            return new Intent(context, typeof(RegisterCompleteActivity));
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.layout_register_complete);

            this.WireUpControls();

            ViewModel = new RegisterCompleteViewModel();

            // Both bindings are one-way, so the text views only mirror Title and Text. Both click
            // subscriptions are dropped on deactivation.
            this.WhenActivated(d =>
            {
                this.OneWayBind(ViewModel, vm => vm.Title, view => view.TitleTextView.Text)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, vm => vm.Text, view => view.TextTextView.Text)
                    .DisposeWith(d);

                Observable.FromEventPattern(
                        h => ShowJobsButton.Click += h,
                        h => ShowJobsButton.Click -= h)
                    .Subscribe(_ => HandleShowJobsButton())
                    .DisposeWith(d);

                Observable.FromEventPattern(
                        h => ShowOnboardingButton.Click += h,
                        h => ShowOnboardingButton.Click -= h)
                    .Subscribe(_ => HandleShowOnboardingButton())
                    .DisposeWith(d);
            });
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Tracked on every resume, so returning to this screen counts as another view.
            AnalyticsHelper.TrackScreen(Screen.RegisterComplete, ToString());
        }

        private void HandleShowOnboardingButton()
        {
            AnalyticsHelper.TrackEvent("button_click_complete_profile", "", "");

            // The result is set before finishing, so the extra reaches the caller together with
            // the Ok code.
            SetResult(Result.Ok, new Intent().PutExtra(GarteBex.Droid.StartActivity.OnboardingExtra, true));
            SupportFinishAfterTransition();
        }

        private void HandleShowJobsButton()
        {
            AnalyticsHelper.TrackEvent("button_click_show_jobs", "", "");

            // Same result shape as the onboarding path but with the extra set to false, so a
            // caller reading the extra can tell the two buttons apart.
            SetResult(Result.Ok, new Intent().PutExtra(GarteBex.Droid.StartActivity.OnboardingExtra, false));
            SupportFinishAfterTransition();
        }
    }
}
