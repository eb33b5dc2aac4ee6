/*
 * Drives a screen that cancels one job. It works out whether the free-cancellation period has
 * expired, requires a remark before jobs ready for execution can be cancelled, asks the user to
 * confirm, posts the cancellation and then removes the job from its section's local list. The
 * cancel command chains a confirmation dialog, a loading dialog and the REST call, and both the
 * success handler and the exception handler dismiss that loading dialog. While the view is active
 * it watches the current contractor to decide whether the cancelling-jobs touchpoint link is
 * shown.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using DynamicData;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace GarteBex.Mobile
{
	public class CancelJobViewModel : ReactiveObject, IActivatableViewModel
	{
		Job _job;
		public Job Job
		{
			get { return _job; }
			set { this.RaiseAndSetIfChanged(ref _job, value); }
		}
		protected bool _showTouchpointView;
		public bool ShowTouchpointView
		{
			get { return _showTouchpointView; }
			set { this.RaiseAndSetIfChanged(ref _showTouchpointView, value); }
		}
		protected bool _showCancellationPeriodExpired;
		public bool ShowCancellationPeriodExpired
		{
			get { return _showCancellationPeriodExpired; }
			set { this.RaiseAndSetIfChanged(ref _showCancellationPeriodExpired, value); }
		}

		string _remark;
		public string Remark
		{
			get { return _remark; }
			set { this.RaiseAndSetIfChanged(ref _remark, value); }
		}

		readonly ObservableAsPropertyHelper<bool> _canExecuteCancel;
		public bool CanExecuteCancel => _canExecuteCancel.Value;

		public readonly ReactiveCommand<Unit, Unit> OpenCommunity;
		public readonly ReactiveCommand<Job, string> CancelJob;
		public readonly ReactiveCommand<Unit, Unit> OpenTouchpoint;

		public ViewModelActivator Activator { get; }

		/// <summary>
		/// Construct the Cancel job view model
		/// NOTE: For job of type Execution we need a remark the user can specify to explain the reason for the user cancellation.
		/// </summary>
		public CancelJobViewModel(Job job)
        {
			Activator = new ViewModelActivator();

			Job = job;

			// The expired notice needs all four conditions: the current time is past the
			// free-cancellation time, the client has accepted, the contractor has applied, and the
			// job is ready for execution. It is computed once here and is not refreshed later.
			ShowCancellationPeriodExpired = DateTime.Now > Job.CancellationWithoutChargeUntil && Job.ClientData?.AcceptedAt != null && Job.ContractorData?.AppliedOn != null && Job.Section == JobSection.ReadyForExecution;

			OpenCommunity = ReactiveCommand.CreateFromTask(DoOpenCommunity, outputScheduler: RxApp.MainThreadScheduler);

			// Re-evaluated on every Remark change, so CanExecuteCancel follows what the user
			// types.
			this.WhenAnyValue(vm => vm.Remark)
				.Select(remark => HasValidInputFields(Job, remark))
				.ToProperty(this, vm => vm.CanExecuteCancel, out _canExecuteCancel);


			// The command's input parameter is ignored and the Job property is cancelled instead.
			// Execution is gated on CanExecuteCancel.
			CancelJob = ReactiveCommand.CreateFromObservable<Job, string>(_ => HandleCancelJob(Job), this.WhenAnyValue(vm => vm.CanExecuteCancel), RxApp.MainThreadScheduler);
			// Errors from the dialog or from the REST call arrive here.
			CancelJob.ThrownExceptions.Subscribe(HandleCancelJobException);
			CancelJob.Subscribe(OnCancelJob);

			OpenTouchpoint = ReactiveCommand.CreateFromTask(DoOpenTouchpoint);


			this.WhenActivated(d =>
			{
				// Null contractors are filtered out so the handler can dereference the contractor.
				// The subscription ends when the view deactivates.
				ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor).Where(c => c != null).Subscribe(HandleCurrentContractorUpdated).DisposeWith(d);
			});
        }



		bool HasValidInputFields(Job job, string remark)
		{
			// For example, a ReadyForExecution job with a null or empty remark gives false. Any
			// other section gives true whatever the remark is.
			if(job.Section == JobSection.ReadyForExecution && string.IsNullOrEmpty(remark))
			{
				// Remark should not be empty for jobs that are ready for execution
				return false;
			}

			return true;
		}

		IObservable<string> HandleCancelJob(Job job)
		{
			// Any answer but the positive button is filtered out, so nothing is emitted, no
			// loading dialog appears and OnCancelJob is not called. Remark is read at the moment
			// of the POST.
			return Dialogs.Instance.ShowConfirmAsync
			(
				AppResources.CancelJob.FormatAppResource(),
				AppResources.CancelJob_ConfirmMessage.FormatAppResource(),
				AppResources.CancelJob_ConfirmPositive.FormatAppResource(),
				AppResources.Global_No.FormatAppResource(),
				false
			)
			.ToObservable()
			.ObserveOn(RxApp.MainThreadScheduler)
			.Where(index => index == ButtonType.Positive)
			.Do(_ =>
			{
				Dialogs.Instance.ShowLoading(AppResources.Global_Cancelling.FormatAppResource());
			})
			.SelectMany(_ => GarteBexRestService.Instance.PostCancelJob(job, Remark));
		}

		void HandleCancelJobException(Exception exception)
		{
			Dialogs.Instance.Dismiss();
			LogHost.Log<CancelJobViewModel>(this).Warn(exception, "Error while cancelling job");

			exception.TrackError();

			// Two known REST error types get specific messages. Every other exception goes to the
			// generic handler, titled with the cancel label.
			if (exception is GarteBexRestRequestException virpr && virpr.HasErrorOfType(ExceptionIdentifier.JobAlreadyCancelled))
            {
				// Job already cancelled error
				Dialogs.Instance.ShowError(AppResources.CancelJob_JobAlreadyCancelled.FormatAppResource());
			}
			else if (exception is GarteBexRestRequestException virpr2 && virpr2.HasErrorOfType(ExceptionIdentifier.InvalidJobCancellation))
			{
				Dialogs.Instance.ShowError(AppResources.CancelJob_InvalidJobCancellation.FormatAppResource());
			}
			else
			{
				exception.ShowAssertionOrGenericError(AppResources.CancelJob.FormatAppResource());
			}
		}

		void OnCancelJob(string response)
		{
			Dialogs.Instance.Dismiss();

			// Succesfully confirmed
			AnalyticsHelper.TrackEvent("cancel_job");

			MessageBus.Current.SendMessage(new NotificationBannerEvent(ObvaTra.NotificationBanner.BannerStyle.Success, AppResources.CancelJob_SuccesMessage.FormatAppResource()));

			// The job is removed from its section's local list so it disappears without a refetch.
			// If it is not found, IndexOf returns -1 and nothing is removed.
			var source = JobsManager.Instance.GetListForSection(Job.Section);
			var index = source.Items.Select(c => c.Job).IndexOf(Job);

			if (index >= 0)
			{
				source.RemoveAt(index);
			}
		}

		void HandleCurrentContractorUpdated(Contractor contractor)
		{
			// A null touchpoint list, or one without a CancellingJobs entry, hides the view.
			ShowTouchpointView = contractor.Touchpoints != null && contractor.Touchpoints.FirstOrDefault(t => t.Id == ContractorTouchpointId.CancellingJobs) != null;
		}

		async Task DoOpenTouchpoint()
		{
			var cancellingJobsTouchpoint = ContractorManager.Instance.CurrentContractor.Touchpoints.FirstOrDefault(t => t.Id == ContractorTouchpointId.CancellingJobs);

			// Without a CancellingJobs touchpoint the command completes without opening anything.
			if (cancellingJobsTouchpoint != null)
			{
				await BrowserHelper.OpenUrl(cancellingJobsTouchpoint.Url);
			}
		}

		async Task DoOpenCommunity()
		{
			AnalyticsHelper.TrackEvent("open_community");
			// The community URL is read from the global settings each time the command runs.
			await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.CommunityUrl));
		}
	}
}
