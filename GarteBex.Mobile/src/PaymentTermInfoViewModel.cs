/*
 * Holds the texts and flag for a job's guaranteed-payment information screen, plus a command that
 * opens a help desk page. The job is set in the constructor. On activation, its
 * PayoutPreferencesEnabled value feeds GuaranteedPaymentEnabled, and every GlobalData value,
 * starting with the current one, rebuilds the three translated texts from payout settings.
 * ShowHelpDesk records an analytics event and opens a URL taken from the same settings.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI;

namespace GarteBex.Mobile
{
    public class PaymentTermInfoViewModel : ReactiveObject, IActivatableViewModel
    {

        #region Properties

        private Job _job;
        public Job Job
        {
            get => _job;
            set => this.RaiseAndSetIfChanged(ref _job, value);
        }

        private bool _guaranteedPaymentEnabled;
        public bool GuaranteedPaymentEnabled
        {
            get => _guaranteedPaymentEnabled;
            set => this.RaiseAndSetIfChanged(ref _guaranteedPaymentEnabled, value);
        }

        private string _guaranteedPaymentTitle;
        public string GuaranteedPaymentTitle
        {
            get => _guaranteedPaymentTitle;
            set => this.RaiseAndSetIfChanged(ref _guaranteedPaymentTitle, value);
        }

        private string _guaranteedPaymentBody;
        public string GuaranteedPaymentBody
        {
            get => _guaranteedPaymentBody;
            set => this.RaiseAndSetIfChanged(ref _guaranteedPaymentBody, value);
        }

        private string _guaranteedPaymentDisabledIntro;
        public string GuaranteedPaymentDisabledIntro
        {
            get => _guaranteedPaymentDisabledIntro;
            set => this.RaiseAndSetIfChanged(ref _guaranteedPaymentDisabledIntro, value);
        }

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        #endregion

        #region Commands

        public readonly ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ShowHelpDesk;

        #endregion

        #region Constructor

        public PaymentTermInfoViewModel(Job job)
        {
            this.Job = job;

            // With no CanExecute observable the command is always available. It reads
            // GlobalData.Settings without null checks, so those must be loaded before it runs.
            ShowHelpDesk = ReactiveCommand.CreateFromTask(HandleShowHelpDesk, null, RxApp.MainThreadScheduler);

            this.WhenActivated(d =>
            {
                // Emits the current GlobalData immediately, which may be null, and
                // HandlePaymentTermData handles that through its null-conditional reads.
                GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                    .Subscribe(HandlePaymentTermData)
                    .DisposeWith(d);

                this.WhenAnyValue(vm => vm.Job)
                    .Where(j => j != null)
                    .Subscribe(HandleJob)
                    .DisposeWith(d);
            });
        }

        #endregion

        #region Private methods

        void HandleJob(Job job)
        {
            GuaranteedPaymentEnabled = job.PayoutPreferencesEnabled;
        }

        void HandlePaymentTermData(GlobalData globalData)
        {
            // The 3 is only a default passed to GetIntValue, so it applies only when Settings
            // exists. With null GlobalData or Settings, maxDays is null, while percentage falls
            // back to 2.9 through ??.
            var maxDays = globalData?.Settings?.GetIntValue(SettingsIdentifiers.PayoutGuaranteeWithinValue, 3);
            var unitText = (globalData?.Settings?.GetStringValue(SettingsIdentifiers.PayoutGuaranteeWithinUnit)).Translate();
            var percentage = globalData?.Settings?.GetDoubleValue(SettingsIdentifiers.PayoutGuaranteeKickbackPercentage) ?? 2.9;

            GuaranteedPaymentTitle = "PaymentTermInfo_GuaranteedPaymentTitle".Translate(maxDays, unitText);
            // N1 formats with one decimal in the current culture, so 2.9 gives "2.9" or "2,9". The
            // percentage fills two placeholders, and the day count and unit fill the other two.
            GuaranteedPaymentBody = "PaymentTermInfo_GuaranteedPaymentText".Translate(percentage.ToString("N1"), maxDays, unitText, percentage.ToString("N1"));
            GuaranteedPaymentDisabledIntro = "PaymentTermInfo_PaymentTermDisabledIntroLabel".Translate(maxDays, unitText);
        }

        private async System.Threading.Tasks.Task HandleShowHelpDesk()
        {
            AnalyticsHelper.TrackEvent("show_payment_term_info_help_desk");
            await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.PaymentTermHelpDeskURL));
        }

        #endregion

    }

}
