/*
 * Shows an onboarding screen where the user types their work experience, linking view controls to
 * a view model with ReactiveUI bindings. The layout is inflated first, and a new view model is
 * created each time the view is created. While the view is active, the title and text bind one way
 * and the text field binds both ways. The button runs the Submit command, and each result moves
 * onboarding on through OnboardingActivity.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
	public class OnboardingWorkExperienceFragment : BaseOnboardingFragment<OnboardingWorkExperienceViewModel>
	{
		TextView TitleTextView { get; set; }

		TextView TextTextView { get; set; }

		Button SubmitButton { get; set; }

		EditText WorkExperienceEditText { get; set; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.fragment_onboarding_work_experience, container, false);
		}

		public OnboardingWorkExperienceFragment()
		{
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			// This fills the control properties by matching them by name to views in the layout,
			// so it must run before the bindings read them.
			this.WireUpControls(view);
			ViewModel = new OnboardingWorkExperienceViewModel();

			this.WhenActivated(d =>
			{
				this.OneWayBind(ViewModel, vm => vm.Title, v => v.TitleTextView.Text).DisposeWith(d);
				this.OneWayBind(ViewModel, vm => vm.Text, v => v.TextTextView.Text).DisposeWith(d);
				this.Bind(ViewModel, vm => vm.WorkExperience, v => v.WorkExperienceEditText.Text).DisposeWith(d);
				this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton).DisposeWith(d);
				ViewModel.Submit.Subscribe(HandleSubmit).DisposeWith(d);
			});
		}

		public override void OnResume()
		{
			base.OnResume();
			// The screen is reported as OnboardingWorkExperience, with this fragment's
			// ToString as the name.
			AnalyticsHelper.TrackScreen(Screen.OnboardingWorkExperience, this.ToString());
		}

		void HandleSubmit(Contractor contractor)
		{
			// The returned Contractor is ignored here.
			OnboardingActivity.HandleSubmit(false);
		}
	}
}
