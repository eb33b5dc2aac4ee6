/*
 * Collects a substitute's first name, last name, phone, email and a remark for a job, then posts
 * them as a substitute request. Submit is enabled only while all five fields pass validation,
 * which is recomputed on every change to any of them. While the request runs, a loading dialog is
 * shown. On success it is dismissed and a success banner is posted; on failure it is dismissed and
 * known server error types are mapped to specific messages. On each activation the view model
 * subscribes to Job and builds the alert text from the active country.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;

namespace GarteBex.Mobile
{
    public class SubstituteRequestViewModel : ReactiveObject, IActivatableViewModel
    {
        protected Job _job;
        public Job Job
        {
            get => _job;
            set => this.RaiseAndSetIfChanged(ref _job, value);
        }
        protected string _firstName;
        public string FirstName
        {
            get => _firstName;
            set => this.RaiseAndSetIfChanged(ref _firstName, value);
        }
        protected string _lastName;
        public string LastName
        {
            get => _lastName;
            set => this.RaiseAndSetIfChanged(ref _lastName, value);
        }
        protected string _phoneNumber;
        public string PhoneNumber
        {
            get => _phoneNumber;
            set => this.RaiseAndSetIfChanged(ref _phoneNumber, value);
        }
        protected string _emailAddress;
        public string EmailAddress
        {
            get => _emailAddress;
            set => this.RaiseAndSetIfChanged(ref _emailAddress, value);
        }
        protected string _remark;
        public string Remark
        {
            get => _remark;
            set => this.RaiseAndSetIfChanged(ref _remark, value);
        }

        /// <summary>
        /// Assigned only inside WhenActivated, so read AlertMessageText only after activation; each
        /// activation replaces this helper with a new one.
        /// </summary>
        protected ObservableAsPropertyHelper<string> _alertMessageText;
        public string AlertMessageText => _alertMessageText.Value;

        protected ObservableAsPropertyHelper<bool> _canExecuteSubmit;
        public bool CanExecuteSubmit => _canExecuteSubmit.Value;

        public ViewModelActivator Activator { get; } = new ViewModelActivator();
        public readonly ReactiveCommand<Unit, Job> Submit;

        public SubstituteRequestViewModel(Job job)
        {
            Job = job;

            // WhenAnyValue emits the current values at once, so CanExecuteSubmit is computed
            // immediately from the still-unset fields.
            this.WhenAnyValue(vm => vm.FirstName, vm => vm.LastName, vm => vm.PhoneNumber,
                              vm => vm.EmailAddress, vm => vm.Remark,
                              (firstname, lastname, phone, emailAdress, remark) => HasValidInputFields(firstname, lastname, phone, emailAdress, remark))
                   .ToProperty(this, vm => vm.CanExecuteSubmit, out _canExecuteSubmit);

            // The lambda reads the properties at execution time, so the request carries whatever
            // the fields hold when Submit runs, and the command is enabled only while
            // CanExecuteSubmit is true.
            Submit = ReactiveCommand.CreateFromObservable(
                () => GarteBexRestService.Instance.PostSubstituteRequest(Job.Id, FirstName, LastName,
                    PhoneNumber, EmailAddress, Remark),
                this.WhenAnyValue(vm => vm.CanExecuteSubmit), outputScheduler: RxApp.MainThreadScheduler);

            // Only the start of execution is handled here. The loading dialog is dismissed by
            // OnSubmit or HandleSubmitException, not when IsExecuting turns false.
            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            Submit.ThrownExceptions.Subscribe(HandleSubmitException);
            Submit.Subscribe(OnSubmit);

            this.WhenActivated(d =>
            {
                // WhenAnyValue emits the current Job first, and HandleJob writes it back; because
                // the value is the same, RaiseAndSetIfChanged raises no notification.
                this.WhenAnyValue(vm => vm.Job).Subscribe(HandleJob).DisposeWith(d);

                // Null countries are filtered out, so GetAlertMessageText is always given a
                // country.
                LocalizationManager.Instance.WhenAnyValue(lm => lm.ActiveCountry)
                                   .Where(c => c != null)
                                   .Select(GetAlertMessageText)
                                   .ToProperty(this, vm => vm.AlertMessageText, out _alertMessageText)
                                   .DisposeWith(d);
            });
        }

        /// <summary>
        /// Names, phone and remark only need to be non-empty, while the email must pass
        /// IsValidEmailAddress. For example, "Ann", "Lee", "0612", a valid email and "" give false
        /// because the remark is empty.
        /// </summary>
        private bool HasValidInputFields(string firstname, string lastname, string phone, string emailAddress, string remark)
        {
            return !string.IsNullOrEmpty(firstname)
                   && !string.IsNullOrEmpty(lastname)
                   && !string.IsNullOrEmpty(phone)
                   && emailAddress.IsValidEmailAddress()
                   && !string.IsNullOrEmpty(remark);
        }

        private void HandleJob(Job job)
        {
            Job = job;
        }

        private string GetAlertMessageText(AppCountry appCountry)
        {
            string label = AppResources.SubstituteRequest_AlertLabel.FormatAppResource();

            // For the United Kingdom, the extra label is added after a blank line, that is, after
            // two newlines.
            if (appCountry.Identifier == CountryIdentifier.UnitedKingdom)
            {
                label += $"\n\n{AppResources.SubstituteRequest_AlertLabelUk.FormatAppResource()}";
            }

            return label;
        }

        private void OnSubmitIsExecuting(bool isExecuting)
        {
            if (isExecuting)
            {
                Dialogs.Instance.ShowLoading(AppResources.Global_Sending.FormatAppResource());
            }
        }

        private void HandleSubmitException(Exception exception)
        {
            this.Log().Warn(exception, "Error while requesting substitute");
            CrashesHelper.TrackError(exception);
            Dialogs.Instance.Dismiss();
            // The checks run in order and the first matching error type decides the message; each
            // branch returns so that only one dialog is shown.
            if (exception is GarteBexRestRequestException restRequestException && restRequestException.HasErrorOfType(ExceptionIdentifier.SubstituteRequestAlreadyExists))
            {
                Dialogs.Instance.ShowError(AppResources.SubstituteRequest_SubstituteRequestAlreadyExistsException.FormatAppResource());
                return;
            }
            if (exception is GarteBexRestRequestException restRequestException2 && restRequestException2.HasErrorOfType(ExceptionIdentifier.SubstituteRequestNotCreatable))
            {
                Dialogs.Instance.ShowAlert(AppResources.SubstituteRequest_Title.FormatAppResource(),
                    "SubstituteRequest_SubstituteRequestNotCreatableException".Translate(FirstName, LastName, FirstName, LastName));
                return;
            }
            if (exception is GarteBexRestRequestException restRequestException3 && restRequestException3.HasErrorOfType(ExceptionIdentifier.JobMatchInProgress))
            {
                Dialogs.Instance.ShowAlert(AppResources.SubstituteRequest_Title.FormatAppResource(),
                    restRequestException3.GetErrorMessageForType(ExceptionIdentifier.JobMatchInProgress));
                return;
            }
            // Every other error, including non-REST ones, goes to the generic handler under the
            // request title.
            ExceptionHelper.ShowAssertionOrGenericError(exception, AppResources.SubstituteRequest_Title.FormatAppResource());
        }

        private void OnSubmit(Job job)
        {
            Dialogs.Instance.Dismiss();
            AnalyticsHelper.TrackEvent("substitute_request");
            MessageBus.Current.SendMessage(new NotificationBannerEvent(ObvaTra.NotificationBanner.BannerStyle.Success, AppResources.Jobs_DetailSuccessMessage.FormatAppResource()));
        }
    }
}
