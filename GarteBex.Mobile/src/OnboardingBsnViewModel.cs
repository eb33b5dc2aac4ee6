/*
 * Drives the onboarding step where the user enters a BSN-style number and accepts an agreement
 * before it is saved. On activation Bsn is seeded from the current contractor, upper-cased as it
 * changes, and the labels follow the active country's number type. Submit is enabled only while
 * the number validates for that country and Agreed is true. It either replays the current
 * contractor when the number is unchanged or posts updated personal information. The result is
 * stored back into ContractorManager, while IsExecuting drives a loading dialog and failures are
 * mapped to alerts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Pririrex.Dialogs;
using Newtonsoft.Json;
using ReactiveUI;
using Refit;
using Splat;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public class OnboardingBsnViewModel : ReactiveObject, IActivatableViewModel
    {
        private string _bsn;
        /// <summary>
        /// These helpers are only assigned by ToProperty inside WhenActivated, so reading Title,
        /// Text, BsnNumberLabel or AgreementText before activation dereferences a null field and
        /// throws.
        /// </summary>
        protected ObservableAsPropertyHelper<string> _title;
        protected ObservableAsPropertyHelper<string> _text;
        protected ObservableAsPropertyHelper<string> _bsnNumberLabel;
        protected ObservableAsPropertyHelper<string> _agreementText;
        private bool _agreed;
        
        public readonly ReactiveCommand<Unit, Unit> ToggleAgreed;
        public readonly ReactiveCommand<Unit, Contractor> Submit;

        public string Bsn
        {
            get => _bsn;
            set => this.RaiseAndSetIfChanged(ref _bsn, value);
        }

        public string Title => _title.Value;
        public string Text => _text.Value;
        public string BsnNumberLabel => _bsnNumberLabel.Value;
        public string AgreementText => _agreementText.Value;

        public bool Agreed
        {
            get => _agreed;
            set => this.RaiseAndSetIfChanged(ref _agreed, value);
        }

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public OnboardingBsnViewModel()
        {
            // A null canExecute keeps the toggle always enabled; flipping Agreed re-evaluates
            // canPerformSubmit.
            ToggleAgreed = ReactiveCommand.Create(() =>
            {
                Agreed = !Agreed;
            }, null, RxApp.MainThreadScheduler);

            // WhenAnyValue emits the current pair at once and on every change of either property,
            // so Submit starts disabled while Bsn is null and Agreed is false.
            var canPerformSubmit = this.WhenAnyValue(
                vm => vm.Bsn,
                vm => vm.Agreed,
                (bsn, agreed) => ValidateCanPerformSubmit(bsn, agreed));
            Submit = ReactiveCommand.CreateFromObservable(DoSubmit, canPerformSubmit, RxApp.MainThreadScheduler);
            // These subscriptions live as long as the commands rather than the activation;
            // subscribing to ThrownExceptions keeps failed submissions away from ReactiveUI's
            // default exception handler.
            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            Submit.Subscribe(OnSubmit);
            
            this.WhenActivated(d =>
            {
                ContractorManager.Instance
                    .WhenAnyValue(vm => vm.CurrentContractor)
                    .Subscribe((contractor) =>
                    {
                        // Runs on activation and whenever ContractorManager swaps the contractor,
                        // including after OnSubmit stores the saved one, so the field is reset to
                        // that contractor's Bsn.
                        Bsn = contractor.Bsn;
                    })
                    .DisposeWith(d);
                
                // Null countries are skipped, so each label stays null until a country is set and
                // keeps its last value otherwise.
                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.BsnNumberType.GetTitleLabel())
                    .ToProperty(this, vm => vm.Title, out _title)
                    .DisposeWith(d);

                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.BsnNumberType.GetTextLabel())
                    .ToProperty(this, vm => vm.Text, out _text)
                    .DisposeWith(d);
                
                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.BsnNumberType.GetLabel())
                    .ToProperty(this, vm => vm.BsnNumberLabel, out _bsnNumberLabel)
                    .DisposeWith(d);
                
                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.BsnNumberType.GetAgreementTextLabel())
                    .ToProperty(this, vm => vm.AgreementText, out _agreementText)
                    .DisposeWith(d);

                // Upper-cases in a second write: "ab12" becomes "AB12", which emits again, and
                // rewriting "AB12" is no change, so RaiseAndSetIfChanged ends the cycle; ObserveOn
                // defers the write out of the change notification.
                this
                    .WhenAnyValue(vm => vm.Bsn)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(bsn => !string.IsNullOrWhiteSpace(bsn))
                    .Subscribe(bsn =>
                    {
                        Bsn = bsn.ToUpper();
                    })
                    .DisposeWith(d);
            });
        }

        private bool ValidateCanPerformSubmit(string bsn, bool agreed)
        {
            // Short-circuits, so an empty or null value returns false without calling IsValidBsn
            // or reading the active country.
            return !string.IsNullOrEmpty(bsn) && bsn.IsValidBsn(LocalizationManager.Instance.ActiveCountry.CountryCode) && agreed;
        }
        
        private IObservable<Contractor> DoSubmit()
        {
            var currentContractor = ContractorManager.Instance.CurrentContractor;
            // An unchanged number skips the request and replays the current contractor, so
            // OnSubmit still logs its events and reassigns it.
            if (currentContractor.Bsn == Bsn)
            {
                return Observable.Return(currentContractor);
            }
            
            // The other personal fields are copied from the current contractor; only the Bsn comes
            // from the edited value.
            return GarteBexRestService.Instance.PostUpdateContractor(new PostUpdateContractor(new PersonalInformation(
                firstName: currentContractor.FirstName,
                lastName: currentContractor.LastName,
                birthDate: currentContractor.BirthDate.Value,
                phoneNumber: currentContractor.PhoneNumber,
                bsn: Bsn,
                education: currentContractor.Education,
                gender: currentContractor.Gender
            )));
        }

        private void OnSubmitIsExecuting(bool isExecuting)
        {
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
            this.Log().Warn(exception, "Error while updating BSN");
            CrashesHelper.TrackError(exception);

            // An assertion error is checked first and wins over a duplicate-number error on the
            // same exception; anything else gets the generic alert titled with the number label.
            if (exception is GarteBexRestRequestException restRequestException && restRequestException.HasErrorOfType(ExceptionIdentifier.AssertionFailed))
            {
                Dialogs.Instance.ShowAlert(BsnNumberLabel, restRequestException.GetErrorMessageForType(ExceptionIdentifier.AssertionFailed), "Ok");
            }
            else if (exception is GarteBexRestRequestException contractorBsnAlreadyExistsRestException && contractorBsnAlreadyExistsRestException.HasErrorOfType(ExceptionIdentifier.ContractorBsnAlreadyExists))
            {
                Dialogs.Instance.ShowConfirm(BsnNumberLabel, LocalizationManager.Instance.ActiveCountry.BsnNumberType.GetExceptionMessage(), AppResources.Global_MailUs.FormatAppResource(), AppResources.Global_Cancel.FormatAppResource(), (_) =>
                {
                    HandleBsnAlreadyExistsAlertButtonClicked();
                });
            }
            else
            {
                exception.HandleGenericErrorAlert(BsnNumberLabel);
            }
        }
        
        private void OnSubmit(Contractor contractor)
        {
            AnalyticsHelper.SetUserProperty("OnboardingCompleted", true.ToString());
            AnalyticsHelper.TrackEvent("tutorial_complete", "", "", 0);
            FacebookHelper.LogEvent("fb_mobile_tutorial_completion");
            BranchHelper.LogEvent("COMPLETE_TUTORIAL");
            // The contractor is stored after the analytics calls, which pushes the saved values
            // back through the subscriptions watching CurrentContractor.
            ContractorManager.Instance.CurrentContractor = contractor;
        }

        /// <summary>
        /// As async void its failures cannot be observed by callers, so all exceptions are caught
        /// here; FeatureNotSupportedException from Email.ComposeAsync leads to an alert whose OK
        /// action opens the contact URL from global settings.
        /// </summary>
        private async void HandleBsnAlreadyExistsAlertButtonClicked()
        {
            try
            {
                await Email.ComposeAsync(new EmailMessage
                {
                    To = new List<string> {LocalizationManager.Instance.ActiveCountry.SupportEmailAddress},
                });
            }
            catch (FeatureNotSupportedException)
            {
                Dialogs.Instance.ShowAlert(AppResources.Global_EmailAccount.FormatAppResource(), AppResources.Global_NoEmailAccountSetUp.FormatAppResource(), "OK", async (_) =>
                {
                    await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.ContactURL));
                });
            }
            catch (Exception e)
            {
                e.HandleGenericErrorAlert(AppResources.Global_SendEmail.FormatAppResource());
            }
        }
    }
}
