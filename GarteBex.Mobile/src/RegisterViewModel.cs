/*
 * Backs the registration screen. Register posts the email and password to the REST service, and it
 * is enabled only when the email is valid, the password has at least six characters and the
 * agreement is accepted. On success the credentials become the service's authorization header and
 * are saved to the secure cache, and the returned contractor becomes the current one. While
 * active, the view model strips whitespace from every email change, and ShowAgreement opens the
 * agreement URL from global settings.
 */
using Akavache;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public class RegisterViewModel : ReactiveObject, IActivatableViewModel
    {
        string _email;
        public string Email
        {
            get { return _email; }
            set { this.RaiseAndSetIfChanged(ref _email, value); }
        }

        string _password;
        public string Password
        {
            get { return _password; }
            set { this.RaiseAndSetIfChanged(ref _password, value); }
        }

        bool _agreed;
        public bool Agreed
        {
            get { return _agreed; }
            set { this.RaiseAndSetIfChanged(ref _agreed, value); }
        }

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public readonly ReactiveCommand<Unit, Contractor> Register;
        public readonly ReactiveCommand<Unit, Unit> ToggleAgreed;
        public readonly ReactiveCommand<Unit, Unit> ShowAgreement;

        #region Constructor

        public RegisterViewModel()
        {
            // Re-evaluated whenever any of the three values changes, and all three conditions must
            // hold.
            IObservable<bool> canPerformRegister = this.WhenAnyValue(vm => vm.Email, vm => vm.Password, vm => vm.Agreed, (email, password, agreed) => ValidateCanPerformRegister(email, password, agreed));                

            // Flips Agreed, which in turn re-evaluates canPerformRegister.
            ToggleAgreed = ReactiveCommand.Create(() => { Agreed = !Agreed; }, null, RxApp.MainThreadScheduler);

            // No IsExecuting handler is attached, so unlike the login and forgot-password flows no
            // loading dialog is shown during registration.
            Register = ReactiveCommand.CreateFromObservable<Contractor>(() => GarteBexRestService.Instance.PostRegister(Email, Password), canPerformRegister, RxApp.MainThreadScheduler);
            Register.ThrownExceptions.Subscribe(HandleRegisterException);
            Register.Subscribe(OnRegister);

            ShowAgreement = ReactiveCommand.Create(DoShowAgreement, null, RxApp.MainThreadScheduler);

            this.WhenActivated(d =>
            {
                // Writing the stripped value back causes one more emission. That value is already
                // stripped, so RaiseAndSetIfChanged raises no further change and the loop ends.
                this.WhenAnyValue(vm => vm.Email)
                    .Select(email => email.RemoveAllWhitespace())
                    .Subscribe(email => Email = email)
                    .DisposeWith(d);
            });
        }

        #endregion

        #region Command

        void OnRegister(Contractor contractor)
        {
            // Email and Password are read again when the result arrives, so the header and the
            // saved login use the values held at that moment.
            GarteBexRestService.Instance.SetAuthorizationHeader(new LoginInfo(Email, Password));
            Akavache.LoginMixin.SaveLogin(BlobCache.Secure, Email, Password);
            ContractorManager.Instance.CurrentContractor = contractor;
            AnalyticsHelper.TrackEvent("register");
            FacebookHelper.LogEvent("fb_mobile_complete_registration");
            BranchHelper.LogEvent("COMPLETE_REGISTRATION");
        }

        void HandleRegisterException(Exception exception)
        {
            this.Log().Warn(exception, $"Error while registering");
            exception.TrackError();

            // REST errors of a recognised type show a specific dialog. Any other REST error, and
            // every non-REST exception, falls back to the generic handler titled with the Register
            // resource.
            if (exception is GarteBexRestRequestException)
            {
                if (((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.EmailAlreadyExists))
                    Pririrex.Dialogs.Dialogs.Instance.ShowError(AppResources.Register_RegisterCommandExceptionEmailAlreadyExists.FormatAppResource());
                else if (((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.ApiClientNotFound))
                    Pririrex.Dialogs.Dialogs.Instance.ShowError(AppResources.Register_RegisterCommandExceptionApiClientNotFound.FormatAppResource());
                else if (exception is GarteBexRestRequestException && ((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.Flooded))
                    Pririrex.Dialogs.Dialogs.Instance.ShowError(AppResources.Register_RegisterCommandExceptionFlooded.FormatAppResource());
                else
                    exception.ShowAssertionOrGenericError(AppResources.Register.FormatAppResource());
            }
            else
            {
                exception.ShowAssertionOrGenericError(AppResources.Register.FormatAppResource());
            }
        }

        bool ValidateCanPerformRegister(string email, string password, bool agreed)
        {
            return email.IsValidEmailAddress() && ValidatePassword(password) && agreed;
        }

        bool ValidatePassword(string password)
        {
            // For example, "abc12" (5 characters) fails and "abc123" passes. Null and empty
            // strings fail before Length is read.
            return !string.IsNullOrEmpty(password) && password.Length >= 6;
        }

        /// <summary>
        /// Reads the agreement URL from the manager's current GlobalData settings at the moment it
        /// is invoked, so global data must already be loaded.
        /// </summary>
        async void DoShowAgreement()
        {
            AnalyticsHelper.TrackEvent("register_agreement");
			await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.AgreementURL),
                                   BrowserLaunchMode.SystemPreferred);
        }

        #endregion
    }
}
