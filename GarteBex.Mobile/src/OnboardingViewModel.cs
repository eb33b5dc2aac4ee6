/*
 * Holds the onboarding step in progress and exposes the total step count for the active country.
 * The constructor picks the first incomplete step and logs the onboarding start events once per
 * instance, and activation keeps TotalSteps updated.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;

namespace GarteBex.Mobile
{
	public class OnboardingViewModel : ReactiveObject, IActivatableViewModel
	{
		#region Data

		protected OnboardingStep _activeStep;
		protected ObservableAsPropertyHelper<int> _totalSteps;

		#endregion
		#region Properties

		public OnboardingStep ActiveStep { get => _activeStep; set => this.RaiseAndSetIfChanged(ref _activeStep, value); }
		/// <summary>
		/// Returns 0 until the first activation assigns the helper.
		/// </summary>
		public int TotalSteps => _totalSteps?.Value ?? 0;

		#endregion
		#region ViewModel Activation

		public ViewModelActivator Activator { get; } = new ViewModelActivator();

		#endregion

		public OnboardingViewModel()
		{
			ActiveStep = LocalizationManager.Instance.ActiveCountry.OnboardingManager.GetFirstIncompleteStep();

			AnalyticsHelper.TrackEvent("tutorial_begin");
			FacebookHelper.LogEvent("StartTrial", false);
			BranchHelper.LogEvent("onboarding_begin", false);

			this.WhenActivated((CompositeDisposable d) =>
			{
				// The step value itself is unused; each non-null ActiveStep change just re-reads
				// the count from the country's onboarding manager.
				this.WhenAnyValue(vm => vm.ActiveStep)
					.Where(s => s != null)
					.Select((step) => LocalizationManager.Instance.ActiveCountry.OnboardingManager.GetTotalStepsCount())
					.ToProperty(this, vm => vm.TotalSteps, out _totalSteps)
					.DisposeWith(d);
			});
		}
	}
}
