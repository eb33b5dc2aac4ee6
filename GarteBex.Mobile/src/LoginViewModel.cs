using Pririrex.Dialogs;
using Newtonsoft.Json;
using ReactiveUI;
using Akavache;
using Splat;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reflection;

namespace GarteBex.Mobile
{
    public class LoginViewModel : ReactiveObject
    {
        protected string _username;
        public string Username
        {
            get { return _username; }
            set { this.RaiseAndSetIfChanged(ref _username, value); }
        }

        protected string _password;
        public string Password
        {
            get { return _password; }
            set { this.RaiseAndSetIfChanged(ref _password, value); }
        }

        public readonly ReactiveCommand<Unit, Contractor> Login;

        public List<DebugUserAccount> DebugCredentials { get; set; } = new List<DebugUserAccount>();
        public bool CredentialsPickerVisibile;

        public LoginViewModel()
        {
            #if DEBUG

            LoadDebugCredentials();

            #endif

            var canExecute = this.WhenAnyValue(vm => vm.Username, vm => vm.Password,
                (username, password) => !string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password));

            Login = ReactiveCommand.CreateFromObservable<Contractor>(() => ContractorManager.Instance.Login(new LoginInfo(Username, Password)), canExecute, RxApp.MainThreadScheduler);
            Login.IsExecuting.Subscribe(OnLoginIsExecuting);
            Login.ThrownExceptions.Subscribe(HandleLoginException);
            Login.Subscribe(OnLogin);
        }

        #region Command

        void OnLoginIsExecuting(bool isExecuting)
        {
            if (isExecuting) Pririrex.Dialogs.Dialogs.Instance.ShowLoading(AppResources.Login_LoginCommandIsExecuting.FormatAppResource());
        }

        void HandleLoginException(Exception exception)
        {
            this.Log().Warn(exception, $"Error while logging in");
            exception.TrackError();
            Pririrex.Dialogs.Dialogs.Instance.Dismiss();

            if (exception is GarteBexRestRequestException
                && ((GarteBexRestRequestException) exception).StatusCode == HttpStatusCode.Unauthorized)
            {
                MessageBus.Current.SendMessage(
                    new NotificationBannerEvent(ObvaTra.NotificationBanner.BannerStyle.Error, AppResources.Login_LoginCommandExceptionUnauthorized.FormatAppResource()));
            }
            else
            {
                exception.ShowAssertionOrGenericError(AppResources.Login_LoginButtonTitle.FormatAppResource());
            }
        }

        void OnLogin(Contractor contractor)
        {
            Pririrex.Dialogs.Dialogs.Instance.Dismiss();
            AnalyticsHelper.TrackEvent("login");
            FacebookHelper.LogEvent("login");
            BranchHelper.LogEvent("login");
        }

        #endregion

        #region Debug Credentials

        void LoadDebugCredentials()
        {

            var assembly = typeof(App).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("GarteBex.Mobile.credentials." + App.Config.Environment + ".json");
            if (stream != null)
            {
                string text = string.Empty;
                using (var reader = new System.IO.StreamReader(stream))
                {
                    text = reader.ReadToEnd();
                }

                try
                {
                    this.DebugCredentials = JsonConvert.DeserializeObject<List<DebugUserAccount>>(text);
                    this.CredentialsPickerVisibile = this.DebugCredentials.Any();
                }
                catch (Exception exception)
                {
                    this.Log().Error(exception);
                }
            }
        }

        public void LoginWithDebugCredentials(DebugUserAccount debugUserAccount)
        {
            Username = debugUserAccount.Username;
            Password = debugUserAccount.Password;
            this.InvokeCommand(Login, Unit.Default);
        }

        #endregion
    }
}
