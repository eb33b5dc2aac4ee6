/*
 * Drives the onboarding step where the user enters a VAT number, can set a small business scheme
 * date, or can say they have no VAT. OnViewCreated finds the controls, creates a view model and,
 * on activation, binds texts, visibility and enablement to it. Every subscription is disposed when
 * the fragment deactivates. The VAT field's keyboard and length limit follow the active country's
 * VAT number type. A Submit result and a tap on the no-VAT button both hand control to the hosting
 * onboarding activity's HandleSubmit, passing false and true respectively.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Pririrex.Xamarin.Text.Droid;
using Google.Android.Material.TextField;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class OnboardingVatNumberFragment : BaseOnboardingFragment<OnboardingVatNumberViewModel>
    {
        /// <summary>
        /// These control properties are assigned by WireUpControls, which matches each property
        /// name to a view id in the inflated layout, so renaming one also means renaming that id.
        /// </summary>
        TextView TitleTextView { get; set; }
        TextView TextTextView { get; set; }
        Button SubmitButton { get; set; }

        DefaultTextInputLayout VatNumberTextInputLayout { get; set; }
        DefaultEditText VatNumberEditText { get; set; }

        LinearLayout SmallBusinessSchemeWrapper { get; set; }
        TextView SmallBusinessSchemeTitleTextView { get; set; }
        TextView SmallBusinessSchemeTextView { get; set; }
        DefaultEditText SmallBusinessSchemeEditText { get; set; }
        Button SmallBusinessSchemeButton { get; set; }

        LinearLayout NoVatLinearLayout { get; set; }
        Button NoVatButton { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_onboarding_vat_number, container, false);
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // This must run before the bindings below, because every binding dereferences these
            // control properties.
            this.WireUpControls(view);

            // A new view model is created each time the view is created, so the fields start from
            // the view model's defaults.
            ViewModel = new OnboardingVatNumberViewModel();

            this.WhenActivated(d =>
            {
                this.OneWayBind(ViewModel, vm => vm.Title, v => v.TitleTextView.Text).DisposeWith(d);

                // The text is styled only when both the sentence and its link part are non-blank,
                // because the link part is what gets colored and made tappable. ObserveOn moves
                // the work to the UI thread, since it updates a TextView.
                this.WhenAnyValue(v => v.ViewModel.VatInfoText, v => v.ViewModel.VatInfoTextLink, (vatInfoText, vatInfoTextLink) => (vatInfoText, vatInfoTextLink))
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(t => !string.IsNullOrWhiteSpace(t.vatInfoText) && !string.IsNullOrWhiteSpace(t.vatInfoTextLink))
                    .Subscribe(t => HandleVatInfoText(t.vatInfoText, t.vatInfoTextLink))
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, vm => vm.VatInputPlaceholder, v => v.VatNumberTextInputLayout.Hint)
                    .DisposeWith(d);

                // Follows the shared localization singleton. Null countries are skipped, so the
                // field keeps its previous input type until a country is set.
                LocalizationManager.Instance.WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.VatNumberType)
                    .Subscribe(SetCorrectInputTypeForVatField)
                    .DisposeWith(d);

                // This is a two-way binding: typing updates VatNumber, and changes to VatNumber in
                // the view model update the field.
                this.Bind(ViewModel, vm => vm.VatNumber, v => v.VatNumberEditText.Text)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, vm => vm.ShowSmallBusinessSchemeRow, v => v.SmallBusinessSchemeWrapper.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                // When the scheme can't be selected, the row stays visible but its inputs are
                // disabled and it is dimmed to 0.3 opacity. The Do step toggles input so that
                // enablement and alpha change together.
                this.WhenAnyValue(v => v.ViewModel.CanSelectSmallBusinessScheme)
                    .Do(s => SmallBusinessSchemeWrapper.SetViewGroupInputEnabled(s))
                    .Select(s => s ? 1f : 0.3f)
                    .BindTo(this, v => v.SmallBusinessSchemeWrapper.Alpha)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, vm => vm.SmallBusinessSchemeLabel, view => view.SmallBusinessSchemeTitleTextView.Text)
                    .DisposeWith(d);

                // CanSelectSmallBusinessScheme is part of the combined value so that the text is
                // restyled whenever clickability flips, not only when the wording changes.
                this.WhenAnyValue(v => v.ViewModel.SmallBusinessSchemeText, v => v.ViewModel.SmallBusinessSchemeTextLink, v => v.ViewModel.CanSelectSmallBusinessScheme, (smallBusinessSchemeText, smallBusinessSchemeTextLink, canSelectSmallBusinessScheme) => (smallBusinessSchemeText, smallBusinessSchemeTextLink, canSelectSmallBusinessScheme))
                    .Where(t => !string.IsNullOrWhiteSpace(t.smallBusinessSchemeText) && !string.IsNullOrWhiteSpace(t.smallBusinessSchemeTextLink))
                    .Subscribe(t => HandleSmallBusinessSchemeText(t.smallBusinessSchemeText, t.smallBusinessSchemeTextLink, t.canSelectSmallBusinessScheme))
                    .DisposeWith(d);

                // A null date shows as an empty field. Otherwise the date is formatted with
                // CultureHelper.DatePickerDateFormat.
                this.OneWayBind(ViewModel, vm => vm.SmallBusinessSchemeDate, v => v.SmallBusinessSchemeEditText.Text, sbsDate => sbsDate == null ? string.Empty : sbsDate.Value.ToString(CultureHelper.DatePickerDateFormat))
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, vm => vm.SmallBusinessSchemeButtonText, view => view.SmallBusinessSchemeButton.Text)
                    .DisposeWith(d);

                // Each tap builds a fresh SmallBusinessSchemeFragment for the onboarding content
                // frame and shows it through the activity's support fragment manager under its own
                // tag.
                Observable.FromEventPattern(h => SmallBusinessSchemeButton.Click += h, h => SmallBusinessSchemeButton.Click -= h)
                    .Select(_ => new SmallBusinessSchemeFragment(Activity, OnboardingActivity.ContentFrame))
                    .Subscribe(fragment => fragment.Show(Activity.SupportFragmentManager, fragment.Tag))
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, vm => vm.ShowNoVatButton, v => v.NoVatLinearLayout.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, vm => vm.NoVatButtonText, v => v.NoVatButton.Text)
                    .DisposeWith(d);

                // The no-VAT path skips the Submit command and its validation, and calls the
                // activity directly with true.
                Observable.FromEventPattern(h => NoVatButton.Click += h, h => NoVatButton.Click -= h)
                    .Subscribe(_ => ((OnboardingActivity)Activity).HandleSubmit(true))
                    .DisposeWith(d);

                // BindCommand routes button taps to Submit and ties the button's enabled state to
                // the command's ability to execute.
                this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton)
                    .DisposeWith(d);

                // Each value Submit produces triggers HandleSubmit, which moves onboarding
                // forward.
                ViewModel.Submit.Subscribe(HandleSubmit).DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();

            // The screen is tracked on every resume, so returning to this step from elsewhere
            // counts again.
            AnalyticsHelper.TrackScreen(Screen.OnboardingVatNumber, ToString());
        }

        private void HandleVatInfoText(string vatInfoText, string vatInfoTextLink)
        {
            // The link part of the sentence is colored red_error and tapping it invokes
            // ShowVatInfo. Both steps find that part with a culture-sensitive comparison.
            var textStyler = TextStyler.StyleText(vatInfoText)
                .WithLineSpacing(0.75f)
                .WithClickAction(_ => ViewModel.InvokeCommand(ViewModel.ShowVatInfo), vatInfoTextLink, StringComparison.CurrentCulture)
                .WithColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.red_error)), vatInfoTextLink, StringComparison.CurrentCulture);

            TextTextView.SetStyledText(textStyler);
        }

        /// <summary>
        /// For example, BTW gives a capitalised text keyboard without suggestions and a
        /// 14-character limit, BTW_BE gives a phone keypad with 14, and UTR gives text with 15. Any
        /// other type leaves the current settings unchanged.
        /// </summary>
        private void SetCorrectInputTypeForVatField(VatNumberType vatNumberType)
        {
            switch (vatNumberType)
            {
                case VatNumberType.BTW:
                    VatNumberEditText.InputType = InputTypes.ClassText | InputTypes.TextFlagCapCharacters | InputTypes.TextVariationFilter | InputTypes.TextFlagNoSuggestions;
                    VatNumberEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(14) });
                    break;

                case VatNumberType.BTW_BE:
                    VatNumberEditText.InputType = InputTypes.ClassPhone;
                    VatNumberEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(14) });
                    break;

                case VatNumberType.UTR:
                    VatNumberEditText.InputType = InputTypes.ClassText | InputTypes.TextFlagCapCharacters | InputTypes.TextVariationFilter | InputTypes.TextFlagNoSuggestions;
                    VatNumberEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(15) });
                    break;
            }
        }

        private void HandleSmallBusinessSchemeText(string sbsText, string sbsTextLink, bool clickable)
        {
            var textStyler = TextStyler.StyleText(sbsText)
                .WithLineSpacing(0.75f)
                .WithColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.red_error)), sbsTextLink, StringComparison.CurrentCulture);

            // The link is always colored, but it is made tappable only when the scheme can be
            // selected.
            if(clickable)
                textStyler.WithClickAction(_ => ViewModel.InvokeCommand(ViewModel.ShowSmallBusinessScheme), sbsTextLink, StringComparison.CurrentCulture);

            SmallBusinessSchemeTextView.SetStyledText(textStyler);
        }

        private void HandleSubmit(Contractor contractor)
        {
            // The Contractor value is not used here. Only the fact that Submit produced a result
            // matters.
            OnboardingActivity.HandleSubmit(false);
        }
    }
}
