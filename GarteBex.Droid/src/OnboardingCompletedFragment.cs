/*
 * Shows the final onboarding screen, whose title, subtitle, body text and button label are all
 * bound one way from a view model created once the view exists. On activation the Submit command
 * is bound to the button. For each value it produces, the host activity gets an Ok result and is
 * closed, so a caller that started it for a result receives Ok.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;
using AndroidX.Fragment.App;
using Activity = Android.App.Activity;

namespace GarteBex.Droid
{
    public class OnboardingCompletedFragment : BaseOnboardingFragment<OnboardingCompletedViewModel>
    {
        #region Properties

        TextView TitleTextView { get; set; }

        ImageView ImageView { get; set; }

        TextView SubTitleTextView { get; set; }

        TextView TextTextView { get; set; }

        Button SubmitButton { get; set; }

        #endregion

        #region Methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_onboarding_completed, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            this.WireUpControls(view);
            ViewModel = new OnboardingCompletedViewModel();
            
            this.WhenActivated(d =>
            {
                this.OneWayBind(ViewModel, vm => vm.Title, v => v.TitleTextView.Text).DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.SubTitle, v => v.SubTitleTextView.Text).DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.Text, v => v.TextTextView.Text).DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.SubmitButtonText, v => v.SubmitButton.Text).DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton).DisposeWith(d);
                // The handler runs after each Submit execution yields a value and stops when the
                // activation scope d is disposed.
                ViewModel.Submit.Subscribe(_ => HandleSubmit()).DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();
            // The screen is tracked on every resume, including returns from the background, with
            // the fragment's ToString passed as the second value.
            AnalyticsHelper.TrackScreen(Screen.OnboardingCompleted, ToString());
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        private void HandleSubmit()
        {
            // The result has to be set before finishing, because the finishing activity hands it
            // back to its caller.
            Activity.SetResult(Android.App.Result.Ok);
            Activity.SupportFinishAfterTransition();
        }

        #endregion
    }
}
