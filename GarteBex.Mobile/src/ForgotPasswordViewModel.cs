/*
 * Drives the password-reset screen. The ForgotPassword command posts the entered email address to
 * the REST service, and it is enabled only while that address passes IsValidEmailAddress. The
 * command's IsExecuting stream only opens a loading dialog, and both the success and the exception
 * handler dismiss it, so the dialog closes on either outcome. Two known server errors raise
 * OnForgotPasswordError and post an error banner on the message bus, and a successful request
 * posts a success banner.
 */
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using System;
using System.Reactive;
using System.Reactive.Subjects;
using ObvaTra.NotificationBanner;

namespace GarteBex.Mobile
{
    public class ForgotPasswordViewModel : ReactiveObject
    {
        string _emailAddress;
        public string EmailAddress
        {
            get { return _emailAddress; }
            set { this.RaiseAndSetIfChanged(ref _emailAddress, value); }
        }

        /// <summary>
        /// Emits the service's string response, which OnForgotPassword receives but never reads.
        /// </summary>
        public readonly ReactiveCommand<Unit, String> ForgotPassword;

        #region Events

        /// <summary>
        /// Fires only for the contractor-not-found and flooded server errors so a view can react to
        /// them; every other failure bypasses it.
        /// </summary>
        public Subject<Unit> OnForgotPasswordError = new Subject<Unit>();

        #endregion

        #region Constructor

        public ForgotPasswordViewModel()
        {
            // The can-execute stream is re-evaluated on every EmailAddress change. The request
            // reads EmailAddress when the command runs, not when the command is built.
            ForgotPassword = ReactiveCommand.CreateFromObservable<String>(
                () => GarteBexRestService.Instance.PostPasswordForgottenRequest(EmailAddress),
                this.WhenAnyValue(vm => vm.EmailAddress, (emailAddress) => emailAddress.IsValidEmailAddress()),
                RxApp.MainThreadScheduler);
            ForgotPassword.IsExecuting.Subscribe(OnForgotPasswordIsExecuting);
            ForgotPassword.ThrownExceptions.Subscribe(HandleForgotPasswordException);
            ForgotPassword.Subscribe(OnForgotPassword);
        }

        #endregion

        #region Command

        void OnForgotPasswordIsExecuting(bool isExecuting)
        {
            // Only the start of execution is handled here; closing the dialog is left to the
            // result and exception handlers.
            if (isExecuting) Dialogs.Instance.ShowLoading(AppResources.Global_Executing.FormatAppResource());
        }

        void HandleForgotPasswordException(Exception exception)
        {
            this.Log().Warn(exception, $"Error while trying to request forgotten password");
            exception.TrackError();
            Pririrex.Dialogs.Dialogs.Instance.Dismiss();

            if (exception is GarteBexRestRequestException && ((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.ContractorNotFound))
            {
                OnForgotPasswordError.OnNext(Unit.Default);
                MessageBus.Current.SendMessage(
                    new NotificationBannerEvent(BannerStyle.Error, AppResources.ForgotPassword_ForgotPasswordCommandExceptionContractorNotFound.FormatAppResource()));
            }
            else if (exception is GarteBexRestRequestException && ((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.Flooded))
            {
                OnForgotPasswordError.OnNext(Unit.Default);
                MessageBus.Current.SendMessage(
                    new NotificationBannerEvent(BannerStyle.Error, AppResources.ForgotPassword_ForgotPasswordCommandExceptionFlooded.FormatAppResource()));
            }
            else
            {
                // Any other exception, REST or not, goes to the shared assertion-or-generic error
                // path titled with the ForgotPassword resource, and does not fire
                // OnForgotPasswordError.
                exception.ShowAssertionOrGenericError(AppResources.ForgotPassword.FormatAppResource());
            }
        }

        void OnForgotPassword(String response)
        {
            Pririrex.Dialogs.Dialogs.Instance.Dismiss();
            AnalyticsHelper.TrackEvent("forgot_password");
            MessageBus.Current.SendMessage(
                new NotificationBannerEvent(BannerStyle.Success, AppResources.ForgotPassword_SuccesMessage.FormatAppResource()));
        }

        #endregion
    }
}
