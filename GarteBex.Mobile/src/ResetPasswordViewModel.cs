/*
 * A view model for setting a new password from two matching entries and a hash passed in at
 * construction. The command can run only while both entries are at least six characters long and
 * equal. Running it posts the new password and hash to the REST service and shows a loading
 * dialog. On success the dialog is dismissed, an analytics event is tracked and a success banner
 * is sent. On failure the error is logged and tracked, and two known server errors emit on
 * OnResetPasswordError with a warning banner, while any other error goes to a generic error
 * display.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using ObvaTra.NotificationBanner;

namespace GarteBex.Mobile
{
    public class ResetPasswordViewModel : ReactiveObject
    {
        public readonly ReactiveCommand<Unit, string> ResetPassword;

        public bool CanExecuteResetPassword => _canExecuteResetPassword.Value;
        readonly ObservableAsPropertyHelper<bool> _canExecuteResetPassword;

        public string NewPassword
        {
            get => _newPassword;
            set => this.RaiseAndSetIfChanged(ref _newPassword, value);
        }

        public string ConfirmNewPassword
        {
            get => _confirmNewPassword;
            set => this.RaiseAndSetIfChanged(ref _confirmNewPassword, value);
        }

        /// <summary>
        /// Emits only for the user-token-not-found and flooded server errors, so subscribers can
        /// react to those two failures.
        /// </summary>
        public Subject<Unit> OnResetPasswordError = new Subject<Unit>();

        string _newPassword;
        string _confirmNewPassword;

        public ResetPasswordViewModel(string hash)
        {
            // The result is recomputed whenever either field changes. For example, "secret1" and
            // "secret1" give true, "abc" and "abc" give false, and a null field gives false.
            this.WhenAnyValue(vm => vm.NewPassword, vm => vm.ConfirmNewPassword, (newPassword, confirmNewPassword) => HasValidInputFields(newPassword, confirmNewPassword)).ToProperty(this,
                vm => vm.CanExecuteResetPassword, out _canExecuteResetPassword);

            // The hash is captured from the constructor argument, while NewPassword is read at the
            // moment the command runs.
            ResetPassword = ReactiveCommand.CreateFromObservable(() => GarteBexRestService.Instance.PostPasswordReset(NewPassword, hash),
                this.WhenAnyValue(vm => vm.CanExecuteResetPassword));

            // Only the transition to true is handled here; the loading dialog is closed by the
            // success and exception handlers.
            this.ResetPassword.IsExecuting.Subscribe(OnResetPasswordIsExecuting);
            this.ResetPassword.ThrownExceptions.Subscribe(HandleResetPasswordException);
            this.ResetPassword.Subscribe(OnResetPassword);
        }

        private bool HasValidInputFields(string newPassword, string confirmNewPassword)
        {
            // When a field is null, `?.Length` yields a null int?, and comparing it with 6 gives
            // false.
            return (newPassword?.Length >= 6 && confirmNewPassword?.Length >= 6 && newPassword == confirmNewPassword);
        }

        private void OnResetPasswordIsExecuting(bool isExecuting)
        {
            if (isExecuting)
            {
                Dialogs.Instance.ShowLoading(StringExtensions.FormatAppResource(AppResources.Global_Executing));
            }
        }

        private void HandleResetPasswordException(Exception exception)
        {
            this.Log().Warn(exception, "Error while trying to reset password");

            CrashesHelper.TrackError(exception);

            Dialogs.Instance.Dismiss();

            // Each matching branch checks for a specific error type on the REST exception; other
            // exception types, or REST errors of other kinds, fall through to the generic handler.
            if (exception is GarteBexRestRequestException && ((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.UserTokenNotFound))
            {
                OnResetPasswordError.OnNext(Unit.Default);
                MessageBus.Current.SendMessage(new NotificationBannerEvent(BannerStyle.Warning, StringExtensions.FormatAppResource(AppResources.ResetPassword_ResetPasswordCommandExceptionUserTokenNotFound)));
            }
            else if (exception is GarteBexRestRequestException && ((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.Flooded))
            {
                OnResetPasswordError.OnNext(Unit.Default);
                MessageBus.Current.SendMessage(new NotificationBannerEvent(BannerStyle.Warning, StringExtensions.FormatAppResource(AppResources.ResetPassword_ResetPasswordCommandExceptionFlooded)));
            }
            else
            {
                ExceptionHelper.ShowAssertionOrGenericError(exception, StringExtensions.FormatAppResource(AppResources.ResetPassword));
            }
        }

        /// <summary>
        /// The string returned by the service is ignored.
        /// </summary>
        void OnResetPassword(string _)
        {
            Dialogs.Instance.Dismiss();

            AnalyticsHelper.TrackEvent("reset_password", "");

            MessageBus.Current.SendMessage(new NotificationBannerEvent(BannerStyle.Success, StringExtensions.FormatAppResource(AppResources.ResetPassword_SuccesMessage)));
        }
    }
}
