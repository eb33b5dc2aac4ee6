/*
 * Drives the onboarding step where the user enters a CoC number, seeded from the current
 * contractor on activation and upper-cased as it changes. Submit is enabled only while the active
 * country's CocNumberType accepts the value. It either replays the current contractor when the
 * number is unchanged or posts business information carrying the new number. A successful result
 * is stored in ContractorManager, a loading dialog follows IsExecuting, and errors go to a shared
 * assertion-or-generic alert. The labels follow the active country and remain null until one is
 * set.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using static Pririrex.Dialogs.Dialogs;

namespace GarteBex.Mobile
{
    public class OnboardingCocViewModel : ReactiveObject, IActivatableViewModel
    {
        protected string _cocNumber;
        /// <summary>
        /// Assigned only by ToProperty during activation, so the label properties cannot be read
        /// before the view model is activated.
        /// </summary>
        protected ObservableAsPropertyHelper<string> _cocNumberLabel;
        protected ObservableAsPropertyHelper<string> _cocNumberTitleLabel;
        protected ObservableAsPropertyHelper<string> _cocSkipButtonText;
        
        public readonly ReactiveCommand<Unit, Contractor> Submit;

        public string CocNumber
        {
            get => _cocNumber;
            set => this.RaiseAndSetIfChanged(ref _cocNumber, value);
        }
        
        public string CocNumberLabel => _cocNumberLabel.Value;
        public string CocNumberTitleLabel => _cocNumberTitleLabel.Value;
        public string CocSkipButtonText => _cocSkipButtonText.Value;

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public OnboardingCocViewModel()
        {
            // The canExecute observable emits immediately and on each change, and reads
            // ActiveCountry each time, so null or empty input is left entirely to
            // IsValidCocNumber.
            Submit = ReactiveCommand.CreateFromObservable(
                DoSubmit, 
                this.WhenAnyValue(vm => vm.CocNumber, (cocNumber) => LocalizationManager.Instance.ActiveCountry.CocNumberType.IsValidCocNumber(cocNumber)),
                RxApp.MainThreadScheduler
            );
            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            Submit.Subscribe(OnSubmit);
            
            this.WhenActivated(d =>
            {
                // Null contractors are filtered out, so CocNumber keeps its value until a
                // contractor exists; each later swap, including the one in OnSubmit, resets it.
                ContractorManager.Instance
                    .WhenAnyValue(vm => vm.CurrentContractor)
                    .Where(contractor => contractor != null)
                    .Subscribe((contractor) =>
                    {
                        CocNumber = contractor.CocNumber;
                    })
                    .DisposeWith(d);
                
                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.CocNumberType.GetLabel())
                    .ToProperty(this, vm => vm.CocNumberLabel, out _cocNumberLabel)
                    .DisposeWith(d);

                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.CocNumberType.GetTitleLabel())
                    .ToProperty(this, vm => vm.CocNumberTitleLabel, out _cocNumberTitleLabel)
                    .DisposeWith(d);

                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.CocNumberType.GetSkipButtonText())
                    .ToProperty(this, vm => vm.CocSkipButtonText, out _cocSkipButtonText)
                    .DisposeWith(d);
                
                // Same two-pass upper-casing as the BSN step: "kv12" is rewritten as "KV12", and
                // the repeat write of an identical value raises no further change.
                this
                    .WhenAnyValue(vm => vm.CocNumber)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(coc => !string.IsNullOrWhiteSpace(coc))
                    .Subscribe(coc => { CocNumber = coc.ToUpper(); })
                    .DisposeWith(d);
            });
        }
        
        private IObservable<Contractor> DoSubmit()
        {
            var currentContractor = ContractorManager.Instance.CurrentContractor;
            // Equal numbers skip the request but still flow through OnSubmit, firing the
            // completion analytics.
            if (currentContractor.CocNumber == CocNumber)
            {
                return Observable.Return(currentContractor);
            }
            
            // Every other business field is copied from the current contractor, so only the CoC
            // number changes on the server.
            return GarteBexRestService.Instance.PostUpdateContractor(new PostUpdateContractor(new BusinessInformation(
                companyName: currentContractor.CompanyName,
                cocNumber: CocNumber,
                vatNumber: currentContractor.VatNumber,
                payoutMethod: currentContractor.PayoutMethod,
                payoutNumber: currentContractor.PayoutNumber,
                sortCode: currentContractor.SortCode,
                accountNumber: currentContractor.AccountNumber,
                smallBusinessScheme: currentContractor.SmallBusinessScheme,
                vatInvoiceNumber: currentContractor.VatInvoiceNumber
            )));
        }

        private void OnSubmitIsExecuting(bool isExecuting)
        {
            // True shows the saving overlay and false dismisses it, bracketing each execution.
            if (isExecuting)
            {
                Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
            }
            else
            {
                Dialogs.Instance.Dismiss();
            }
        }

        private void OnSubmitThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while updating CoC number");
            CrashesHelper.TrackError(exception);
            // Unlike the BSN step there is no duplicate-number branch; the helper receives the
            // number label for its alert.
            exception.ShowAssertionOrGenericError(CocNumberLabel);
        }
        
        private void OnSubmit(Contractor contractor)
        {
            AnalyticsHelper.SetUserProperty("OnboardingCompleted", true.ToString());
            AnalyticsHelper.TrackEvent("tutorial_complete", "", "", 0);
            FacebookHelper.LogEvent("fb_mobile_tutorial_completion");
            BranchHelper.LogEvent("COMPLETE_TUTORIAL");
            // Storing the contractor last triggers the activated subscription that refreshes
            // CocNumber.
            ContractorManager.Instance.CurrentContractor = contractor;
        }
    }
}
