/*
 * View model for the onboarding step where a contractor picks a payout method and enters payout
 * details. On activation it loads the current contractor, rebuilds the selectable payout method
 * items and fills either the domestic IBAN parts (country code, checksum, bank key, account
 * number) or the international parts from the stored payout number. Reactive pipelines rebuild
 * PayoutNumber from those parts and normalize it. The selected method, PayoutNumber, SortCode and
 * AccountNumber feed CanExecuteSubmit, which enables Submit. Submit sends an update only when the
 * relevant payout data changed, and the contractor it returns becomes the shared current
 * contractor.
 */
using Pririrex.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Binding;
using IbanNet;
using PhoneNumbers;
using ReactiveUI;

namespace GarteBex.Mobile
{
	public class OnboardingPayoutPreferenceViewModel : ReactiveObject, IActivatableViewModel
	{
		private string _title;
		private string _text;
		/// <summary>
		/// CreatePayoutMethodItems replaces this list as a whole instead of changing it in place.
		/// The Active subscription in WhenActivated follows the property, so it moves to each new
		/// list.
		/// </summary>
		private SourceList<PayoutMethodItemViewModel> _payoutMethodItems;
		private PayoutMethodIdentifier? _selectedPayoutMethod;
		private string _countryCode;
		private string _checksum;
		/// <summary>
		/// The Key is compared with the four characters after the checksum in an IBAN and is what
		/// HandleFieldsUpdated inserts. The Value is not read here.
		/// </summary>
		private KeyValuePair<string, string> _bankIdentifier;
		private string _bankAccountNumber;
		private string _internationalIbanCountryCode;
		private string _internationalIbanBankAccountNumber;
		/// <summary>
		/// For IBAN and credit card this is the value that is validated and sent. Either IBAN
		/// pipeline or the credit card branch of contractor loading can write it.
		/// </summary>
		private string _payoutNumber;
		private bool _isInternationalBankAccount;
		private bool _showInternationalBankAccountButton;
		
		protected string _sortCode;
		protected string _accountNumber;

		/// <summary>
		/// _internationalBankAccountButtonText is assigned only inside WhenActivated, so
		/// InternationalBankAccountButtonText is readable only after the view model has been
		/// activated at least once.
		/// </summary>
		protected ObservableAsPropertyHelper<string> _internationalBankAccountButtonText;
		protected ObservableAsPropertyHelper<bool> _canExecuteSubmit;

		public string Title
		{
			get => _title;
			set => this.RaiseAndSetIfChanged(ref _title, value);
		}
		public string Text
		{
			get => _text;
			set => this.RaiseAndSetIfChanged(ref _text, value);
		}
		public SourceList<PayoutMethodItemViewModel> PayoutMethodItems
		{
			get => _payoutMethodItems;
			set => this.RaiseAndSetIfChanged(ref _payoutMethodItems, value);
		}
		public PayoutMethodIdentifier? SelectedPayoutMethod
		{
			get => _selectedPayoutMethod;
			set => this.RaiseAndSetIfChanged(ref _selectedPayoutMethod, value);
		}
		public string CountryCode
		{
			get => _countryCode;
			set => this.RaiseAndSetIfChanged(ref _countryCode, value);
		}
		public string Checksum
		{
			get => _checksum;
			set => this.RaiseAndSetIfChanged(ref _checksum, value);
		}
		public KeyValuePair<string, string> BankIdentifier
		{
			get => _bankIdentifier;
			set => this.RaiseAndSetIfChanged(ref _bankIdentifier, value);
		}
		public string BankAccountNumber
		{
			get => _bankAccountNumber;
			set => this.RaiseAndSetIfChanged(ref _bankAccountNumber, value);
		}
		public string InternationalIbanCountryCode
		{
			get => _internationalIbanCountryCode;
			set => this.RaiseAndSetIfChanged(ref _internationalIbanCountryCode, value);
		}
		public string InternationalIbanBankAccountNumber
		{
			get => _internationalIbanBankAccountNumber;
			set => this.RaiseAndSetIfChanged(ref _internationalIbanBankAccountNumber, value);
		}
		public string PayoutNumber
		{
			get => _payoutNumber;
			set => this.RaiseAndSetIfChanged(ref _payoutNumber, value);
		}
		public bool IsInternationalBankAccount
		{
			get => _isInternationalBankAccount;
			set => this.RaiseAndSetIfChanged(ref _isInternationalBankAccount, value);
		}
		public bool ShowInternationalBankAccountButton
		{
			get => _showInternationalBankAccountButton;
			set => this.RaiseAndSetIfChanged(ref _showInternationalBankAccountButton, value);
		}

