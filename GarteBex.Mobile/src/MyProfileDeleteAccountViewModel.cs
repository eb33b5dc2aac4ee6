/*
 * Lets the user delete their account after giving a reason and confirming in an alert.
 * DeleteAccountConfirmation is enabled by the ValidationContext and shows the alert. The alert's
 * destructive button invokes DeleteAccount, which posts the reason to the server. A successful
 * response records an analytics event and runs ContractorManager's Logout command. The validation
 * rule on Reason is added on activation and removed on deactivation.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using ReactiveUI;
using Splat;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.Extensions;
using Pririrex.Dialogs;

namespace GarteBex.Mobile
{
    public class MyProfileDeleteAccountViewModel : ReactiveObject, IActivatableViewModel, IValidatableViewModel
    {
        private string _reason;
        public string Reason
        {
            get => _reason;
            set => this.RaiseAndSetIfChanged(ref _reason, value);
        }

        /// <summary>
        /// Public field used by both ValidateReason and the validation message. The message is
        /// interpolated when the rule is added, so it shows the value at activation.
        /// </summary>
        public int ReasonMaxLength = 1000;

        public readonly ReactiveCommand<Unit, Unit> DeleteAccountConfirmation;
        public readonly ReactiveCommand<Unit, string> DeleteAccount;

        public ViewModelActivator Activator { get; } = new ViewModelActivator();
        public ValidationContext ValidationContext { get; } = new ValidationContext();

        public MyProfileDeleteAccountViewModel()
        {
            // Enabled only while every rule in ValidationContext passes, so the confirmation alert
            // cannot open for an invalid reason.
            DeleteAccountConfirmation = ReactiveCommand.Create(ShowDeleteAccountConfirmationAlert, ValidationContext.Valid, RxApp.MainThreadScheduler);

            DeleteAccount = ReactiveCommand.CreateFromObservable<Unit, string>(
                _ => GarteBexRestService.Instance.PostDeleteContractor(new PostDeleteContractor(Reason)),
                this.WhenAnyValue(vm => vm.Reason, reason => !string.IsNullOrEmpty(reason)),
                RxApp.MainThreadScheduler
            );

            DeleteAccount.IsExecuting.Subscribe(OnDeleteAccountIsExecuting);
            DeleteAccount.ThrownExceptions.Subscribe(HandleDeleteAccountException);
            DeleteAccount.Subscribe(OnDeleteAccount);

            this.WhenActivated(d =>
            {
                this.ValidationRule(
                    viewModel => viewModel.Reason,
                    ValidateReason,
                    $"Reason is required and can contain up to {ReasonMaxLength} characters."
                ).DisposeWith(d);
            });
        }

        /// <summary>
        /// A reason of 1000 characters passes, while 1001 characters, an empty string or null
        /// fails.
        /// </summary>
        private bool ValidateReason(string reason) => !string.IsNullOrEmpty(reason) && reason.Length <= ReasonMaxLength;

        private void ShowDeleteAccountConfirmationAlert()
        {
            var alert = Dialogs.Instance.CreateAlert(AppResources.MyProfileDeleteAccount_TitleLabel.FormatAppResource(), AppResources.MyProfileDeleteAccount_DeleteQuestion.FormatAppResource());
            alert.SetNeutralButton(AppResources.Global_Cancel.FormatAppResource());
            // Only the destructive button starts deletion; its buttonIndex argument is ignored.
            // The neutral Cancel button just closes the alert.
            alert.SetNegativeButton(AppResources.MyProfileDeleteAccount_TitleLabel.FormatAppResource(), buttonIndex => this.InvokeCommand(DeleteAccount, Unit.Default));
            alert.Show();
        }

        private void OnDeleteAccountIsExecuting(bool isExecuting)
        {
            if (isExecuting)
                Dialogs.Instance.ShowLoading(AppResources.MyProfileDeleteAccount_DeleteIsExecuting.FormatAppResource());
            else
                Dialogs.Instance.Dismiss();
        }

        private void HandleDeleteAccountException(Exception exception)
        {
            this.Log().Warn(exception, "Error while deleting account");
            CrashesHelper.TrackError(exception);
            ExceptionHelper.HandleGenericErrorAlert(exception, AppResources.MyProfileDeleteAccount_TitleLabel.FormatAppResource());
        }

        private void OnDeleteAccount(string response)
        {
            AnalyticsHelper.TrackEvent(AnalyticsHelper.Events.DeleteAccount);
            // Deleting the account ends the session by running the shared Logout command with no
            // argument.
            this.InvokeCommand(ContractorManager.Instance.Logout, Unit.Default);
        }
    }
}
