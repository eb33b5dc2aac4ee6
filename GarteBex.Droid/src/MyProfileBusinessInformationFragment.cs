/*
 * Runs a bottom sheet for editing a user's business information: company and chamber of commerce
 * details, VAT number, small business scheme and payout method. Each time the view is created, the
 * sheet makes a fresh view model. Every binding and subscription is set up inside WhenActivated
 * and disposed with that activation. Input types for the chamber of commerce and VAT fields follow
 * the active country from LocalizationManager. The selected payout method decides which of the
 * IBAN, credit card or BBAN sections is visible. Starting the Submit command hides the keyboard,
 * and each result it returns closes the sheet.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Pririrex.Xamarin.Text.Droid;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// Bottom sheet dialog typed to MyProfileBusinessInformationViewModel; the view properties
    /// below are the binding targets used in OnViewCreated.
    /// </summary>
    public class MyProfileBusinessInformationFragment : BaseBottomSheetDialogFragment<MyProfileBusinessInformationViewModel>
    {
        #region Properties

        DefaultEditText CompanyNameEditText { get; set; }

        DefaultTextInputLayout CocNumberTextInputLayout { get; set; }

        DefaultEditText CocNumberEditText { get; set; }

        TextView VatNumberTextView { get; set; }

        TextView VatInfoTextView { get; set; }

        DefaultTextInputLayout VatNumberTextInputLayout { get; set; }

        DefaultEditText VatNumberEditText { get; set; }

        DefaultTextInputLayout VatInvoiceNumberTextInputLayout { get; set; }

        DefaultEditText VatInvoiceNumberEditText { get; set; }

        LinearLayout SmallBusinessSchemeWrapper { get; set; }

        TextView SmallBusinessSchemeTitleTextView { get; set; }

        TextView SmallBusinessSchemeTextView { get; set; }

        DefaultEditText SmallBusinessSchemeEditText { get; set; }

        Button SmallBusinessSchemeButton { get; set; }

        TextView PayoutMethodsDisabledTextView { get; set; }

        LinearLayout IBANWrapper { get; set; }

        /// <summary>
        /// Holds the domestic bank account inputs; it is visible only while
        /// IsInternationalBankAccount is false, and IbanTextInputLayout takes its place otherwise.
        /// </summary>
        LinearLayout DutchBankAccountlinearLayout { get; set; }

        EditText CountryCodeEditText { get; set; }

        EditText ChecksumEditText { get; set; }

        /// <summary>
        /// Its text is set one way from the key of the view model's BankIdentifier, and only when
        /// that key is non-empty, so an empty key leaves the previous text in place.
        /// </summary>
        Button BankButton { get; set; }

        EditText BankAccountNumberEditText { get; set; }

        DefaultTextInputLayout IbanTextInputLayout { get; set; }

        DefaultEditText IbanEditText { get; set; }

        LinearLayout CreditCardWrapper { get; set; }

        /// <summary>
        /// Shows PayoutNumber as a credit card number through its own view model, with editing
        /// turned off by a binding further down.
        /// </summary>
        CreditCardEntryView CreditCardEntryView { get; set; }

        LinearLayout BBANWrapper { get; set; }

        DefaultEditText SortCodeEditText { get; set; }

        DefaultEditText AccountNumberEditText { get; set; }

        LinearLayout CalculatedIBANLinearLayout { get; set; }

        /// <summary>
        /// Shows PayoutNumber again, read from the same property as IbanEditText; its surrounding
        /// layout is visible only when that number passes PayoutHelper.ValidateIBAN.
        /// </summary>
        DefaultEditText CalculatedIBANEditText { get; set; }

        DefaultButton CancelButton { get; set; }

        DefaultButton SubmitButton { get; set; }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Public parameterless constructor, which Android needs to re-create the fragment from
        /// saved state.
        /// </summary>
        public MyProfileBusinessInformationFragment()
        {
        }

        /// <summary>
        /// Hands the activity and view group to the base class; the small business scheme click
        /// handler later passes the base's FragmentActivity and ViewGroup on to the fragment it
        /// opens.
        /// </summary>
        public MyProfileBusinessInformationFragment(FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the dialog attaches the returned view itself.
            return inflater.Inflate(Resource.Layout.fragment_my_profile_business_information, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A new view model is made on every view creation, so no entered values survive
            // re-creation of the view. It must be assigned before activation because every binding
            // below reads ViewModel.
            ViewModel = new MyProfileBusinessInformationViewModel();

            // All subscriptions are added to d and disposed on deactivation, so a later activation
            // binds again without leaving duplicate handlers.
            this.WhenActivated(d =>
            {
                // CompanyName
                this.Bind(ViewModel, vm => vm.CompanyName, v => v.CompanyNameEditText.Text)
                    .DisposeWith(d);

                // CocNumber
                this.OneWayBind(ViewModel, vm => vm.CocNumberLabel, v => v.CocNumberTextInputLayout.Hint)
                    .DisposeWith(d);

                // Reapplies the chamber of commerce keyboard whenever the active country changes;
                // a null country is skipped, so the last input type stays in place.
                LocalizationManager.Instance.WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.CocNumberType)
                    .Subscribe(SetCorrectInputTypeForCocField)
                    .DisposeWith(d);

                this.Bind(ViewModel, vm => vm.CocNumber, v => v.CocNumberEditText.Text)
                    .DisposeWith(d);

                // VAT
                this.OneWayBind(ViewModel, vm => vm.VatNumberLabel, v => v.VatNumberTextView.Text)
                    .DisposeWith(d);

                // Obtain vat info text
                this.WhenAnyValue(v => v.ViewModel.VatInfoText, v => v.ViewModel.VatInfoTextLink)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(t => !string.IsNullOrWhiteSpace(t.Item1) && !string.IsNullOrWhiteSpace(t.Item2))
                    .Subscribe(t => HandleVatInfoText(t.Item1, t.Item2))
                    .DisposeWith(d);

                // Same pattern for the VAT field: each non-null country change reapplies its
                // keyboard and length limit.
                LocalizationManager.Instance.WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.VatNumberType)
                    .Subscribe(SetCorrectInputTypeForVatField)
                    .DisposeWith(d);

                // The placeholder goes into the input layout's hint, while VatNumberLabel fills
                // the separate VatNumberTextView above it.
                this.OneWayBind(ViewModel, vm => vm.VatInputPlaceholder, v => v.VatNumberTextInputLayout.Hint)
                    .DisposeWith(d);

                this.Bind(ViewModel, vm => vm.VatNumber, v => v.VatNumberEditText.Text)
                    .DisposeWith(d);

                // SBS
                this.OneWayBind(ViewModel, vm => vm.ShowSmallBusinessSchemeRow, v => v.SmallBusinessSchemeWrapper.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                // One flag drives two effects: Do turns input in every child of the wrapper on or
                // off first, then the alpha is set, so a disabled row shows at 0.3 opacity and an
                // enabled one at full opacity.
                this.WhenAnyValue(v => v.ViewModel.CanSelectSmallBusinessScheme)
                    .Do(s => SmallBusinessSchemeWrapper.SetViewGroupInputEnabled(s))
                    .Select(s => s ? 1f : 0.3f)
                    .BindTo(this, v => v.SmallBusinessSchemeWrapper.Alpha)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, vm => vm.SmallBusinessSchemeLabel, v => v.SmallBusinessSchemeTitleTextView.Text)
                    .DisposeWith(d);

                // Obtain sbs info text
                this.WhenAnyValue(v => v.ViewModel.SmallBusinessSchemeText, v => v.ViewModel.SmallBusinessSchemeTextLink)
                    .Where(t => !string.IsNullOrWhiteSpace(t.Item1) && !string.IsNullOrWhiteSpace(t.Item2))
                    .Subscribe(t => HandleSmallBusinessSchemeText(t.Item1, t.Item2))
                    .DisposeWith(d);

                // One-way only, so the field just displays the date. Example: a null date shows an
                // empty field, and a set date is formatted with
                // CultureHelper.DatePickerDateFormat.
                this.OneWayBind(ViewModel, vm => vm.SmallBusinessSchemeDate, v => v.SmallBusinessSchemeEditText.Text, sbsDate =>
                {
                    if (!sbsDate.HasValue) return string.Empty;

                    return sbsDate.Value.ToString(CultureHelper.DatePickerDateFormat);
                })
                .DisposeWith(d);

                this.OneWayBind(ViewModel, vm => vm.SmallBusinessSchemeButtonText, v => v.SmallBusinessSchemeButton.Text)
                    .DisposeWith(d);

                // Each click builds a new SmallBusinessSchemeFragment and shows it through the
                // activity's support fragment manager.
                Observable.FromEventPattern(h => SmallBusinessSchemeButton.Click += h, h => SmallBusinessSchemeButton.Click -= h)
                    .Select(_ => new SmallBusinessSchemeFragment(FragmentActivity, ViewGroup))
                    .Subscribe(fragment => fragment.Show(FragmentActivity.SupportFragmentManager, fragment.Tag))
                    .DisposeWith(d);

                // Invoice number
                this.OneWayBind(ViewModel, vm => vm.ShowVatInvoiceNumberRow, v => v.VatInvoiceNumberTextInputLayout.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                // Two-way binding; the row's visibility is governed separately by
                // ShowVatInvoiceNumberRow.
                this.Bind(ViewModel, vm => vm.VatInvoiceNumber, v => v.VatInvoiceNumberEditText.Text)
                    .DisposeWith(d);

                // Payout methods

                // Disabled warning
                this.WhenAnyValue(a => a.ViewModel.PayoutMethodsDisabledText)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(t => !string.IsNullOrWhiteSpace(t))
                    .Subscribe(HandlePayoutMethodsDisabledText)
                    .DisposeWith(d);

                // Handle change of selected payout method
                this.WhenAnyValue(a => a.ViewModel.SelectedPayoutMethod)
                    .Where(spm => spm.HasValue)
                    .Select(spm => spm.Value)
                    .Subscribe(HandleSelectedPayoutMethod)
                    .DisposeWith(d);

                // Fill country code
                this.Bind(ViewModel, vm => vm.CountryCode, v => v.CountryCodeEditText.Text)
                    .DisposeWith(d);

                // Fill checksum
                this.Bind(ViewModel, vm => vm.Checksum, v => v.ChecksumEditText.Text)
                    .DisposeWith(d);

                // Fill bank button
                this.WhenAnyValue(a => a.ViewModel.BankIdentifier)
                    .Where(identifier => !string.IsNullOrEmpty(identifier.Key))
                    .Subscribe(identifier => BankButton.Text = identifier.Key)
                    .DisposeWith(d);

                // Fill bank account number
                this.Bind(ViewModel, vm => vm.BankAccountNumber, v => v.BankAccountNumberEditText.Text)
                    .DisposeWith(d);

                // Show either the Dutch bank account fields or the IBAN field for international accounts
                this.OneWayBind(ViewModel, vm => vm.IsInternationalBankAccount, v => v.DutchBankAccountlinearLayout.Visibility, international => international ? ViewStates.Gone : ViewStates.Visible)
                    .DisposeWith(d);
                // Uses the same flag as the previous binding with the opposite converter, so
                // exactly one of the Dutch account layout and the IBAN input is visible.
                this.OneWayBind(ViewModel, vm => vm.IsInternationalBankAccount, v => v.IbanTextInputLayout.Visibility, international => international ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);
                   
                // Fill IBAN
                this.Bind(ViewModel, vm => vm.PayoutNumber, v => v.IbanEditText.Text)
                    .DisposeWith(d);

                // Fill Credit card
                this.Bind(ViewModel, vm => vm.PayoutNumber, v => v.CreditCardEntryView.ViewModel.CreditCardNumber)
                    .DisposeWith(d);
                // The converter ignores PayoutNumber and always returns false. Each change of
                // PayoutNumber therefore just re-disables editing, which keeps the card view
                // read-only.
                this.OneWayBind(ViewModel, vm => vm.PayoutNumber, v => v.CreditCardEntryView.EditingEnabled, p => false)
                    .DisposeWith(d);

                // Fill sort code
                this.Bind(ViewModel, vm => vm.SortCode, v => v.SortCodeEditText.Text)
                    .DisposeWith(d);

                // Fill Account number
                this.Bind(ViewModel, vm => vm.AccountNumber, v => v.AccountNumberEditText.Text)
                    .DisposeWith(d);

                // Show calculated IBAN linear layout if IBAN is calculated
                this.OneWayBind(ViewModel, vm => vm.PayoutNumber, v => v.CalculatedIBANLinearLayout.Visibility, pn => 
                { 
                    // PayoutNumber is shared by the IBAN field, the credit card view and the
                    // calculated IBAN field. The calculated row appears only while that value
                    // passes ValidateIBAN.
                    return PayoutHelper.ValidateIBAN(pn) ? ViewStates.Visible : ViewStates.Gone; 
                }).DisposeWith(d);

                // Fill calculated IBAN
                this.Bind(ViewModel, vm => vm.PayoutNumber, v => v.CalculatedIBANEditText.Text)
                    .DisposeWith(d);

                // Submit button
                this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton)
                    .DisposeWith(d);

                // IsExecuting emits true when Submit starts, which hides the keyboard; false is
                // ignored by OnSubmitIsExecuting.
                this.WhenAnyObservable(v => v.ViewModel.Submit.IsExecuting)
                    .Subscribe(OnSubmitIsExecuting)
                    .DisposeWith(d);

                // A ReactiveCommand emits a value only when an execution finishes with a result,
                // so the sheet closes after a completed submit. A failed execution reports through
                // ThrownExceptions instead and leaves the sheet open.
                this.WhenAnyObservable(v => v.ViewModel.Submit)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);

                // Keep the cursor at the end of the IBAN text while typing
                Observable.FromEventPattern<TextChangedEventArgs>(h => IbanEditText.TextChanged += h, h => IbanEditText.TextChanged -= h)
                    .Subscribe(_ => IbanEditText.SetSelection(IbanEditText.Text.Length))
                    .DisposeWith(d);

                // Cancel button
                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();

            // Tracked on every resume, including when the app returns to the foreground, not only
            // on first display.
            AnalyticsHelper.TrackScreen(Screen.MyProfileBusinessInformation, ToString());
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Picks the keyboard for the chamber of commerce number from the country's type. Types not
        /// listed leave the current input type unchanged.
        /// </summary>
        void SetCorrectInputTypeForCocField(CocNumberType cocNumberType)
        {
            switch (cocNumberType)
            {
                case CocNumberType.ON:
                    // ON numbers get a numeric keyboard that also accepts a decimal point.
                    CocNumberEditText.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                    break;
                case CocNumberType.KVK:
                    // KVK numbers get a plain digit keyboard.
                    CocNumberEditText.InputType = InputTypes.ClassNumber | InputTypes.NumberVariationNormal;
                    break;
                case CocNumberType.CRN:
                    // CRN values are text: characters are auto-capitalised and keyboard
                    // suggestions are turned off.
                    CocNumberEditText.InputType = InputTypes.ClassText | InputTypes.TextVariationFilter | InputTypes.TextFlagCapCharacters | InputTypes.TextFlagNoSuggestions;
                    break;
                default:
                    break;
            }
        }

        void HandleVatInfoText(string vatInfoText, string vatInfoTextLink)
        {
            // Styles the whole VAT info text with 0.75 line spacing. Only the substring matching
            // vatInfoTextLink (ordinal comparison) is coloured with colorAccent and made
            // clickable, and a tap runs ShowVatInfo. The subscription calls this only when both
            // strings are non-blank.
            TextStyler textStyler = TextStyler.StyleText(vatInfoText)
                .WithLineSpacing(0.75f)
                .WithClickAction(_ => ViewModel.InvokeCommand(ViewModel.ShowVatInfo, Unit.Default), false, vatInfoTextLink, StringComparison.Ordinal)
                .WithColor(new Color(ContextCompat.GetColor(Context, Resource.Color.colorAccent)), vatInfoTextLink);

            VatInfoTextView.SetStyledText(textStyler);
        }

        void HandlePayoutMethodsDisabledText(string text)
        {
            // The clickable, accent-coloured part is the active country's support email address
            // wherever it appears in the text, and tapping it runs ContactSupport.
            TextStyler textStyler = TextStyler.StyleText(text)
                .WithLineSpacing(0.75f)
                .WithClickAction(_ => ViewModel.InvokeCommand(ViewModel.ContactSupport, Unit.Default), false, LocalizationManager.Instance.ActiveCountry.SupportEmailAddress, StringComparison.Ordinal)
                .WithColor(new Color(ContextCompat.GetColor(Context, Resource.Color.colorAccent)), LocalizationManager.Instance.ActiveCountry.SupportEmailAddress);

            PayoutMethodsDisabledTextView.SetStyledText(textStyler);
        }

        /// <summary>
        /// Sets keyboard and maximum length per VAT type: BTW allows 14 capitalised text
        /// characters, BTW_BE 15, and UTR 14 on the phone keypad. Other types keep whatever was set
        /// before.
        /// </summary>
        void SetCorrectInputTypeForVatField(VatNumberType vatNumberType)
        {
            switch (vatNumberType)
            {
                case VatNumberType.BTW:
                    VatNumberEditText.InputType = InputTypes.ClassText | InputTypes.TextVariationFilter | InputTypes.TextFlagCapCharacters | InputTypes.TextFlagNoSuggestions;
                    // SetFilters replaces any existing filters, so switching country from BTW_BE
                    // to BTW lowers the cap from 15 to 14. The length filter also cuts pasted text
                    // to that length.
                    VatNumberEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(14) });
                    break;
                case VatNumberType.UTR:
                    // The phone keypad gives a digit-focused keyboard for UTR.
                    VatNumberEditText.InputType = InputTypes.ClassPhone;
                    VatNumberEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(14) });
                    break;
                case VatNumberType.BTW_BE:
                    VatNumberEditText.InputType = InputTypes.ClassText | InputTypes.TextVariationFilter | InputTypes.TextFlagCapCharacters | InputTypes.TextFlagNoSuggestions;
                    VatNumberEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(15) });
                    break;
            }
        }

        void HandleSmallBusinessSchemeText(string sbsText, string sbsTextLink)
        {
            // Same styling as the VAT info text, but the link runs ShowSmallBusinessScheme.
            TextStyler textStyler = TextStyler.StyleText(sbsText)
                .WithLineSpacing(0.75f)
                .WithClickAction(_ => ViewModel.InvokeCommand(ViewModel.ShowSmallBusinessScheme, Unit.Default), false, sbsTextLink, StringComparison.Ordinal)
                .WithColor(new Color(ContextCompat.GetColor(Context, Resource.Color.colorAccent)), sbsTextLink);

            SmallBusinessSchemeTextView.SetStyledText(textStyler);
        }

        /// <summary>
        /// Makes at most one payout section visible: IBAN, CreditCard or BBAN shows its own
        /// wrapper, and any other identifier hides all three. A null selection never reaches here
        /// because the subscription filters it out.
        /// </summary>
        void HandleSelectedPayoutMethod(PayoutMethodIdentifier payoutMethodIdentifier)
        {
            IBANWrapper.Visibility = payoutMethodIdentifier == PayoutMethodIdentifier.IBAN ? ViewStates.Visible : ViewStates.Gone;
            CreditCardWrapper.Visibility = payoutMethodIdentifier == PayoutMethodIdentifier.CreditCard ? ViewStates.Visible : ViewStates.Gone;
            BBANWrapper.Visibility = payoutMethodIdentifier == PayoutMethodIdentifier.BBAN ? ViewStates.Visible : ViewStates.Gone;
        }

        void OnSubmitIsExecuting(bool isExecuting)
        {
            // Only the start of execution acts; the keyboard is not shown again when execution
            // ends.
            if (isExecuting)
            {
                HideKeyboard();
            }
        }

        #endregion
    }
}
