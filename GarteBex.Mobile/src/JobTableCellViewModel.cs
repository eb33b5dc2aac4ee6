/*
 * Presents one job as a table cell. The constructor derives the highlight, action title,
 * description and follow-up action from the job's status once, and keeps the substitute-job label
 * in step with the jobs manager's current term variant. Declining a claim takes two steps:
 * DoNotClaimJobConfirmation shows an alert, and its positive button runs DoNotClaimJob, which
 * posts the decision to the REST service. While that post runs, a loading dialog is shown. On
 * success it refreshes the Declarable section and shows a banner; on failure it logs and reports
 * the error and shows an error alert. Dispose must be called to release the label subscription.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using Xamarin.Essentials;
using ObvaTra.NotificationBanner;

namespace GarteBex.Mobile
{
	public class JobTableCellViewModel : ReactiveObject, IActivatableViewModel, IDisposable
	{
		public ViewModelActivator Activator { get; } = new ViewModelActivator();
		/// <summary>
		/// Readonly and set only in the constructor, so the status-derived properties reflect the
		/// job only as it was when the cell was built.
		/// </summary>
		public readonly Job Job;

		/// <summary>
		/// Archives the job through the jobs manager's ArchiveJob command and yields what that
		/// command returns. The manager's command runs each time HideJob executes, not when the
		/// cell is built.
		/// </summary>
		public readonly ReactiveCommand<Unit, Job> HideJob;
		/// <summary>
		/// Only opens the confirmation alert and completes at once. The actual decline happens
		/// later, and only if the user confirms.
		/// </summary>
		public readonly ReactiveCommand<Unit, Unit> DoNotClaimJobConfirmation;
		/// <summary>
		/// Posts a claim decision of false for Job. Results and errors are delivered on the main
		/// thread because the handlers touch dialogs and the message bus.
		/// </summary>
		public readonly ReactiveCommand<Unit, Job> DoNotClaimJob;

		bool _isHighlighted;
		/// <summary>
		/// Copied from the client's HighlightedJobsEnabled flag in HandleJob.
		/// </summary>
		public bool IsHighlighted
		{
			get => _isHighlighted;
			set => this.RaiseAndSetIfChanged(ref _isHighlighted, value);
		}

		/// <summary>
		/// Assigned by ToProperty at the end of the constructor. Its Value follows the manager's
		/// SubstitutionTermVariant until Dispose.
		/// </summary>
		protected ObservableAsPropertyHelper<string> _substituteJobLabelText;
		public string SubstituteJobLabelText => _substituteJobLabelText.Value;

		string _actionTitle;
		public string ActionTitle
		{
			get => _actionTitle;
			set => this.RaiseAndSetIfChanged(ref _actionTitle, value);
		}

		string _actionDescription;
		public string ActionDescription
		{
			get => _actionDescription;
			set => this.RaiseAndSetIfChanged(ref _actionDescription, value);
		}

		/// <summary>
		/// Stays at its default value for every status that HandleJob gives no action, such as
		/// ClaimSubmitted or NoShowClient.
		/// </summary>
		JobCellAction _action;
		public JobCellAction Action
		{
			get => _action;
			set => this.RaiseAndSetIfChanged(ref _action, value);
		}

		public JobTableCellViewModel(Job job)
		{
			Job = job;
			HideJob = ReactiveCommand.CreateFromObservable((Unit _) => JobsManager.Instance.ArchiveJob.Execute(Job));
			DoNotClaimJobConfirmation = ReactiveCommand.CreateFromObservable((Unit _) => ShowDoNotClaimJobConfirmationAlert(), outputScheduler: RxApp.MainThreadScheduler);
			DoNotClaimJob = ReactiveCommand.CreateFromObservable(() => GarteBexRestService.Instance.PostClaimJob(Job, false), outputScheduler: RxApp.MainThreadScheduler);

			// IsExecuting emits false as soon as it is subscribed. Skip(1) drops that first value,
			// so building a cell does not call Dialogs.Dismiss and close a dialog it never opened.
			DoNotClaimJob.IsExecuting.Skip(1).Subscribe(OnDoNotClaimJobIsExecuting);
			// Errors from the post surface here instead of ending the command, so DoNotClaimJob
			// stays usable after a failure.
			DoNotClaimJob.ThrownExceptions.Subscribe(HandleDoNotClaimJobException);
			// Receives the job the service returns on success; only then are the analytics,
			// refresh and banner messages sent.
			DoNotClaimJob.Subscribe(OnDoNotClaimJob);

			// Emits the current Job on subscription, so HandleJob runs once here with the job
			// passed in.
			this.WhenAnyValue(vm => vm.Job).Subscribe(HandleJob);

			// The label's resource key is built from the manager's variant. Changing
			// SubstitutionTermVariant re-translates the label for every cell until it is disposed.
			JobsManager.Instance
				.WhenAnyValue(m => m.SubstitutionTermVariant)
				.Select(v => ("JobTableCell_SubstituteJobLabel_Variant_" + v).Translate())
				.ToProperty(this, vm => vm.SubstituteJobLabelText, out _substituteJobLabelText);
		}

		/// <summary>
		/// Maps the job's status to texts and an action. Each case sets only the properties it
		/// needs and nothing is reset first, so unlisted statuses leave all three at their
		/// defaults. Texts come either from typed AppResources entries or from string keys passed
		/// to Translate with format arguments.
		/// </summary>
		void HandleJob(Job job)
		{
			// Reads job.Client without a null check, so every job given to a cell needs a client.
			IsHighlighted = job.Client.HighlightedJobsEnabled;

			switch (job.JobStatus)
			{
				case JobStatus.DeclinedByClient:
					ActionTitle = AppResources.JobTableCell_ActionTextClientDeclined.FormatAppResource();
					Action = JobCellAction.HideJob;
					break;

				case JobStatus.RevokedByClient:
					ActionTitle = AppResources.JobTableCell_ActionTitleRevokedByClient.FormatAppResource();
					ActionDescription = job.RevokedRemark;
					// Revoked and cancelled jobs already in the Archived section offer no action;
					// in any other section they can be hidden. For example, a RevokedByClient job
					// in Declarable gets HideJob.
					Action = job.Section == JobSection.Archived ? JobCellAction.None : JobCellAction.HideJob;
					break;

				case JobStatus.CancelledByClient:
					ActionTitle = AppResources.JobTableCell_ActionTitleCancelledByClient.FormatAppResource();
					ActionDescription = job.ClientData?.CancelledRemark;
					Action = job.Section == JobSection.Archived ? JobCellAction.None : JobCellAction.HideJob;
					break;

				case JobStatus.SubstituteAccepted:
					ActionTitle = AppResources.JobTableCell_ActionTitleSubstituteAccepted.FormatAppResource();
					// Requires SourceSubstituteRequest and its TargetContractor to be set for this
					// status; the contractor's first and last names fill the description.
					ActionDescription = "JobTableCell_ActionDescriptionSubstituteAccepted".Translate(job.SourceSubstituteRequest.TargetContractor.FirstName,job.SourceSubstituteRequest.TargetContractor.LastName);
					break;

				case JobStatus.ClaimPendingRevoked:
					ActionTitle = AppResources.JobTableCell_ActionTitleRevokedByClient.FormatAppResource();
					// Both claim-pending cases reuse the revoked or cancelled title, put the
					// client's remark into the shared claim-pending text, and offer ClaimJob.
					ActionDescription = "JobTableCell_ActionDescriptionClaimPending".Translate(job.RevokedRemark);
					Action = JobCellAction.ClaimJob;
					break;

				case JobStatus.ClaimPendingCancelled:
					ActionTitle = AppResources.JobTableCell_ActionTitleCancelledByClient.FormatAppResource();
					ActionDescription = "JobTableCell_ActionDescriptionClaimPending".Translate(job.ClientData?.CancelledRemark);
					Action = JobCellAction.ClaimJob;
					break;

				case JobStatus.ClaimSubmitted:
					// Every claim-outcome status from here to ClaimRejected shares the
					// cancelled-by-client title and differs only in its description.
					ActionTitle = AppResources.JobTableCell_ActionTitleCancelledByClient.FormatAppResource();
					ActionDescription = AppResources.JobTableCell_ActionDescriptionClaimSubmitted.FormatAppResource();
					break;

				case JobStatus.ClaimAccepted:
					ActionTitle = AppResources.JobTableCell_ActionTitleCancelledByClient.FormatAppResource();
					ActionDescription = AppResources.JobTableCell_ActionDescriptionClaimAccepted.FormatAppResource();
					break;

				case JobStatus.ClaimDisputed:
					ActionTitle = AppResources.JobTableCell_ActionTitleCancelledByClient.FormatAppResource();
					ActionDescription = AppResources.JobTableCell_ActionDescriptionClaimDisputed.FormatAppResource();
					break;

				case JobStatus.ClaimRejected:
					ActionTitle = AppResources.JobTableCell_ActionTitleCancelledByClient.FormatAppResource();
					ActionDescription = AppResources.JobTableCell_ActionDescriptionClaimRejected.FormatAppResource();
					break;

				case JobStatus.DeclarationPending:
					ActionTitle = AppResources.JobTableCell_ActionTitleDeclarationPending.FormatAppResource();
					break;

				case JobStatus.DeclarationAccepted:
					ActionTitle = AppResources.JobTableCell_ActionTitleDeclarationAccepted.FormatAppResource();
					// This is null when PayoutContract is missing. That case, and any preference
					// not listed, leaves ActionDescription unset.
					switch (job.Declaration.PayoutContract?.Preference)
					{
						case PayoutPreference.WithinDaysGuarantee:
							// Both settings are read through ?., so a missing GlobalData or
							// Settings gives a null day count and a null unit key, and both are
							// still passed to Translate. The value 3 is handed to GetIntValue
							// along with the key.
							int? days = GlobalDataManager.Instance.GlobalData?.Settings?.GetIntValue(SettingsIdentifiers.PayoutGuaranteeWithinValue, 3);
							string unitString = (GlobalDataManager.Instance.GlobalData?.Settings?.GetStringValue(SettingsIdentifiers.PayoutGuaranteeWithinUnit)).Translate();
							ActionDescription = "JobTableCell_ActionDescriptionDeclarationAcceptedWithinDaysGuarantee".Translate(days, unitString);
							break;

						case PayoutPreference.AfterClientPaidInvoice:
							ActionDescription = "JobTableCell_ActionDescriptionDeclarationAcceptedAfterClientPaidInvoice".Translate(job.Client.CompanyName);
							break;
					}
					break;

				case JobStatus.DeclarationDeclined:
					ActionTitle = AppResources.JobTableCell_ActionTitleDeclarationDeclined.FormatAppResource();
					ActionDescription = "JobTableCell_ActionDescriptionDeclarationDeclined".Translate(job.Client.CompanyName);
					Action = JobCellAction.ViewCounterOffer;
					break;

				case JobStatus.DeclarationWithAdditionalExpensesDeclined:
					ActionTitle = AppResources.JobTableCell_ActionTitleDeclarationWithAdditionalExpensesDeclined.FormatAppResource();
					ActionDescription = "JobTableCell_ActionDescriptionDeclarationDeclined".Translate(job.Client.CompanyName);
					Action = JobCellAction.ViewCounterOffer;
					break;

				case JobStatus.Declarable:
					ActionTitle = AppResources.JobTableCell_ActionTitleDeclarable.FormatAppResource();
					Action = JobCellAction.SubmitHours;
					break;

				case JobStatus.SubstituteThroughGarteBexRequested:
					ActionTitle = AppResources.JobStatus_SubstituteThroughGarteBexRequested.FormatAppResource();
					// A null or zero SubstituteWorkIntentCount fails the > 0 test, giving an empty
					// description and no action. Otherwise both the singular and plural texts are
					// built with the count, Pluralize chooses between them by its Value, and the
					// cell links to the work intents.
					ActionDescription = job.SubstituteWorkIntentCount > 0 ? job.SubstituteWorkIntentCount.Value.Pluralize("JobStatus_SubstituteThroughGarteBexRequested_Description_Singular".Translate(job.SubstituteWorkIntentCount), "JobStatus_SubstituteThroughGarteBexRequested_Description_Plural".Translate(job.SubstituteWorkIntentCount)) : string.Empty;
					Action = job.SubstituteWorkIntentCount > 0 ? JobCellAction.ViewSubstituteWorkIntents : JobCellAction.None;
					break;

				case JobStatus.SubstitutePending:
					ActionTitle = "JobTableCell_ActionTitleSubstitutePending".Translate(job.SourceSubstituteRequest.TargetContractor.FirstName, job.SourceSubstituteRequest.TargetContractor.LastName);
					break;

				case JobStatus.SubstituteDeclined:
					ActionTitle = "JobTableCell_ActionTitleSubstituteDeclined".Translate(job.SourceSubstituteRequest.TargetContractor.FirstName, job.SourceSubstituteRequest.TargetContractor.LastName);
					ActionDescription = AppResources.JobTableCell_ActionDescriptionSubstituteDeclined.FormatAppResource();
					break;

				case JobStatus.NoShowClient:
					ActionTitle = AppResources.JobTableCell_ActionTitleNoShowClient.FormatAppResource();
					break;

				case JobStatus.NoShowContractor:
					ActionTitle = AppResources.JobTableCell_ActionTitleNoShowContractor.FormatAppResource();
					ActionDescription = AppResources.JobTableCell_ActionDescriptionNoShowContractor.FormatAppResource();
					break;

				case JobStatus.CancelledByContractor:
					ActionTitle = AppResources.JobTableCell_ActionTitleCancelledByContractor.FormatAppResource();
					break;

				case JobStatus.Archived:
					ActionTitle = AppResources.JobTableCell_ActionTitleArchived.FormatAppResource();
					break;

				case JobStatus.SubstituteJobApplicationPending:
					ActionTitle = AppResources.JobTableCell_ActionTitleSubstituteJobApplicationPending.FormatAppResource();
					ActionDescription = AppResources.JobTableCell_ActionDescriptionSubstituteJobApplicationPending.FormatAppResource();
					break;
			}
		}

		/// <summary>
		/// Shows a cancellable alert and returns a single Unit right away, so
		/// DoNotClaimJobConfirmation finishes before the user answers. Cancel has no handler; only
		/// the positive button starts DoNotClaimJob.
		/// </summary>
		IObservable<Unit> ShowDoNotClaimJobConfirmationAlert()
		{
			var alert = Dialogs.Instance.CreateAlert(AppResources.ClaimJob_DoNotClaimAlertTitle.FormatAppResource(), AppResources.ClaimJob_DoNotClaimAlertMessage.FormatAppResource(), null, null, true);
			alert.SetNeutralButton(AppResources.Global_Cancel.FormatAppResource(), null);
			alert.SetPositiveButton(AppResources.ClaimJob_DoNotClaimAlertPositiveButton.FormatAppResource(), (_) => this.InvokeCommand(DoNotClaimJob, Unit.Default));
			alert.Show();
			return Observable.Return(Unit.Default);
		}

		/// <summary>
		/// Ties the loading dialog to command execution: true when the post starts, false when it
		/// finishes or fails.
		/// </summary>
		void OnDoNotClaimJobIsExecuting(bool isExecuting)
		{
			if (isExecuting)
			{
				Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
			}
			else
			{
				Dialogs.Instance.Dismiss();
			}
		}

		/// <summary>
		/// Logs a warning, reports the error, then shows a generic error alert that uses the job's
		/// title.
		/// </summary>
		void HandleDoNotClaimJobException(Exception exception)
		{
			this.Log().Warn(exception, "Error while not claiming job");
			CrashesHelper.TrackError(exception);
			exception.HandleGenericErrorAlert(Job.Title);
		}

		/// <summary>
		/// The returned job is not used. The Declarable section is asked to refresh through the
		/// message bus, and a success banner is posted for whatever view shows banners.
		/// </summary>
		void OnDoNotClaimJob(Job job)
		{
			AnalyticsHelper.TrackEvent("claim_job", "", "", 0, true);
			MessageBus.Current.SendMessage(new RefreshJobSectionEvent(JobSection.Declarable));
			MessageBus.Current.SendMessage(new NotificationBannerEvent(BannerStyle.Success, AppResources.Jobs_DetailSuccessMessage.FormatAppResource()));
		}

		/// <summary>
		/// Releases the label's subscription on the manager, which otherwise keeps the cell alive.
		/// </summary>
		public void Dispose()
		{
			_substituteJobLabelText.Dispose();
		}

		/// <summary>
		/// Two cells are equal when their jobs are equal by Job.Equals; IsHighlighted, the texts
		/// and Action play no part.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is JobTableCellViewModel vm && vm.Job.Equals(Job);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
