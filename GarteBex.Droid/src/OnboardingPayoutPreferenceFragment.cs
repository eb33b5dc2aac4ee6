/*
 * Collects a user's payout details during onboarding: a payout method chooser, then IBAN, card
 * number, or sort code and account number entry, depending on the selected method. A fresh view
 * model is created in OnViewCreated, and every binding and event subscription is made inside
 * WhenActivated so all are disposed together on deactivation. The selected method decides which of
 * the three input wrappers is visible. Split IBAN entry moves focus step by step: country code,
 * checksum, a bank chooser dialog, then account number. Each value the Submit command produces
 * hands control to the onboarding activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text.Method;
using Android.Text;
using Android.Views.InputMethods;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using DynamicData;
using Google.Android.Material.Dialog;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class OnboardingPayoutPreferenceFragment : BaseOnboardingFragment<OnboardingPayoutPreferenceViewModel>
    {
        /// <summary>
        /// Holds the most recently shown bank chooser so a new one can dismiss it first; it stays
        /// null until the first dialog is shown.
        /// </summary>
        AndroidX.AppCompat.App.AlertDialog bankDialog;

        /// <summary>
        /// These view properties are filled by WireUpControls in OnViewCreated, so they are null
        /// until that call runs.
        /// </summary>
        TextView TitleTextView { get; set; }

        TextView TextTextView { get; set; }

        LinearLayout PayoutMethodsWrapper { get; set; }

        LinearLayout PayoutMethodsLinearLayout { get; set; }

        LinearLayout IBANWrapper { get; set; }

        LinearLayout DutchBankAccountlinearLayout { get; set; }

        EditText CountryCodeEditText { get; set; }

        EditText ChecksumEditText { get; set; }

        Button BankButton { get; set; }

        EditText BankAccountNumberEditText { get; set; }
        
        LinearLayout InternationalIbanlinearLayout { get; set; }

        EditText InternationalIbanCountryCodeEditText { get; set; }

        EditText InternationalIbanBankAccountNumberEditText { get; set; }

        TextView InternationalBankAccountTextView { get; set; }

        LinearLayout CreditCardWrapper { get; set; }

        CreditCardEntryView CreditCardEntryView { get; set; }

        LinearLayout BBANWrapper { get; set; }

        EditText SortCodeEditText { get; set; }

        EditText AccountNumberEditText { get; set; }

        Button SubmitButton { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.OnboardingPayoutPreferenceFragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Must run before any property access below, since the hint, enabled state and
            // bindings all read the wired-up views.
            this.WireUpControls(view);

            ViewModel = new OnboardingPayoutPreferenceViewModel();

            // The hint and editability come from the active country and are set once per view
            // creation, outside the activation block.
            InternationalIbanCountryCodeEditText.Hint = LocalizationManager.Instance.ActiveCountry.DefaultIbanCountryCode;
            InternationalIbanCountryCodeEditText.Enabled = LocalizationManager.Instance.ActiveCountry.IbanCountryCodeIsEditable;

            this.WhenActivated(d =>
            {
                this.OneWayBind(ViewModel, vm => vm.Title, v => v.TitleTextView.Text).DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.Text, v => v.TextTextView.Text).DisposeWith(d);

                // Empty or null item lists are filtered out, so the row builder only ever receives
                // at least one item.
                this.WhenAnyValue(v => v.ViewModel.PayoutMethodItems.Items)
                    .Where(items => items != null && items.Any())
                    .Subscribe(InitializePayoutMethodRows)
                    .DisposeWith(d);

                // SelectedPayoutMethod is nullable; only set values reach the handler, so clearing
                // the selection leaves the wrappers as they were.
                this.WhenAnyValue(v => v.ViewModel.SelectedPayoutMethod)
                    .Where(spm => spm.HasValue)
                    .Select(spm => spm.Value)
                    .Subscribe(HandleSelectedPayoutMethod)
                    .DisposeWith(d);

                this.Bind(ViewModel, vm => vm.CountryCode, v => v.CountryCodeEditText.Text).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.Checksum, v => v.ChecksumEditText.Text).DisposeWith(d);

                // bank
                this.WhenAnyValue(v => v.ViewModel.BankIdentifier).Where(identifier => !string.IsNullOrEmpty(identifier.Key)).Do(_ => BankButton.SetTextColor(new Color(ContextCompat.GetColor(Context, Resource.Color.light_font_colour)))).Subscribe(identifier => BankButton.Text = identifier.Key).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.BankAccountNumber, v => v.BankAccountNumberEditText.Text).DisposeWith(d);

                // international
                this.OneWayBind(ViewModel, vm => vm.IsInternationalBankAccount, v => v.DutchBankAccountlinearLayout.Visibility, international => international ? ViewStates.Gone : ViewStates.Visible).DisposeWith(d);
                // This and the previous binding are opposites, so exactly one of the two account
                // layouts is visible at a time.
                this.OneWayBind(ViewModel, vm => vm.IsInternationalBankAccount, v => v.InternationalIbanlinearLayout.Visibility, v => v ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.InternationalIbanCountryCode, v => v.InternationalIbanCountryCodeEditText.Text).DisposeWith(d);

                // Two or more characters move focus on to the account number field; this fires on
                // every later change too, such as typing a third character.
                Observable.FromEventPattern<TextChangedEventArgs>(h => InternationalIbanCountryCodeEditText.TextChanged += h, h => InternationalIbanCountryCodeEditText.TextChanged -= h)
                                .Where(arg => arg.EventArgs.Text.Count() >= 2)
                                .Subscribe(_ => HandleInternationalIbanCountryCodeEntered()).DisposeWith(d);

                this.Bind(ViewModel, vm => vm.InternationalIbanBankAccountNumber, v => v.InternationalIbanBankAccountNumberEditText.Text).DisposeWith(d);
                // Each change is checked by OnInternationalIbanBankAccountNumberTextChanged so
                // that multi-character insertions put the cursor at the end.
                Observable.FromEventPattern<TextChangedEventArgs>(h => InternationalIbanBankAccountNumberEditText.TextChanged += h, h => InternationalIbanBankAccountNumberEditText.TextChanged -= h)
                    .Subscribe(e => OnInternationalIbanBankAccountNumberTextChanged(e.EventArgs)).DisposeWith(d);


                this.OneWayBind(ViewModel, vm => vm.ShowInternationalBankAccountButton, v => v.InternationalBankAccountTextView.Visibility, v => v ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.InternationalBankAccountButtonText, v => v.InternationalBankAccountTextView.Text).DisposeWith(d);

                // payout number
                this.Bind(ViewModel, vm => vm.PayoutNumber, v => v.CreditCardEntryView.ViewModel.CreditCardNumber).DisposeWith(d);
                // The converter ignores the number, so editing stays enabled whatever PayoutNumber
                // holds; the binding only sets it again when the value changes.
                this.OneWayBind(ViewModel, vm => vm.PayoutNumber, v => v.CreditCardEntryView.EditingEnabled, p => true).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.SortCode, view => view.SortCodeEditText.Text).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.AccountNumber, view => view.AccountNumberEditText.Text).DisposeWith(d);

                // buttons
                this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton).DisposeWith(d);
                // BindCommand only wires the button; this subscription acts on each result the
                // command emits.
                ViewModel.Submit.Subscribe(HandleSubmit).DisposeWith(d);
                
                Observable.FromEventPattern<TextChangedEventArgs>(h => CountryCodeEditText.TextChanged += h, h => CountryCodeEditText.TextChanged -= h)
                    .Where(arg => arg.EventArgs.Text.Count() >= 2).Subscribe(_ => HandleCountryCodeEntered()).DisposeWith(d);

                Observable.FromEventPattern<TextView.EditorActionEventArgs>(h => CountryCodeEditText.EditorAction += h, h => CountryCodeEditText.EditorAction -= h)
                    .Subscribe(_ => HandleCountryCodeEntered()).DisposeWith(d);

                // Once the checksum reaches two characters the bank chooser opens, and every
                // further change reopens it.
                Observable.FromEventPattern<TextChangedEventArgs>(h => ChecksumEditText.TextChanged += h, h => ChecksumEditText.TextChanged -= h)
                    .Where(arg => arg.EventArgs.Text.Count() >= 2).Subscribe(_ => ShowBankAlert()).DisposeWith(d);

                Observable.FromEventPattern<TextView.EditorActionEventArgs>(h => ChecksumEditText.EditorAction += h, h => ChecksumEditText.EditorAction -= h)
                    .Subscribe(_ => ShowBankAlert()).DisposeWith(d);

                // Ten or more characters count as a complete account number and close editing for
                // that field.
                Observable.FromEventPattern<TextChangedEventArgs>(h => BankAccountNumberEditText.TextChanged += h, h => BankAccountNumberEditText.TextChanged -= h)
                    .Where(arg => arg.EventArgs.Text.Count() >= 10).Subscribe(_ => HandleBankAccountNumberEntered()).DisposeWith(d);

                Observable.FromEventPattern(h => BankButton.Click += h, h => BankButton.Click -= h)
                    .Subscribe(_ => ShowBankAlert()).DisposeWith(d);

                // Each tap flips the international flag, and the two visibility bindings above
                // then swap the layouts.
                Observable.FromEventPattern(h => InternationalBankAccountTextView.Click += h, h => InternationalBankAccountTextView.Click -= h)
                    .Select(_ => !ViewModel.IsInternationalBankAccount).Subscribe(isInternationalBankAccount => ViewModel.IsInternationalBankAccount = isInternationalBankAccount).DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();

            AnalyticsHelper.TrackScreen(Screen.OnboardingPayoutPreference, ToString());
        }

        /// <summary>
        /// Only more than one method needs a chooser. With exactly one item the wrapper is hidden
        /// and existing rows are left in place. With two or more, old rows are torn down and one
        /// row per item is built and activated.
        /// </summary>
        void InitializePayoutMethodRows(IEnumerable<PayoutMethodItemViewModel> payoutMethodItems)
        {
            PayoutMethodsWrapper.Visibility = payoutMethodItems.Count() > 1 ? ViewStates.Visible : ViewStates.Gone;

            if (payoutMethodItems.Count() > 1)
            {
                DeactivatePayoutMethodRows();

                payoutMethodItems.ForEach(f =>
                {
                    var row = new PayoutMethodView(Activity, f);

                    PayoutMethodsLinearLayout.AddView(row);

                    row.Activate();
                });
            }
        }

        /// <summary>
        /// Deactivates each row before RemoveAllViews detaches them; children that are not
        /// PayoutMethodView are skipped by the null-conditional call.
        /// </summary>
        void DeactivatePayoutMethodRows()
        {
            for (var i = 0; i < PayoutMethodsLinearLayout.ChildCount; i++)
            {
                (PayoutMethodsLinearLayout.GetChildAt(i) as PayoutMethodView)?.Deactivate();
            }

            PayoutMethodsLinearLayout.RemoveAllViews();
        }

        /// <summary>
        /// At most one wrapper ends up visible: IBAN, CreditCard or BBAN each shows its own, and
        /// any other identifier hides all three.
        /// </summary>
        void HandleSelectedPayoutMethod(PayoutMethodIdentifier payoutMethodIdentifier)
        {
            IBANWrapper.Visibility = payoutMethodIdentifier == PayoutMethodIdentifier.IBAN ? ViewStates.Visible : ViewStates.Gone;
            CreditCardWrapper.Visibility = payoutMethodIdentifier == PayoutMethodIdentifier.CreditCard ? ViewStates.Visible : ViewStates.Gone;
            BBANWrapper.Visibility = payoutMethodIdentifier == PayoutMethodIdentifier.BBAN ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Dismisses any earlier dialog first, so repeated triggers from checksum typing or button
        /// taps leave a single dialog on screen. The dialog cannot be cancelled, so it closes only
        /// through a selection.
        /// </summary>
        void ShowBankAlert()
        {
            if (bankDialog != null)
            {
                bankDialog.Dismiss();
            }

            // Labels come from the bank values in enumeration order, so label index i matches
            // ElementAtOrDefault(i) used in HandleBankSelected.
            var banks = new string[LocalizationManager.Instance.ActiveCountry.Banks.Count];

            for (var i = 0; i < LocalizationManager.Instance.ActiveCountry.Banks.Count; i++)
            {
                banks[i] = LocalizationManager.Instance.ActiveCountry.Banks.Values.ElementAtOrDefault(i);
            }

            var builder = new MaterialAlertDialogBuilder(Activity);
            builder.SetCancelable(false);
            builder.SetTitle("Global_ChooseYourBank".Translate());
            // The checked row is the current identifier's position in Banks, which marks the
            // previously chosen bank when the dialog reopens.
            builder.SetSingleChoiceItems(banks, LocalizationManager.Instance.ActiveCountry.Banks.IndexOf(ViewModel.BankIdentifier), HandleBankSelected);

            bankDialog = builder.Show();
        }

        void HandleCountryCodeEntered()
        {
            ChecksumEditText.RequestFocus();
            // Placing the cursor at the text length keeps any existing checksum and lets typing
            // continue at its end.
            ChecksumEditText.SetSelection(ChecksumEditText.Text.Length);
        }

        /// <summary>
        /// e.Which is the tapped row index and maps back to the same Banks entry used for its
        /// label; setting the identifier updates the button's text and colour through the
        /// subscription.
        /// </summary>
        void HandleBankSelected(object sender, DialogClickEventArgs e)
        {
            ViewModel.BankIdentifier = LocalizationManager.Instance.ActiveCountry.Banks.ElementAtOrDefault(e.Which);

            bankDialog.Dismiss();

            BankAccountNumberEditText.RequestFocus();
            BankAccountNumberEditText.SetSelection(BankAccountNumberEditText.Text.Length);
        }

        void HandleBankAccountNumberEntered()
        {
            // Sends the Done editor action and clears focus, ending keyboard entry for the account
            // number.
            BankAccountNumberEditText.OnEditorAction(ImeAction.Done);
            BankAccountNumberEditText.ClearFocus();
        }

        void HandleSubmit(Contractor contractor)
        {
            // The contractor value is not used; a result from Submit only signals that the
            // onboarding flow should continue on the main branch.
            OnboardingActivity.HandleSubmit(alternativeBranch: false);
        }

        void HandleInternationalIbanCountryCodeEntered()
        {
            InternationalIbanBankAccountNumberEditText.RequestFocus();
            InternationalIbanBankAccountNumberEditText.SetSelection(InternationalIbanBankAccountNumberEditText.Text.Length);
        }

        /// <summary>
        /// After minus before counts how many characters one change inserted. Typing one character
        /// gives 1 minus 0, so nothing happens. Pasting 18 characters into an empty field gives 18,
        /// so the cursor is moved to the end of the text.
        /// </summary>
        void OnInternationalIbanBankAccountNumberTextChanged(TextChangedEventArgs e)
        {
            if (e.AfterCount - e.BeforeCount > 1)
            {
                InternationalIbanBankAccountNumberEditText.SetSelection(InternationalIbanBankAccountNumberEditText.Text.Length);
            }
        }
    }
}
