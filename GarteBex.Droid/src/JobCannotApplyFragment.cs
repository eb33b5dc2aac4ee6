/*
 * Shows a bottom sheet explaining why the user cannot apply for a job, using the reason passed at
 * construction. Once the view exists, it builds its view model from that reason and routes the
 * view model's complete-profile interaction to opening onboarding. On activation it binds the
 * reason text, the submit button's visibility, label and command, and makes cancel dismiss the
 * sheet. These bindings are disposed when the sheet deactivates.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Flexbox;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class JobCannotApplyFragment : BaseBottomSheetDialogFragment<JobCannotApplyViewModel>
    {
        /// <summary>
        /// Only the three-argument constructor sets this; the parameterless one leaves it at its
        /// default, which then reaches the view model.
        /// </summary>
        readonly CannotApplyReason reason;

        TextView ReasonTextView { get; set; }
        Button SubmitButton { get; set; }
        DefaultButton CancelButton { get; set; }

        public JobCannotApplyFragment()
        {
        }

        public JobCannotApplyFragment(FragmentActivity activity, ViewGroup viewGroup, CannotApplyReason reason) : base(activity, viewGroup)
        {
            this.reason = reason;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_job_cannot_apply, container, false);
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ViewModel = new JobCannotApplyViewModel(reason);

            // Registered outside WhenActivated and never disposed, so the handler stays attached
            // for the view model's lifetime rather than per activation.
            ViewModel.OpenCompleteProfile.RegisterHandler(context =>
            {
                OpenCompleteProfile(context);
            });

            this.WhenActivated(d =>
            {
                this.OneWayBind(ViewModel, vm => vm.ReasonText, v => v.ReasonTextView.Text)
                    .DisposeWith(d);

                // When ShowSubmitButton is false the button becomes Gone, so it takes no layout
                // space.
                this.OneWayBind(ViewModel, vm => vm.ShowSubmitButton, v => v.SubmitButton.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, vm => vm.SubmitButtonText, v => v.SubmitButton.Text)
                    .DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton)
                    .DisposeWith(d);

                Observable
                    .FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();
            AnalyticsHelper.TrackScreen(Screen.JobCannotApply, ToString());
        }

        void OpenCompleteProfile(IInteractionContext<Unit, Unit> interaction)
        {
            // Setting the output marks the interaction as handled; without it, ReactiveUI raises
            // an unhandled-interaction error to the caller.
            interaction.SetOutput(Unit.Default);
            FragmentActivity.StartActivity(typeof(OnboardingActivity));
        }
    }
}