		public string SortCode
		{
			get => _sortCode;
			set => this.RaiseAndSetIfChanged(ref _sortCode, value);
		}
		
		public string AccountNumber
		{
			get => _accountNumber;
			set => this.RaiseAndSetIfChanged(ref _accountNumber, value);
		}

		public string InternationalBankAccountButtonText => _internationalBankAccountButtonText.Value;
		public bool CanExecuteSubmit => _canExecuteSubmit.Value;

		public readonly ReactiveCommand<Unit, Contractor> Submit;

		public ViewModelActivator Activator { get; } = new ViewModelActivator();

		public OnboardingPayoutPreferenceViewModel()
		{
			// The domestic or international toggle appears only when the active country lists at
			// least one bank. With null or empty Banks there is no domestic bank picker to switch
			// away from.
			ShowInternationalBankAccountButton = LocalizationManager.Instance.ActiveCountry.Banks != null && LocalizationManager.Instance.ActiveCountry.Banks.Any();

			// ObservableAsPropertyHelper
			this.WhenAnyValue(
					vm => vm.SelectedPayoutMethod,
					vm => vm.PayoutNumber,
					vm => vm.SortCode,
					vm => vm.AccountNumber,
					(
						selectedPayoutMethod,
						payoutNumber,
						sortCode,
						accountNumber) => HasValidInputFields(selectedPayoutMethod, payoutNumber, sortCode, accountNumber)
				)
				.ToProperty(
					this,
					vm => vm.CanExecuteSubmit,
					out this._canExecuteSubmit);

			// ReactiveCommand
			Submit = ReactiveCommand.CreateFromObservable(DoSubmit, this.WhenAnyValue(vm => vm.CanExecuteSubmit), RxApp.MainThreadScheduler);
			// Submit is enabled only while CanExecuteSubmit is true, and that value is recomputed
			// whenever the method, payout number, sort code or account number changes. IsExecuting
			// true shows the loading dialog and false dismisses it.
			Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
			Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
			// Each result, whether it is the unchanged stored contractor or the server response,
			// replaces the shared current contractor.
			Submit.Subscribe(OnSubmit);

			// Everything inside is disposed on deactivation. WhenAnyValue emits CurrentContractor
			// at once, so each activation fills the items and fields.
			this.WhenActivated(d =>
			{
				// ContractorManager CurrentContractor
				ContractorManager.Instance.WhenAnyValue(m => m.CurrentContractor)
					.Subscribe(HandleCurrentContractorUpdated)
					.DisposeWith(d);

				// PayoutMethodItems Active
				this.WhenAnyValue(vm => vm.PayoutMethodItems)
					.Select(items => items.Connect()
						.WhenPropertyChanged(item => item.Active, notifyOnInitialValue: true))
					.Switch()
					.Where(active => active.Value)
					.Subscribe(PayoutMethodItemChanged)
					.DisposeWith(d);

				// CountryCode & Checksum & BankIdentifier & BankAccountNumber
				this.WhenAnyValue(
						vm => vm.CountryCode,
						vm => vm.Checksum,
						vm => vm.BankIdentifier,
						vm => vm.BankAccountNumber,
						(
							countryCode,
							checksum,
							bankIdentifier,
							bankAccountNumber) => HandleFieldsUpdated(countryCode, checksum, bankIdentifier, bankAccountNumber)
					)
					.Where(
						iban => !IsInternationalBankAccount && SelectedPayoutMethod == PayoutMethodIdentifier.IBAN
					)
					.Subscribe(iban =>
					{
						// The composed domestic IBAN is used only in domestic IBAN mode. For
						// example, "NL", "12", key "BANK" and "0123456789" give
						// "NL12BANK0123456789". Changing only the mode flags does not re-emit this
						// pipeline.
						PayoutNumber = iban;
					})
					.DisposeWith(d);

				// InternationalIbanCountryCode & InternationalIbanBankAccountNumber
				this.WhenAnyValue(
						vm => vm.InternationalIbanCountryCode,
						vm => vm.InternationalIbanBankAccountNumber,
						(
							internationalIbanCountryCode,
							internationalIbanBankAccountNumber) => HandleInternationalIbanFieldsUpdated(internationalIbanCountryCode, internationalIbanBankAccountNumber)
					)
					.Where(
						iban => IsInternationalBankAccount
					)
					.Subscribe(iban =>
					{
						// International mode takes the country code followed by the rest. For
						// example, "DE" and "12345678901234567890" give "DE12345678901234567890".
						PayoutNumber = iban;
					})
					.DisposeWith(d);

				// InternationalIbanBankAccountNumber
				this.WhenAnyValue(
						vm => vm.InternationalIbanBankAccountNumber
					)
					.Where(
						number => !string.IsNullOrWhiteSpace(number)
					)
					.Subscribe(number =>
					{
						// Writing the normalized value back triggers this subscription again. The
						// loop stops once normalizing returns the same string, because
						// RaiseAndSetIfChanged then raises nothing.
						InternationalIbanBankAccountNumber = number.NormalizeIban();
					})
					.DisposeWith(d);

                // PayoutNumber
                this.WhenAnyValue(
						vm => vm.PayoutNumber,
						pn => pn.NormalizePayoutNumber()
					)
					.Subscribe(pn =>
					{
						// This is the same write-back loop for PayoutNumber: the selector
						// normalizes the value, and an unchanged string ends the loop. It also
						// runs after either IBAN pipeline sets PayoutNumber.
						PayoutNumber = pn;
					})
                    .DisposeWith(d);

				// InternationalBankAccountButtonText
				this.WhenAnyValue(vm => vm.IsInternationalBankAccount)
					.Select(isInternationalBankAccount => isInternationalBankAccount ? AppResources.OnboardingPayoutPreference_DutchBankAccount.FormatAppResource() : AppResources.OnboardingPayoutPreference_NoDutchBankAccount.FormatAppResource())
					.ToProperty(
						this,
						vm => vm.InternationalBankAccountButtonText,
						out this._internationalBankAccountButtonText
					)
					.DisposeWith(d);
			});
		}

