/*
 * Backs the onboarding screen where the contractor enters work experience. Title and Text are set
 * once from resources, and while the view is active WorkExperience is overwritten by every
 * non-null current contractor update, including over user edits. Submit is enabled for non-empty
 * text and skips the request when the value equals the stored one; otherwise it posts a
 * WorkExperienceInformation update. The resulting contractor is stored back in ContractorManager,
 * a loading dialog covers the execution, and errors are logged, tracked and shown.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;

namespace GarteBex.Mobile
{
	public class OnboardingWorkExperienceViewModel : ReactiveObject, IActivatableViewModel
	{
		#region Data

		private string _title;
		private string _text;
		private string _workExperience;

		#endregion
		#region Properties

		public string Title { get => _title; set => this.RaiseAndSetIfChanged(ref _title, value); }
		public string Text { get => _text; set => this.RaiseAndSetIfChanged(ref _text, value); }
		public string WorkExperience { get => _workExperience; set => this.RaiseAndSetIfChanged(ref _workExperience, value); }

		#endregion
		#region ReactiveCommands

		public readonly ReactiveCommand<Unit, Contractor> Submit;

		#endregion
		#region ViewModel Activation

		public ViewModelActivator Activator { get; } = new ViewModelActivator();

		#endregion

		public OnboardingWorkExperienceViewModel()
		{
			Title = AppResources.OnboardingWorkExperience_TitleLabel.FormatAppResource();
			Text = AppResources.OnboardingWorkExperience_TextLabel.FormatAppResource();

			// Null and empty text both disable Submit; whitespace-only text passes.
			Submit = ReactiveCommand.CreateFromObservable(DoSubmit, this.WhenAnyValue(vm => vm.WorkExperience, (workExperience) => !string.IsNullOrEmpty(workExperience)), RxApp.MainThreadScheduler);
			Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
			Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
			Submit.Subscribe(OnSubmit);

			this.WhenActivated((CompositeDisposable d) =>
			{
				ContractorManager.Instance
					.WhenAnyValue(vm => vm.CurrentContractor)
					.Where(contractor => contractor != null)
					.Subscribe((contractor) => WorkExperience = contractor.WorkExperience)
					.DisposeWith(d);
			});
		}

		private IObservable<Contractor> DoSubmit()
		{
			var contractor = ContractorManager.Instance.CurrentContractor;

			// Ordinal string equality; an unchanged value emits the stored contractor so OnSubmit
			// still runs.
			if(contractor.WorkExperience == WorkExperience)
			{
				return Observable.Return(contractor);
			}

			// The update carries only the work experience, unlike the VAT step, which resends all
			// business fields.
			return GarteBexRestService.Instance.PostUpdateContractor(new PostUpdateContractor(new WorkExperienceInformation(WorkExperience)));
		}

		private void OnSubmitIsExecuting(bool isExecuting)
		{
			if(isExecuting)
			{
				Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
			}
			else
			{
				Dialogs.Instance.Dismiss();
			}
		}

		private void OnSubmitThrownExceptions(Exception exception)
		{
			this.Log().Warn(exception, "Error while updating work experience information");
			CrashesHelper.TrackError(exception);
			// The error is labelled with the work-experience resource text.
			ExceptionHelper.ShowAssertionOrGenericError(exception, AppResources.OnboardingWorkExperience.FormatAppResource());
		}

		private void OnSubmit(Contractor contractor)
		{
			// Assigning here re-triggers the activation subscription, which copies the saved
			// WorkExperience back into the field.
			ContractorManager.Instance.CurrentContractor = contractor;
		}
	}
}
