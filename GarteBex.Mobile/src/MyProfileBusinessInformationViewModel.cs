/*
 * Holds a contractor's business details while they are being edited: company name, CocNumber, VAT
 * number, VAT invoice number, small-business-scheme date and one payout method, built from IBAN
 * parts, a card number or a sort code and account number. On activation the fields are filled from
 * ContractorManager's current contractor, and labels and row visibility follow
 * LocalizationManager's active country. Validation of the editable fields produces
 * CanExecuteSubmit, which gates Submit. Submit posts to the REST service and writes the returned
 * contractor back into ContractorManager, and that write flows back into the seeding handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Pririrex.Dialogs;
using PhoneNumbers;
using ReactiveUI;
using Splat;
using Xamarin.Essentials;
using static Pririrex.Dialogs.Dialogs;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Being IActivatableViewModel means every subscription made inside WhenActivated lives only
    /// while the view is active and is disposed when it deactivates.
    /// </summary>
    public class MyProfileBusinessInformationViewModel : ReactiveUI.ReactiveObject, ReactiveUI.IActivatableViewModel
    {
        // Observables
        protected ReactiveUI.ObservableAsPropertyHelper<string> _cocNumberLabel;
        /// <summary>
        /// This helper and the other label and visibility helpers below are assigned through out
        /// parameters inside WhenActivated. They stay null until the first activation, so their
        /// properties must not be read before then. Each new activation replaces them.
        /// </summary>
        protected ReactiveUI.ObservableAsPropertyHelper<string> _vatNumberLabel;
        protected ReactiveUI.ObservableAsPropertyHelper<string> _vatInfoText;
        protected ReactiveUI.ObservableAsPropertyHelper<string> _vatInfoTextLink;
        protected ReactiveUI.ObservableAsPropertyHelper<string> _vatInputPlaceholder;
        protected ReactiveUI.ObservableAsPropertyHelper<bool> _showVatInvoiceNumberRow;
        protected ReactiveUI.ObservableAsPropertyHelper<bool> _showSmallBusinessSchemeRow;
        protected ReactiveUI.ObservableAsPropertyHelper<string> _smallBusinessSchemeLabel;
        protected ReactiveUI.ObservableAsPropertyHelper<bool> _canSelectSmallBusinessScheme;
        protected ReactiveUI.ObservableAsPropertyHelper<string> _payoutMethodsDisabledText;
        protected ReactiveUI.ObservableAsPropertyHelper<bool> _canExecuteSubmit;

        // Variables
        protected string _title;
        public string Title
        {
            get { return _title; }
            set { this.RaiseAndSetIfChanged(ref _title, value); }
        }

        protected string _companyName;
        public string CompanyName
        {
            get { return _companyName; }
            set { this.RaiseAndSetIfChanged(ref _companyName, value); }
        }

        protected string _cocNumber;
        public string CocNumber
        {
            get { return _cocNumber; }
            set { this.RaiseAndSetIfChanged(ref _cocNumber, value); }
        }

        protected string _vatNumber;
        public string VatNumber
        {
            get { return _vatNumber; }
            set { this.RaiseAndSetIfChanged(ref _vatNumber, value); }
        }

        /// <summary>
        /// Always overwritten with the contractor's stored VAT number and never coalesced.
        /// HasValidInputFields reads it so that a stored VAT number cannot be cleared to blank.
        /// </summary>
        protected string _previousVatNumber;
        public string PreviousVatNumber
        {
            get { return _previousVatNumber; }
            set { this.RaiseAndSetIfChanged(ref _previousVatNumber, value); }
        }

        protected string _vatInvoiceNumber;
        public string VatInvoiceNumber
        {
            get { return _vatInvoiceNumber; }
            set { this.RaiseAndSetIfChanged(ref _vatInvoiceNumber, value); }
        }

        /// <summary>
        /// CountryCode, Checksum, BankIdentifier.Key and BankAccountNumber are the four pieces of a
        /// domestic IBAN. They are joined in that order into PayoutNumber.
        /// </summary>
        protected string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            set { this.RaiseAndSetIfChanged(ref _countryCode, value); }
        }

        protected string _checksum;
        public string Checksum
        {
            get { return _checksum; }
            set { this.RaiseAndSetIfChanged(ref _checksum, value); }
        }

        /// <summary>
        /// An entry from the active country's Banks list, of which only the Key becomes part of the
        /// IBAN. The default pair means no bank is chosen yet.
        /// </summary>
        protected KeyValuePair<string, string> _bankIdentifier;
        public KeyValuePair<string, string> BankIdentifier
        {
            get { return _bankIdentifier; }
            set { this.RaiseAndSetIfChanged(ref _bankIdentifier, value); }
        }

        protected string _bankAccountNumber;
        public string BankAccountNumber
        {
            get { return _bankAccountNumber; }
            set { this.RaiseAndSetIfChanged(ref _bankAccountNumber, value); }
        }

        protected string _payoutNumber;
        public string PayoutNumber
        {
            get { return _payoutNumber; }
            set { this.RaiseAndSetIfChanged(ref _payoutNumber, value); }
        }

        /// <summary>
        /// When true, the four IBAN parts are no longer joined into PayoutNumber, and PayoutNumber
        /// holds the whole IBAN directly.
        /// </summary>
        protected bool _isInternationalBankAccount;
        public bool IsInternationalBankAccount
        {
            get { return _isInternationalBankAccount; }
            set { this.RaiseAndSetIfChanged(ref _isInternationalBankAccount, value); }
        }

        protected string _sortCode;
        public string SortCode
        {
            get { return _sortCode; }
            set { this.RaiseAndSetIfChanged(ref _sortCode, value); }
        }

        protected string _accountNumber;
        public string AccountNumber
        {
            get { return _accountNumber; }
            set { this.RaiseAndSetIfChanged(ref _accountNumber, value); }
        }

        /// <summary>
        /// Null means no method is chosen. HasValidInputFields then returns false, which keeps
        /// Submit disabled.
        /// </summary>
        protected PayoutMethodIdentifier? _selectedPayoutMethod;
        public PayoutMethodIdentifier? SelectedPayoutMethod
        {
            get { return _selectedPayoutMethod; }
            set { this.RaiseAndSetIfChanged(ref _selectedPayoutMethod, value); }
        }

        // Observer to property
        public string CocNumberLabel => _cocNumberLabel.Value;
        public string VatNumberLabel => _vatNumberLabel.Value;
        public string VatInfoText => _vatInfoText.Value;
        public string VatInfoTextLink => _vatInfoTextLink.Value;
        public string VatInputPlaceholder => _vatInputPlaceholder.Value;
        public bool ShowVatInvoiceNumberRow => _showVatInvoiceNumberRow.Value;
        public bool ShowSmallBusinessSchemeRow => _showSmallBusinessSchemeRow.Value;
        public string SmallBusinessSchemeLabel => _smallBusinessSchemeLabel.Value;
        /// <summary>
        /// SmallBusinessSchemeText, its link and its button text are set only by
        /// HandleSmallBusinessSchemeDate.
        /// </summary>
        protected string _smallBusinessSchemeText;
        public string SmallBusinessSchemeText
        {
            get { return _smallBusinessSchemeText; }
            set { this.RaiseAndSetIfChanged(ref _smallBusinessSchemeText, value); }
        }

        protected string _smallBusinessSchemeTextLink;
        public string SmallBusinessSchemeTextLink
        {
            get { return _smallBusinessSchemeTextLink; }
            set { this.RaiseAndSetIfChanged(ref _smallBusinessSchemeTextLink, value); }
        }

        /// <summary>
        /// Taken from the contractor on every update without coalescing. A non-null value means the
        /// scheme is on, and it is sent as-is by Submit.
        /// </summary>
        protected DateTime? _smallBusinessSchemeDate;
        public DateTime? SmallBusinessSchemeDate
        {
            get { return _smallBusinessSchemeDate; }
            set { this.RaiseAndSetIfChanged(ref _smallBusinessSchemeDate, value); }
        }

        protected string _smallBusinessSchemeButtonText;
        public string SmallBusinessSchemeButtonText
        {
            get { return _smallBusinessSchemeButtonText; }
            set { this.RaiseAndSetIfChanged(ref _smallBusinessSchemeButtonText, value); }
        }

        public bool CanSelectSmallBusinessScheme => _canSelectSmallBusinessScheme.Value;
        public string PayoutMethodsDisabledText => _payoutMethodsDisabledText.Value;
        public bool CanExecuteSubmit => _canExecuteSubmit.Value;

        // Commands
        public readonly ReactiveCommand<Unit, Contractor> Submit;
        public readonly ReactiveCommand<Unit, Unit> ShowSmallBusinessScheme;
        public readonly ReactiveCommand<Unit, Unit> ShowVatInfo;
        public readonly ReactiveCommand<Unit, Unit> ContactSupport;

        // Reactive View Model
        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public MyProfileBusinessInformationViewModel()
        {
            Title = $"{AppResources.MyProfile_BusinessInformationButton}".FormatAppResource();

            // WhenAnyValue emits the current values at once. With every field still null,
            // HasValidInputFields returns false at the payout-method check and never reaches
            // ActiveCountry. The false initial value covers the moment before that first result.
            _canExecuteSubmit = this
                .WhenAnyValue(vm => vm.CocNumber, vm => vm.VatNumber, vm => vm.SelectedPayoutMethod, vm => vm.PayoutNumber, vm => vm.VatInvoiceNumber, vm => vm.SortCode, vm => vm.AccountNumber, HasValidInputFields)
                .ToProperty(this, vm => vm.CanExecuteSubmit, initialValue: false);

            // Becomes true only for a non-blank VAT number that the active country's VAT type
            // accepts.
            _canSelectSmallBusinessScheme = this
                .WhenAnyValue(vm => vm.VatNumber, HasValidVatNumber)
                .ToProperty(this, vm => vm.CanSelectSmallBusinessScheme, initialValue: false);

            // The request is built from the field values at execution time.
            // SelectedPayoutMethod.Value cannot throw here, because CanExecuteSubmit is false
            // whenever the method is null.
            Submit = ReactiveCommand.CreateFromObservable(() =>
                GarteBexRestService.Instance.PostUpdateContractor(
                    new PostUpdateContractor(
                        new BusinessInformation(
                            CompanyName,
                            CocNumber,
                            VatNumber,
                            SelectedPayoutMethod.Value,
                            PayoutNumber,
                            SortCode,
                            AccountNumber,
                            SmallBusinessSchemeDate,
                            VatInvoiceNumber)))
                , this.WhenAnyValue(vm => vm.CanExecuteSubmit)
                , RxApp.MainThreadScheduler);

            // Shows a loading dialog while the request runs and dismisses it when the request
            // finishes or fails.
            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            // Handling ThrownExceptions keeps request failures from reaching ReactiveUI's default
            // exception handler.
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            // Receives the contractor returned by the service after a successful post.
            Submit.Subscribe(OnSubmit);

            // Passing null as canExecute leaves these three commands always enabled.
            ShowSmallBusinessScheme = ReactiveCommand.CreateFromTask(HandleShowSmallBusinessScheme, null, RxApp.MainThreadScheduler);
            ShowVatInfo = ReactiveCommand.CreateFromTask(HandleShowVatInfo, null, RxApp.MainThreadScheduler);
            ContactSupport = ReactiveCommand.CreateFromTask(HandleContactSupport, null, RxApp.MainThreadScheduler);

            this.WhenActivated(d =>
            {
                // The subscription emits the current contractor immediately, so the fields are
                // seeded on every activation. OnSubmit's write to CurrentContractor triggers it
                // again.
                ContractorManager.Instance
                    .WhenAnyValue(vm => vm.CurrentContractor)
                    .Subscribe(HandleCurrentContractorUpdated)
                    .DisposeWith(d);

                // The null filter means a country change to null leaves the last label in place
                // rather than clearing it.
                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.CocNumberType.GetLabel())
                    .ToProperty(this, vm => vm.CocNumberLabel, out _cocNumberLabel)
                    .DisposeWith(d);

                // Forces CocNumber to upper case. Typing "ab12" sets "AB12", which emits once
                // more. The value is then unchanged, so RaiseAndSetIfChanged raises nothing and
                // the loop stops. ObserveOn defers the write so it does not re-enter the setter
                // that fired it.
                this
                    .WhenAnyValue(vm => vm.CocNumber)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(coc => !string.IsNullOrWhiteSpace(coc))
                    .Subscribe(coc => CocNumber = coc.ToUpper())
                    .DisposeWith(d);

                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.VatNumberType.GetTitleLabel())
                    .ToProperty(this, vm => vm.VatNumberLabel, out _vatNumberLabel)
                    .DisposeWith(d);

                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.VatNumberType.GetVatInfoText())
                    .ToProperty(this, vm => vm.VatInfoText, out _vatInfoText)
                    .DisposeWith(d);

                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.VatNumberType.GetVatInfoTextLink())
                    .ToProperty(this, vm => vm.VatInfoTextLink, out _vatInfoTextLink)
                    .DisposeWith(d);

                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.VatNumberType.GetLabel())
                    .ToProperty(this, vm => vm.VatInputPlaceholder, out _vatInputPlaceholder)
                    .DisposeWith(d);

                // The small-business-scheme row is shown only for countries that define a scheme
                // type.
                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.SmallBusinessSchemeType != null)
                    .ToProperty(this, vm => vm.ShowSmallBusinessSchemeRow, out _showSmallBusinessSchemeRow)
                    .DisposeWith(d);

                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.SmallBusinessSchemeType.GetTitleLabel())
                    .ToProperty(this, vm => vm.SmallBusinessSchemeLabel, out _smallBusinessSchemeLabel)
                    .DisposeWith(d);

                // CombineLatest emits only after both the date and the country have produced a
                // value. After that it emits on either change, filtered to countries with a scheme
                // type.
                this
                    .WhenAnyValue(vm => vm.SmallBusinessSchemeDate)
                    .CombineLatest(LocalizationManager.Instance.WhenAnyValue(cm => cm.ActiveCountry), (smallBusinessSchemeDate, activeCountry) => (smallBusinessSchemeDate, activeCountry))
                    .Where(t => t.activeCountry != null && t.activeCountry.SmallBusinessSchemeType != null)
                    .Subscribe(HandleSmallBusinessSchemeDate)
                    .DisposeWith(d);

                // The VAT invoice number row appears only for countries whose HasVatInvoiceNumber
                // is set.
                LocalizationManager.Instance
                    .WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.HasVatInvoiceNumber)
                    .ToProperty(this, vm => vm.ShowVatInvoiceNumberRow, out _showVatInvoiceNumberRow)
                    .DisposeWith(d);

                // Rebuilds the IBAN from its parts whenever one of them changes. For example "XX"
                // + "12" + "BANK" + "0123456789" gives "XX12BANK0123456789".
                // IsInternationalBankAccount and SelectedPayoutMethod are read at emission time,
                // so changing only those does not rerun this pipeline.
                this
                    .WhenAnyValue(vm => vm.CountryCode, vm => vm.Checksum, vm => vm.BankIdentifier, vm => vm.BankAccountNumber, HandleFieldsUpdated)
                    .Where(_ => !IsInternationalBankAccount && SelectedPayoutMethod == PayoutMethodIdentifier.IBAN)
                    .Subscribe(iban => PayoutNumber = iban)
                    .DisposeWith(d);

                // Fills the translated text with the method's name and the country's support
                // address. Nothing is emitted until both a method and a country exist.
                this
                    .WhenAnyValue(vm => vm.SelectedPayoutMethod)
                    .CombineLatest(LocalizationManager.Instance.WhenAnyValue(cm => cm.ActiveCountry), (selectedPayoutMethod, activeCountry) => (selectedPayoutMethod, activeCountry))
                    .Where(t => t.selectedPayoutMethod != null && t.activeCountry != null)
                    .Select(t => "MyProfileBusinessInformation_PayoutMethodsDisabledText".Translate(t.selectedPayoutMethod.Value.ToName(), t.activeCountry.SupportEmailAddress))
                    .ToProperty(this, vm => vm.PayoutMethodsDisabledText, out _payoutMethodsDisabledText)
                    .DisposeWith(d);
            });
        }

        /// <summary>
        /// The ?? operator keeps anything already entered, so a contractor update never overwrites
        /// user edits. The exceptions are PreviousVatNumber and SmallBusinessSchemeDate, which
        /// always take the contractor's values.
        /// </summary>
        private void HandleCurrentContractorUpdated(Contractor contractor)
        {
            CompanyName = CompanyName ?? contractor.CompanyName;
            CocNumber = CocNumber ?? contractor.CocNumber;
            VatNumber = VatNumber ?? contractor.VatNumber;
            PreviousVatNumber = contractor.VatNumber;
            VatInvoiceNumber = VatInvoiceNumber ?? contractor.VatInvoiceNumber;
            SmallBusinessSchemeDate = contractor.SmallBusinessScheme;

            SelectedPayoutMethod = SelectedPayoutMethod ?? contractor.PayoutMethod;

            // With neither a chosen nor a stored method, the active country's first payout method
            // is used. It stays null if the country lists none.
            if (SelectedPayoutMethod == null)
            {
                SelectedPayoutMethod = LocalizationManager.Instance.ActiveCountry.PayoutMethods.FirstOrDefault();
            }

            switch (SelectedPayoutMethod)
            {
                // Each case uses a when guard on the nullable value rather than a constant
                // pattern. Null and any other method fall through with no payout fields set.
                case var _ when SelectedPayoutMethod == PayoutMethodIdentifier.IBAN:
                    {
                        // A country without a bank list cannot offer the bank picker, so the
                        // account is treated as international.
                        if (LocalizationManager.Instance.ActiveCountry.Banks == null)
                        {
                            IsInternationalBankAccount = true;
                        }

                        // An invalid stored IBAN leaves all IBAN fields empty for the user to fill
                        // in.
                        if (!new IbanNet.IbanValidator().Validate(contractor.PayoutNumber).IsValid)
                        {
                            return;
                        }

                        // A stored IBAN from another country, or any international account, goes
                        // whole into PayoutNumber with its spaces removed and is not split.
                        if (contractor.PayoutNumber.Substring(0, 2) != LocalizationManager.Instance.ActiveCountry.CountryCode.ToString() || IsInternationalBankAccount)
                        {
                            PayoutNumber = PayoutNumber ?? contractor.PayoutNumber.Replace(" ", string.Empty);
                            IsInternationalBankAccount = true;

                            return;
                        }

                        // Splits a domestic IBAN by position. For "XX12BANK0123456789" this gives
                        // CountryCode "XX", Checksum "12", a bank looked up by "BANK" and
                        // BankAccountNumber "0123456789".
                        CountryCode = CountryCode ?? contractor.PayoutNumber.Substring(0, 2);
                        Checksum = Checksum ?? contractor.PayoutNumber.Substring(2, 2);
                        // Only a bank that has not been picked yet is replaced. If no Banks entry
                        // has that key, FirstOrDefault yields the default pair, which again reads
                        // as no bank.
                        BankIdentifier = BankIdentifier.Equals(default(KeyValuePair<string, string>)) ? LocalizationManager.Instance.ActiveCountry.Banks.FirstOrDefault(bank => bank.Key == contractor.PayoutNumber.Substring(4, 4)) : BankIdentifier;
                        BankAccountNumber = BankAccountNumber ?? contractor.PayoutNumber.Remove(0, 8);

                        break;
                    }
                // A blank stored card number leaves PayoutNumber unset.
                case var _ when SelectedPayoutMethod == PayoutMethodIdentifier.CreditCard:
                    {
                        if (string.IsNullOrWhiteSpace(contractor.PayoutNumber))
                        {
                            return;
                        }

                        var valid = false;

                        // The detector can throw ArgumentException for unrecognised input. That
                        // case is logged at debug level and treated as invalid.
                        try
                        {
                            valid = new CreditCardValidator.CreditCardDetector(contractor.PayoutNumber).IsValid();
                        }
                        catch (ArgumentException e)
                        {
                            this.Log().Debug(e);
                        }

                        if (!valid)
                        {
                            return;
                        }

                        PayoutNumber = PayoutNumber ?? contractor.PayoutNumber.Replace(" ", string.Empty);

                        break;
                    }
                // Unlike the other branches, BBAN copies without validating. The ?. operator
                // tolerates a null stored payout number.
                case var _ when SelectedPayoutMethod == PayoutMethodIdentifier.BBAN:
                    {
                        SortCode = SortCode ?? contractor.SortCode;
                        AccountNumber = AccountNumber ?? contractor.AccountNumber;
                        PayoutNumber = PayoutNumber ?? contractor.PayoutNumber?.Replace(" ", string.Empty);

                        break;
                    }
            }
        }

        /// <summary>
        /// CocNumber and the VAT invoice number may be blank, but a non-blank value must pass the
        /// country's check. A VAT number must be valid once either the entered or the stored one is
        /// non-blank, so a saved VAT number cannot be removed. A payout method is required, and the
        /// final result comes from PayoutHelper.
        /// </summary>
        private bool HasValidInputFields(string cocNumber, string vatNumber, PayoutMethodIdentifier? payoutMethodIdentifier, string payoutNumber, string vatInvoiceNumber, string sortCode, string accountNumber)
        {
            if (!string.IsNullOrWhiteSpace(cocNumber) && !LocalizationManager.Instance.ActiveCountry.CocNumberType.IsValidCocNumber(cocNumber))
            {
                return false;
            }

            if ((!string.IsNullOrWhiteSpace(vatNumber) || !string.IsNullOrWhiteSpace(PreviousVatNumber)) && !LocalizationManager.Instance.ActiveCountry.VatNumberType.IsValidVatNumber(vatNumber))
            {
                return false;
            }

            if (!string.IsNullOrWhiteSpace(vatInvoiceNumber) && !vatInvoiceNumber.IsValidVatRegistrationNumber(LocalizationManager.Instance.ActiveCountry.CountryCode))
            {
                return false;
            }

            if (payoutMethodIdentifier == null)
            {
                return false;
            }

            return PayoutHelper.ValidateContractorPayoutNumber(payoutMethodIdentifier, payoutNumber, sortCode, accountNumber);
        }

        /// <summary>
        /// Used only for CanSelectSmallBusinessScheme. Unlike the submit check, a blank VAT number
        /// is never valid here.
        /// </summary>
        private bool HasValidVatNumber(string vatNumber)
        {
            return !string.IsNullOrWhiteSpace(vatNumber) && LocalizationManager.Instance.ActiveCountry.VatNumberType.IsValidVatNumber(vatNumber);
        }

        /// <summary>
        /// C# string concatenation treats null parts as empty, so missing parts shorten the result
        /// instead of throwing.
        /// </summary>
        private string HandleFieldsUpdated(string countryCode, string checksum, KeyValuePair<string, string> bankIdentifier, string bankAccountNumber)
        {
            return countryCode + checksum + bankIdentifier.Key + bankAccountNumber;
        }

        private void OnSubmitIsExecuting(bool isExecuting)
        {
            if (isExecuting)
            {
                Instance.ShowLoading($"{AppResources.Global_Saving}".FormatAppResource());
            }
            else
            {
                Instance.Dismiss();
            }
        }

        /// <summary>
        /// Logs the failure, tracks it, and shows an error dialog titled with the page title.
        /// </summary>
        private void OnSubmitThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while updating business information");
            CrashesHelper.TrackError(exception);
            ExceptionHelper.ShowAssertionOrGenericError(exception, Title);
        }

        /// <summary>
        /// Checks the manager's current contractor before replacing it at the end. This way the
        /// "entered_vat_number" events fire only when a VAT number is saved where none was stored
        /// before. Moving the assignment above the check would suppress them.
        /// </summary>
        private void OnSubmit(Contractor contractor)
        {
            AnalyticsHelper.TrackEvent("update_profile_business_information");

            if (!string.IsNullOrWhiteSpace(contractor.VatNumber))
            {
                AnalyticsHelper.SetUserProperty("HasVatNumber", true.ToString());

                if (string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.VatNumber))
                {
                    AnalyticsHelper.TrackEvent("entered_vat_number");
                    FacebookHelper.LogEvent("entered_vat_number");
                    BranchHelper.LogEvent("entered_vat_number");
                }
            }

            ContractorManager.Instance.CurrentContractor = contractor;
        }

        /// <summary>
        /// Item1 is the scheme date and Item2 the active country. A non-null date selects the "on"
        /// texts, and null selects the "off" texts.
        /// </summary>
        private void HandleSmallBusinessSchemeDate((DateTime?, AppCountry) t)
        {
            SmallBusinessSchemeText = t.Item1 != null ? t.Item2.SmallBusinessSchemeType.GetSmallBusinessSchemeOnText() : t.Item2.SmallBusinessSchemeType.GetSmallBusinessSchemeOffText();
            SmallBusinessSchemeTextLink = t.Item2.SmallBusinessSchemeType.GetSmallBusinessSchemeCheckboxTextLink();
            SmallBusinessSchemeButtonText = t.Item1 != null ? t.Item2.SmallBusinessSchemeType.GetSmallBusinessSchemeOnButtonText() : t.Item2.SmallBusinessSchemeType.GetSmallBusinessSchemeOffButtonText();
        }

        /// <summary>
        /// Opens the small-business-scheme URL from the global settings after recording an
        /// analytics event.
        /// </summary>
        private async Task HandleShowSmallBusinessScheme()
        {
            AnalyticsHelper.TrackEvent("show_small_business_scheme");
            await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.SmallBusinessSchemeURL));
        }

        /// <summary>
        /// Opens the VAT info URL from the global settings after recording an analytics event.
        /// </summary>
        private async Task HandleShowVatInfo()
        {
            AnalyticsHelper.TrackEvent("show_vat_info");
            await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.VatInfoURL));
        }

        /// <summary>
        /// Opens an email draft to the active country's support address.
        /// </summary>
        private async Task HandleContactSupport()
        {
            try
            {
                await Email.ComposeAsync(new EmailMessage
                {
                    To = new List<string> { LocalizationManager.Instance.ActiveCountry.SupportEmailAddress },
                });
            }
            catch (FeatureNotSupportedException)
            {
                // When email is not supported on the device, shows an alert whose button opens the
                // contact URL from settings instead.
                Instance.ShowAlert($"{AppResources.Global_EmailAccount}".FormatAppResource(), $"{AppResources.Global_NoEmailAccountSetUp}".FormatAppResource(), "Ok", new Dialogs.AlertButtonAction(
                    async (ButtonType _) =>
                    {
                        await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.ContactURL));
                    }), true);
            }
            catch (Exception exception)
            {
                // Any other failure goes to the generic error handler so the command itself does
                // not fault.
                ExceptionHelper.HandleGenericError(exception);
            }
        }
    }
}
