/*
 * Handles the password-change form and re-authenticates with the new password once the server
 * accepts it. CanExecuteSubmit is derived from the three password fields through
 * HasValidInputFields and gates Submit. Submit posts the new and current passwords. On success,
 * OnSubmit invokes Login, which signs in with the current contractor's email and NewPassword. Each
 * command shows a loading dialog while running. A PasswordMismatch error from the server gets a
 * dedicated alert, and other failures go to a generic alert titled with Title.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using ReactiveUI;
using Splat;
using Akavache;
using Pririrex.Dialogs;

namespace GarteBex.Mobile
{
    public class MyProfileChangePasswordViewModel : ReactiveObject
    {
        private string _title;
        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        private string _currentPassword;
        public string CurrentPassword
        {
            get => _currentPassword;
            set => this.RaiseAndSetIfChanged(ref _currentPassword, value);
        }

        private string _newPassword;
        public string NewPassword
        {
            get => _newPassword;
            set => this.RaiseAndSetIfChanged(ref _newPassword, value);
        }

        private string _confirmNewPassword;
        public string ConfirmNewPassword
        {
            get => _confirmNewPassword;
            set => this.RaiseAndSetIfChanged(ref _confirmNewPassword, value);
        }

        public readonly ReactiveCommand<Unit, Contractor> Submit;
        public readonly ReactiveCommand<Unit, Contractor> Login;

        /// <summary>
        /// Backed by an ObservableAsPropertyHelper, so CanExecuteSubmit is read-only and recomputed
        /// whenever any of the three inputs changes.
        /// </summary>
        protected ObservableAsPropertyHelper<bool> _canExecuteSubmit;
        public bool CanExecuteSubmit => _canExecuteSubmit.Value;

        public MyProfileChangePasswordViewModel()
        {
            Title = AppResources.MyProfileChangePassword_TitleLabel.FormatAppResource();

            // The initial value of false keeps Submit disabled until the fields hold valid input.
            this.WhenAnyValue(
                vm => vm.CurrentPassword,
                vm => vm.NewPassword,
                vm => vm.ConfirmNewPassword,
                HasValidInputFields
            ).ToProperty(this, vm => vm.CanExecuteSubmit, out _canExecuteSubmit, initialValue: false);

            // NewPassword and CurrentPassword are read when the command executes, not when it is
            // created.
            Submit = ReactiveCommand.CreateFromObservable(
                () => GarteBexRestService.Instance.PostUpdateContractor(new PostUpdateContractor(new PostChangePassword(NewPassword, CurrentPassword))),
                this.WhenAnyValue(vm => vm.CanExecuteSubmit),
                RxApp.MainThreadScheduler
            );
            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            Submit.Subscribe(OnSubmit);

            // Takes the email from ContractorManager's current contractor at execution time and
            // pairs it with NewPassword. It has no canExecute, so it is always enabled and is
            // triggered from OnSubmit.
            Login = ReactiveCommand.CreateFromObservable<Contractor>(
                () => ContractorManager.Instance.Login(new LoginInfo(ContractorManager.Instance.CurrentContractor.Email, NewPassword)),
                null,
                RxApp.MainThreadScheduler
            );
            Login.IsExecuting.Subscribe(OnLoginIsExecuting);
            Login.ThrownExceptions.Subscribe(HandleLoginException);
            Login.Subscribe(_ => AnalyticsHelper.TrackEvent("login"));
        }

        /// <summary>
        /// Requires a non-empty current password and a new password of at least 6 characters that
        /// matches its confirmation. For example, "old", "secret1", "secret1" gives true, while
        /// "old", "12345", "12345" gives false because the length is 5.
        /// </summary>
        private bool HasValidInputFields(string currentPassword, string newPassword, string confirmNewPassword)
        {
            // When newPassword or confirmNewPassword is null, ?.Length yields a null int?, and the
            // lifted comparison null >= 6 is false, so null fields are rejected without throwing.
            if (!string.IsNullOrEmpty(currentPassword) && newPassword?.Length >= 6 && confirmNewPassword?.Length >= 6 && newPassword == confirmNewPassword)
                return true;

            return false;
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
            this.Log().Warn(exception, "Error while changing password");
            CrashesHelper.TrackError(exception);

            // The server's PasswordMismatch error (a wrong current password) gets a specific
            // alert, and the method returns before the generic alert.
            if (exception is GarteBexRestRequestException restRequestException && restRequestException.HasErrorOfType(ExceptionIdentifier.PasswordMismatch))
            {
                Dialogs.Instance.ShowAlert(Title, AppResources.MyProfileChangePassword_PasswordMismatch.FormatAppResource(), "Ok");
                return;
            }

            ExceptionHelper.HandleGenericErrorAlert(exception, Title);
        }

        private void OnSubmit(Contractor contractor)
        {
            AnalyticsHelper.TrackEvent("update_profile_change_password");
            // Login takes no input, so Unit.Default is passed. The contractor returned by Submit
            // is not needed here.
            this.InvokeCommand(Login, Unit.Default);
        }

        private void OnLoginIsExecuting(bool isExecuting)
        {
            if (isExecuting)
                Dialogs.Instance.ShowLoading(AppResources.Login_LoginCommandIsExecuting.FormatAppResource());
            else
                Dialogs.Instance.Dismiss();
        }

        private void HandleLoginException(Exception exception)
        {
            this.Log().Warn(exception, "Error while logging in with new password");
            CrashesHelper.TrackError(exception);
            ExceptionHelper.HandleGenericErrorAlert(exception, Title);
        }
    }
}