		/// <summary>
		/// The parts are joined in IBAN order: two-letter country, two check digits, four-character
		/// bank key, then account number. A null part adds nothing, so an unset bank gives a
		/// shorter string.
		/// </summary>
		private string HandleFieldsUpdated(string countryCode, string checksum, KeyValuePair<string, string> bankIdentifier, string bankAccountNumber)
		{
			return $"{countryCode}{checksum}{bankIdentifier.Key}{bankAccountNumber}";
		}

		/// <summary>
		/// The checksum is not a separate part here. Contractor loading strips only the country
		/// code, so the checksum stays in bankAccountNumber.
		/// </summary>
		private string HandleInternationalIbanFieldsUpdated(string countryCode, string bankAccountNumber)
		{
			return $"{countryCode}{bankAccountNumber}";
		}

		private void HandleCurrentContractorUpdated(Contractor contractor)
		{
			// A stored method takes priority; otherwise the active country's first payout method
			// is used.
			SelectedPayoutMethod = contractor.PayoutMethod;
			if (SelectedPayoutMethod == null)
			{
				SelectedPayoutMethod = LocalizationManager.Instance.ActiveCountry.PayoutMethods.FirstOrDefault();
			}
			// The item list is rebuilt on every contractor update; the Active subscription
			// follows the property and moves to the new list.
			CreatePayoutMethodItems(SelectedPayoutMethod.Value);
			switch (SelectedPayoutMethod)
			{
				case PayoutMethodIdentifier.IBAN:
					if (LocalizationManager.Instance.ActiveCountry.Banks == null)
					{
						IsInternationalBankAccount = true;
					}
					// If the stored IBAN fails validation, the entry fields are left as they are.
					if (!new IbanNet.IbanValidator().Validate(contractor.PayoutNumber).IsValid)
					{
						break;
					}
					// The IBAN is split into domestic parts only when its prefix equals the active
					// country's code and international mode was not forced above. For example,
					// "NL12BANK0123456789" gives "NL", "12", bank "BANK" and "0123456789". A bank
					// key that is not listed gives a default KeyValuePair.
					if (contractor.PayoutNumber.Substring(0, 2) == LocalizationManager.Instance.ActiveCountry.CountryCode.ToString() && !IsInternationalBankAccount)
					{
						CountryCode = contractor.PayoutNumber.Substring(0, 2);
						Checksum = contractor.PayoutNumber.Substring(2, 2);
						BankIdentifier = LocalizationManager.Instance.ActiveCountry.Banks.FirstOrDefault(bank => bank.Key == contractor.PayoutNumber.Substring(4, 4));
						BankAccountNumber = contractor.PayoutNumber.Remove(0, 8);
					}
					else
					{
						// The country code is cut off before spaces are removed. The remainder,
						// without spaces and still holding the checksum, becomes the account part.
						InternationalIbanCountryCode = contractor.PayoutNumber.Substring(0, 2);
						InternationalIbanBankAccountNumber = contractor.PayoutNumber.Replace(" ", string.Empty).Remove(0, 2);
						IsInternationalBankAccount = true;
					}
					break;
				case PayoutMethodIdentifier.CreditCard:
					if (string.IsNullOrWhiteSpace(contractor.PayoutNumber))
					{
						break;
					}
					bool isValidCreditCardNumber = false;
					// An ArgumentException from the detector counts as an invalid number and is
					// logged only at debug level.
					try
					{
						isValidCreditCardNumber = new CreditCardValidator.CreditCardDetector(contractor.PayoutNumber).IsValid();
					}
					catch (ArgumentException ex)
					{
						Splat.LogHost.Log(this).Debug(ex);
					}
					if (!isValidCreditCardNumber)
					{
						break;
					}
					// A PayoutNumber that is already set is kept. The stored number, with spaces
					// removed, fills it only when it is null.
					PayoutNumber = PayoutNumber ?? contractor.PayoutNumber.Replace(" ", string.Empty);
					break;
				case PayoutMethodIdentifier.BBAN:
					// These values are copied without checks. For BBAN they drive
					// CanExecuteSubmit.
					SortCode = contractor.SortCode;
					AccountNumber = contractor.AccountNumber;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// One item is created per payout method of the active country, and the last one is
		/// flagged. The item matching the selection is made active before the new SourceList is
		/// published. Because the Active subscription uses notifyOnInitialValue, that item emits at
		/// once and PayoutMethodItemChanged runs for the new list.
		/// </summary>
		private void CreatePayoutMethodItems(PayoutMethodIdentifier selectedPayoutMethodIdentifier)
		{
			var payoutMethodItems = new List<PayoutMethodItemViewModel>();
			LocalizationManager.Instance.ActiveCountry.PayoutMethods.ForEach(
				(pm) =>
				{
					payoutMethodItems.Add(new PayoutMethodItemViewModel(pm, LocalizationManager.Instance.ActiveCountry.PayoutMethods.IsLast(pm)));
				}
			);
			var item = payoutMethodItems.FirstOrDefault(item => item.PayoutMethodIdentifier == selectedPayoutMethodIdentifier);
			if (item != null)
			{
				item.Active = true;
			}
			var payoutMethodItemsSourceList = new SourceList<PayoutMethodItemViewModel>();
			payoutMethodItemsSourceList.AddRange(payoutMethodItems);
			PayoutMethodItems = payoutMethodItemsSourceList;
		}

		private void PayoutMethodItemChanged(PropertyValue<PayoutMethodItemViewModel, bool> payoutMethodItemViewModel)
		{
			// Every other item is deactivated, so only the sender stays active. Those false values
			// are filtered out upstream and do not come back here.
			PayoutMethodItems.Items
				.Where(x => x.PayoutMethodIdentifier != payoutMethodItemViewModel.Sender.PayoutMethodIdentifier)
				.ForEach(item => item.Active = false);

			// The selection is read back from the items, so after a tap the item list decides
			// SelectedPayoutMethod.
			SelectedPayoutMethod = PayoutMethodItems.Items
				.Where(f => f.Active)
				.Select(f => f.PayoutMethodIdentifier)
				.FirstOrDefault();

			// IBAN and BBAN share the bank account title but show different body text.
			switch (SelectedPayoutMethod)
			{
				case PayoutMethodIdentifier.IBAN:
					Title = AppResources.OnboardingPayoutPreference_BankAccountTitleLabel.FormatAppResource();
					Text = AppResources.OnboardingPayoutPreference_BankAccountTextLabel.FormatAppResource();
					break;
				case PayoutMethodIdentifier.CreditCard:
					Title = AppResources.OnboardingPayoutPreference_CreditCardTitleLabel.FormatAppResource();
					Text = AppResources.OnboardingPayoutPreference_CreditCardTextLabel.FormatAppResource();
					break;
				case PayoutMethodIdentifier.BBAN:
					Title = AppResources.OnboardingPayoutPreference_BankAccountTitleLabel.FormatAppResource();
					Text = AppResources.OnboardingPayoutPreference_BBANTextLabel.FormatAppResource();
					break;
				default:
					break;
			}

			// No banks are available, country doesn't use BBAN as payout method.
			if (LocalizationManager.Instance.ActiveCountry.Banks == null)
			{
				// International mode is forced on every selection change while the country lists
				// no banks. If the IBAN country code is not editable, it is preset so the user
				// enters only the rest.
				IsInternationalBankAccount = true;

				if (!LocalizationManager.Instance.ActiveCountry.IbanCountryCodeIsEditable)
				{
					InternationalIbanCountryCode = LocalizationManager.Instance.ActiveCountry.DefaultIbanCountryCode;
				}
			}
		}

		private bool HasValidInputFields(PayoutMethodIdentifier? payoutMethodIdentifier, string payoutNumber, string sortCode, string accountNumber)
		{
			if (!payoutMethodIdentifier.HasValue)
			{
				return false;
			}
			// With no method selected, submitting is never possible. Otherwise PayoutHelper
			// decides which of the values count for that method.
			return PayoutHelper.ValidateContractorPayoutNumber(payoutMethodIdentifier.Value, payoutNumber, sortCode, accountNumber);
		}

		private IObservable<Contractor> DoSubmit()
		{
			var contractor = ContractorManager.Instance.CurrentContractor;

			// Submit runs only while CanExecuteSubmit is true, which requires SelectedPayoutMethod
			// to have a value, so .Value here has one.
			switch (SelectedPayoutMethod.Value)
			{
				case PayoutMethodIdentifier.IBAN:
				case PayoutMethodIdentifier.CreditCard:
					// When nothing changed, the network call is skipped. The stored contractor is
					// still emitted, so OnSubmit runs anyway.
					if (contractor.PayoutNumber == PayoutNumber)
					{
						return Observable.Return(contractor);
					}
					break;
				case PayoutMethodIdentifier.BBAN:
					if (contractor.SortCode == SortCode && contractor.AccountNumber == AccountNumber)
					{
						return Observable.Return(contractor);
					}
					break;
				default:
					break;
			}
			// Everything except the payout method and the three payout values is copied from the
			// stored contractor. PayoutNumber, SortCode and AccountNumber are all sent, whatever
			// the method.
			return GarteBexRestService.Instance.PostUpdateContractor(new PostUpdateContractor(
				new BusinessInformation(
					contractor.CompanyName,
					contractor.CocNumber,
					contractor.VatNumber,
					SelectedPayoutMethod.Value,
					PayoutNumber,
					SortCode,
					AccountNumber,
					contractor.SmallBusinessScheme,
					contractor.VatInvoiceNumber)
				)
			);
		}

		private void OnSubmitIsExecuting(bool isExecuting)
		{
			if (isExecuting)
			{
				Dialogs.Instance.ShowLoading(AppResources.OnboardingPayoutPreference_SavingPayoutNumber.FormatAppResource());
			}
			else
			{
				Dialogs.Instance.Dismiss();
			}
		}

		private void OnSubmitThrownExceptions(System.Exception exception)
		{
			Splat.LogHost.Log(this).Warn(exception, "Error while updating bank account information");
			CrashesHelper.TrackError(exception);
			// Every error is first logged as a warning and tracked. An assertion failure from the
			// server shows the server's own message; anything else uses the generic alert.
			if (exception is GarteBexRestRequestException yRestEx && yRestEx.HasErrorOfType(ExceptionIdentifier.AssertionFailed))
			{
				Dialogs.Instance.ShowAlert(
					AppResources.OnboardingPayoutPreference.FormatAppResource(),
					yRestEx.GetErrorMessageForType(ExceptionIdentifier.AssertionFailed),
					"Ok",
					null
				);
			}
			else
			{
				ExceptionHelper.HandleGenericErrorAlert(exception, AppResources.OnboardingPayoutPreference.FormatAppResource());
			}
		}

		private void OnSubmit(Contractor contractor)
		{
			// While activated, this assignment re-runs HandleCurrentContractorUpdated, which
			// rebuilds the items and refills the fields from the saved data.
			ContractorManager.Instance.CurrentContractor = contractor;
		}

		public void HandleIBANPasting(string iban)
		{
			// A pasted IBAN is split the same way as a stored one but without validation. Input
			// shorter than eight characters makes Substring or Remove throw
			// ArgumentOutOfRangeException. The new parts feed the domestic pipeline, which
			// rebuilds PayoutNumber in domestic IBAN mode.
			CountryCode = iban.Substring(0, 2);
			Checksum = iban.Substring(2, 2);
			BankIdentifier = LocalizationManager.Instance.ActiveCountry.Banks.FirstOrDefault(bank => bank.Key == iban.Substring(4, 4));
			BankAccountNumber = iban.Remove(0, 8);
		}
	}
}
