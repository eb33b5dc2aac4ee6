/*
 * Holds the logged-in contractor and the device's FCM push token, and runs login, token
 * registration and logout against GarteBexRestService. Login and GetCurrentContractor set
 * CurrentContractor as a side effect. Whenever a contractor and a non-empty token are both
 * present, the token is posted. Logout goes through TryLogout, which deletes a known token first
 * and then runs Logout whether or not the delete succeeded. A successful Logout clears the jobs
 * and the contractor. Command results are delivered on the main thread scheduler, and failures are
 * logged and reported instead of rethrown.
 */
using Akavache;
using ReactiveUI;
using Sentry;
using Splat;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace GarteBex.Mobile
{
    public class ContractorManager : ReactiveObject
    {
        #region Singleton
        private static ContractorManager _instance;
        public static ContractorManager Instance
        {
            get
            {

                if (_instance == null)
                {
                    _instance = new ContractorManager();
                }
                return _instance;
            }
        }
        #endregion

        #region Properties
        private Contractor _currentContractor;
        public Contractor CurrentContractor
        {
            get => _currentContractor;
            set => this.RaiseAndSetIfChanged(ref _currentContractor, value);
        }

        private string _FcmToken;
        public string FcmToken
        {
            get => _FcmToken;
            set => this.RaiseAndSetIfChanged(ref _FcmToken, value);
        }


        #endregion

        #region Commands
        public readonly ReactiveCommand<string, Unit> PostFcmToken;
        public readonly ReactiveCommand<Unit, Unit> TryLogout;
        public readonly ReactiveCommand<string, Unit> DeleteFcmToken;
        public readonly ReactiveCommand<Unit, Unit> Logout;
        #endregion

        /// <summary>
        /// Commands are built before the WhenAnyValue pipeline at the end, because that pipeline
        /// invokes PostFcmToken.
        /// </summary>
        public ContractorManager()
        {
            // Post FCM Token
            PostFcmToken = ReactiveCommand.CreateFromObservable<string, Unit>(GarteBexRestService.Instance.PostFcmToken, outputScheduler: RxApp.MainThreadScheduler);
            PostFcmToken.ThrownExceptions.Subscribe(OnPostFcmTokenThrownExceptions);
            // Try Logout
            TryLogout = ReactiveCommand.Create(DoTryLogout, outputScheduler: RxApp.MainThreadScheduler);
            // Delete FCM Token
            DeleteFcmToken = ReactiveCommand.CreateFromObservable<string, Unit>(GarteBexRestService.Instance.DeleteFcmToken, outputScheduler: RxApp.MainThreadScheduler);
            DeleteFcmToken.ThrownExceptions.Subscribe(OnDeleteFcmTokenThrownExceptions);
            // A successful delete and a failed delete, in OnDeleteFcmTokenThrownExceptions, both
            // end in OnDeleteFcmToken, so logout always follows.
            DeleteFcmToken.Subscribe(_ => OnDeleteFcmToken());
            // Logout
            Logout = ReactiveCommand.CreateFromObservable(() => DoLogout(), outputScheduler: RxApp.MainThreadScheduler);
            Logout.ThrownExceptions.Subscribe(OnLogoutThrownExceptions);
            Logout.Subscribe(_ => AnalyticsHelper.TrackEvent("logout"));


            // Emits on subscription and again when either property changes. For example, if a
            // token arrives before login, the post happens as soon as Login sets
            // CurrentContractor. If the token is replaced later, the new token is posted.
            this.WhenAnyValue(m => m.CurrentContractor, m => m.FcmToken, (arg1, arg2) => (arg1, arg2))
                .Where(t => t.arg1 != null && !string.IsNullOrEmpty(t.arg2))
                .Select(t => t.arg2)
                .InvokeCommand(PostFcmToken);
        }

        /// <summary>
        /// The assignment happens only when the returned observable is subscribed and yields a
        /// contractor. Errors are logged at debug level and then still reach the caller.
        /// </summary>
        public IObservable<Contractor> GetCurrentContractor()
        {
            return GarteBexRestService.Instance.GetContractor()
                .Do(contractor => CurrentContractor = contractor, LogExceptionHandler);
        }

        /// <summary>
        /// Same side effect as GetCurrentContractor. A non-null result can trigger PostFcmToken
        /// through the constructor pipeline.
        /// </summary>
        public IObservable<Contractor> Login(LoginInfo loginInfo)
        {
            return GarteBexRestService.Instance.CheckCredentials(loginInfo)
                .Do(contractor => CurrentContractor = contractor, LogExceptionHandler);
        }

        #region Private methods

        private void OnPostFcmTokenThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while posting FCM token");
            CrashesHelper.TrackError(exception);
        }

        /// <summary>
        /// With no token there is nothing to unregister, so the method skips straight to Logout.
        /// </summary>
        private void DoTryLogout()
        {
            if (!string.IsNullOrEmpty(FcmToken))
            {
                this.InvokeCommand(DeleteFcmToken, FcmToken);
            }
            else
            {
                this.InvokeCommand(Logout, System.Reactive.Unit.Default);
            }
        }

        private void OnDeleteFcmTokenThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while deleting FCM token");
            CrashesHelper.TrackError(exception);
            OnDeleteFcmToken();
        }

        /// <summary>
        /// Clearing the token first keeps it from being reused. A null token is filtered out by the
        /// post pipeline, so clearing it posts nothing.
        /// </summary>
        private void OnDeleteFcmToken()
        {
            FcmToken = null;
            this.InvokeCommand(Logout, System.Reactive.Unit.Default);
        }

        /// <summary>
        /// Jobs are cleared before the contractor is nulled. Neither step runs if the service call
        /// fails, so local state stays intact on a failed logout.
        /// </summary>
        private IObservable<System.Reactive.Unit> DoLogout()
        {
            return GarteBexRestService.Instance.Logout()
                .Do(_ => JobsManager.Instance.Clear(), LogExceptionHandler)
                .Do(_ => CurrentContractor = null, LogExceptionHandler);
        }

        private void OnLogoutThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while logging out.");
            CrashesHelper.TrackError(exception);
        }

        private void LogExceptionHandler(Exception exception)
        {
            this.Log().Debug(exception, "Error");
        }

        #endregion
    }
}
