/*
 * Submit requests a factoring authorization link from the REST service, opens it in the browser,
 * and then sets FirstTimeOpen to false. While the view is active, changes to FirstTimeOpen run
 * RefreshCurrentContractor: at once on first show, and after refreshContractorDelay seconds once
 * the browser call returns. A separate subscription on ContractorManager's CurrentContractor asks
 * the view to close the modal through DismissModal when the contractor's
 * FactoringAuthorizationSignature is true. The loading dialogs shown by both commands are closed
 * by their result and error handlers.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public class FactoringAuthorizationViewModel : ReactiveObject, IActivatableViewModel
    {
        public readonly ReactiveCommand<Unit, ContractorFactoringAuthorizationLink> Submit;
        public readonly ReactiveCommand<Unit, Contractor> RefreshCurrentContractor;
        /// <summary>
        /// Raised when the signature is detected; the view's registered handler decides how the
        /// modal is closed.
        /// </summary>
        public readonly Interaction<Unit, Unit> DismissModal = new Interaction<Unit, Unit>();
        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        bool _firstTimeOpen;
        /// <summary>
        /// Seconds to wait before refreshing once FirstTimeOpen is false, so the refresh starts 3.5
        /// s after the browser call returns.
        /// </summary>
        const double refreshContractorDelay = 3.5;

        public bool FirstTimeOpen { get => _firstTimeOpen; set => this.RaiseAndSetIfChanged(ref _firstTimeOpen, value); }

        public FactoringAuthorizationViewModel()
        {
            // Set before activation, so the first FirstTimeOpen emission is true, which gives a
            // zero delay and no loading dialog.
            FirstTimeOpen = true;

            // Results are delivered on the main thread because the handlers show and dismiss
            // dialogs.
            Submit = ReactiveCommand.CreateFromObservable(GarteBexRestService.Instance.GetFactoringAuthorizationLink, outputScheduler: RxApp.MainThreadScheduler);
            Submit.IsExecuting.Subscribe(OnSubmitIsExcecuting);
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            Submit.Subscribe(OnSubmit);

            RefreshCurrentContractor = ReactiveCommand.CreateFromObservable(ContractorManager.Instance.GetCurrentContractor, outputScheduler: RxApp.MainThreadScheduler);
            RefreshCurrentContractor.ThrownExceptions.Subscribe(OnRefreshCurrentContractorThrownExceptions);
            RefreshCurrentContractor.Subscribe(c =>
            {
                // The returned contractor is not used here; this only closes a loading dialog left
                // by a refresh that follows the browser.
                Dialogs.Instance.Dismiss();
            });

            this.WhenActivated(d => {
                // Closes the modal as soon as the current contractor has signed the factoring
                // authorization, whichever refresh delivered it.
                ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where((Contractor contractor) => contractor.FactoringAuthorizationSignature)
                    .Subscribe(_ =>
                    {
                        // Subscribe starts the interaction; its output is discarded.
                        DismissModal.Handle(Unit.Default).Subscribe();
                    })
                    .DisposeWith(d);

                // Fires once on activation and again whenever FirstTimeOpen changes, so returning
                // from the browser triggers a contractor refresh.
                this.WhenAnyValue(vm => vm.FirstTimeOpen)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Do(OnRefreshCurrentContractorIsExcecuting)
                    .Delay(firstTimeOpen => Observable.Timer(TimeSpan.FromSeconds(firstTimeOpen ? 0 : refreshContractorDelay)))
                    .SelectUnit()
                    .InvokeCommand(RefreshCurrentContractor)
                    .DisposeWith(d);
            });
        }

        /// <summary>
        /// The loading dialog is shown only for refreshes after the browser was opened; the first
        /// refresh runs silently.
        /// </summary>
        void OnRefreshCurrentContractorIsExcecuting(bool firstTimeOpen)
        {
            // On first show firstTimeOpen is true, so no loading dialog is shown.
            if (!firstTimeOpen)
            {
                Dialogs.Instance.ShowLoading(AppResources.Global_Loading.FormatAppResource());
            }
        }

        void OnRefreshCurrentContractorThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while refreshing current contractor");
            exception.TrackError();
            // Closes the loading dialog from a delayed refresh so it does not stay on screen after
            // a failure.
            Dialogs.Instance.Dismiss();
        }

        void OnSubmitIsExcecuting(bool isExecuting)
        {
            // True while the link request runs, false once it succeeds or fails.
            if (isExecuting)
            {
                Dialogs.Instance.ShowLoading(AppResources.Global_Executing.FormatAppResource());
            }
            else
            {
                Dialogs.Instance.Dismiss();
            }
        }

        void OnSubmitThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while fetching contractor factoring authorization link");
            exception.TrackError();
            exception.HandleGenericErrorAlert(AppResources.MyProfile.FormatAppResource());
        }

        /// <summary>
        /// Because this is async void, Submit does not wait for the browser call.
        /// </summary>
        async void OnSubmit(ContractorFactoringAuthorizationLink contractorFactoringAuthorizationLink)
        {
            AnalyticsHelper.TrackEvent("open_factoring_authorization");
            // If FirstTimeOpen is already false from an earlier submit, assigning false raises no
            // change, so no new refresh starts.
            await BrowserHelper.OpenUrl(contractorFactoringAuthorizationLink.FactoringAuthorizationLink);

            // Set only after the browser call returns, which triggers the delayed refresh of the
            // contractor.
            FirstTimeOpen = false;
        }
    }
}
