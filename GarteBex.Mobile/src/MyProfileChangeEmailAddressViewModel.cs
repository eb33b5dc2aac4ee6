/*
 * Lets the user change the current contractor's email address and then logs in again with the new
 * address and the stored password. Submit posts the change and is enabled only while EmailAddress
 * passes IsValidEmailAddress. On success, OnSubmit runs UpdateLoginInfo with the email returned by
 * the server. UpdateLoginInfo reads the saved login from the secure Akavache cache, swaps in the
 * new email and calls ContractorManager.Login. While the view model is active, the current
 * contractor's email is mirrored into EmailAddress and OldEmailAddress.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using Splat;
using Akavache;
using Pririrex.Dialogs;

namespace GarteBex.Mobile
{
    public class MyProfileChangeEmailAddressViewModel : ReactiveObject, IActivatableViewModel
    {
        private string _title;
        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        private string _emailAddress;
        public string EmailAddress
        {
            get => _emailAddress;
            set => this.RaiseAndSetIfChanged(ref _emailAddress, value);
        }

        /// <summary>
        /// Plain field with no change notification; it takes the contractor's email each time
        /// ContractorManager reports a new current contractor.
        /// </summary>
        public string OldEmailAddress;
        /// <summary>
        /// Filled from the cached login while PerformUpdateLoginInfo runs.
        /// </summary>
        public string CurrentPassword;

        public readonly ReactiveCommand<Unit, Contractor> Submit;
        public readonly ReactiveCommand<string, Contractor> UpdateLoginInfo;

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public MyProfileChangeEmailAddressViewModel()
        {
            Title = AppResources.MyProfileChangeEmailAddress_TitleLabel.FormatAppResource();

            // The factory reads EmailAddress when the command executes, so the posted value is
            // whatever is in the field at that moment. WhenAnyValue re-evaluates
            // IsValidEmailAddress on every edit to enable or disable the command.
            Submit = ReactiveCommand.CreateFromObservable(
                () => GarteBexRestService.Instance.PostUpdateContractor(new PostUpdateContractor(new PostChangeEmailAddress(EmailAddress))),
                this.WhenAnyValue(vm => vm.EmailAddress, emailAddress => emailAddress.IsValidEmailAddress()),
                RxApp.MainThreadScheduler
            );
            // IsExecuting emits true when a run starts and false when it ends, so the loading
            // dialog covers exactly the request.
            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            // Only successful results reach OnSubmit; failures go to ThrownExceptions instead.
            Submit.Subscribe(OnSubmit);

            // Passing null for canExecute leaves this command always enabled; it is meant to be
            // triggered from OnSubmit.
            UpdateLoginInfo = ReactiveCommand.CreateFromObservable<string, Contractor>(PerformUpdateLoginInfo, null, RxApp.MainThreadScheduler);
            UpdateLoginInfo.IsExecuting.Subscribe(OnUpdateLoginInfoIsExecuting);
            UpdateLoginInfo.ThrownExceptions.Subscribe(OnUpdateLoginInfoThrownExceptions);
            UpdateLoginInfo.Subscribe(_ => AnalyticsHelper.TrackEvent("login"));

            // The subscription is disposed through d on deactivation, so contractor updates only
            // overwrite the fields while the view is shown.
            this.WhenActivated(d => 
            {
                ContractorManager.Instance
                    .WhenAnyValue(vm => vm.CurrentContractor)
                    .Subscribe(HandleCurrentContractorUpdated)
                    .DisposeWith(d);
            });
        }

        private void HandleCurrentContractorUpdated(Contractor contractor)
        {
            // Both fields get the same value, so the edit field starts from the server's current
            // address.
            EmailAddress = (OldEmailAddress = contractor.Email);
        }

        private void OnSubmitIsExecuting(bool isExecuting)
        {
            if (isExecuting)
                Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
            else
                Dialogs.Instance.Dismiss();
        }

        private void OnSubmitThrownExceptions(Exception exception)
        {
            this.Log().Warn("Error while changing email address", exception);
            CrashesHelper.TrackError(exception);

            // A server EmailAlreadyExists error gets its own alert, and the method returns early
            // so the generic error handler is skipped.
            if (exception is GarteBexRestRequestException restRequestException && restRequestException.HasErrorOfType(ExceptionIdentifier.EmailAlreadyExists))
            {
                Dialogs.Instance.ShowAlert(Title, AppResources.MyProfileChangeEmailAddress_EmailAlreadyExists.FormatAppResource(), "Ok");
                return;
            }

            ExceptionHelper.ShowAssertionOrGenericError(exception, Title);
        }

        private void OnSubmit(Contractor contractor)
        {
            AnalyticsHelper.TrackEvent("update_profile_change_email_address");
            // Uses the email from the server's response rather than the text field, so the new
            // login matches what the server stored.
            this.InvokeCommand(UpdateLoginInfo, contractor.Email);
        }

        private IObservable<Contractor> PerformUpdateLoginInfo(string emailAddress)
        {
            // Null cache results are filtered out, so Login is only called with a stored login.
            // The stored password is kept and only the email is replaced. SelectMany flattens
            // Login's observable, so the command yields the Contractor that Login returns.
            return BlobCache.Secure.GetLoginAsync()
                .Where(loginInfo => loginInfo != null)
                .Do(loginInfo => CurrentPassword = loginInfo.Password)
                .Select(loginInfo => new LoginInfo(emailAddress, loginInfo.Password))
                .SelectMany(ContractorManager.Instance.Login);
        }

        private void OnUpdateLoginInfoIsExecuting(bool isExecuting)
        {
            if (isExecuting)
                Dialogs.Instance.ShowLoading(AppResources.Login_LoginCommandIsExecuting.FormatAppResource());
            else
                Dialogs.Instance.Dismiss();
        }

        private void OnUpdateLoginInfoThrownExceptions(Exception exception)
        {
            this.Log().Warn("Error while logging in with new email address", exception);
            ExceptionHelper.HandleGenericError(exception);
        }
    }
}
