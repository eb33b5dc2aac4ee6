/*
 * A bottom-sheet dialog where the user ticks three small business scheme conditions, picks a start
 * date, and then submits or deletes. OnViewCreated creates a fresh view model and registers
 * SetupBindings through WhenActivated, so every binding and subscription is tied to one
 * CompositeDisposable. Texts, checkbox states and the date flow one way from the view model into
 * the widgets. User actions flow back as commands, or as a direct write of the start date from the
 * date picker. A completed Submit dismisses the sheet, and Cancel dismisses it without any
 * command.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Pririrex.Xamarin.Text.Droid;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class SmallBusinessSchemeFragment : BaseBottomSheetDialogFragment<SmallBusinessSchemeViewModel>
    {
        #region Properties

        private TextView TitleTextView { get; set; }

        private TextView IntroTextView { get; set; }

        private CheckBox OfficialCheckBox { get; set; }

        private TextView OfficialTextView { get; set; }

        private CheckBox NoVatCheckBox { get; set; }

        private TextView NoVatTextView { get; set; }

        private CheckBox ThreeYearNoChangeCheckBox { get; set; }

        private TextView ThreeYearNoChangeTextView { get; set; }

        private TextView DatePickerTitleTextView { get; set; }

        /// <summary>
        /// Tapping this field opens the date picker. Its text is always the view model's start date
        /// formatted for display.
        /// </summary>
        private DefaultEditText SmallBusinessSchemeStartDateEditText { get; set; }

        private TextView SmallBusinessSchemeEndDateTextView { get; set; }

        private DefaultButton SubmitButton { get; set; }

        private Button DeleteButton { get; set; }

        private DefaultButton CancelButton { get; set; }

        #endregion

        #region CTORs

        /// <summary>
        /// Android recreates fragments through a public parameterless constructor, so this one has
        /// to exist alongside the one below.
        /// </summary>
        public SmallBusinessSchemeFragment()
        { }

        public SmallBusinessSchemeFragment(FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        { }

        #endregion

        #region Overrides

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The root is not attached here because the fragment manager adds the returned view to
            // the container itself.
            return inflater.Inflate(Resource.Layout.fragment_small_business_scheme, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Each OnViewCreated call replaces the view model, so a recreated view starts from
            // fresh view model state.
            ViewModel = new SmallBusinessSchemeViewModel();

            // SetAutoSizeTextTypeWithDefaults exists only from API 26, so it is skipped on older
            // devices. Uniform sizing is used only when the active country's scheme type is BE;
            // otherwise auto-sizing is switched off.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                TitleTextView.SetAutoSizeTextTypeWithDefaults(LocalizationManager.Instance.ActiveCountry.SmallBusinessSchemeType == SmallBusinessSchemeType.BE ? AutoSizeTextType.Uniform : AutoSizeTextType.None);
            }

            // SetupBindings runs on activation, and everything added to its disposable is disposed
            // on deactivation.
            this.WhenActivated(SetupBindings);
        }

        public override void OnResume()
        {
            base.OnResume();
            // This runs on every resume, so returning to the sheet is tracked again.
            AnalyticsHelper.TrackScreen(Screen.SmallBusinessScheme, ToString());
        }

        #endregion

        #region Misc

        /// <summary>
        /// The line spacing applies to the whole intro text, while the click action and primary
        /// colour apply only to the sbsTextLink substring. Tapping that substring invokes
        /// ShowSmallBusinessScheme with Unit.Default.
        /// </summary>
        private void HandleSmallBusinessSchemeIntroText(string sbsText, string sbsTextLink)
        {
            var customStyledText = TextStyler
                .StyleText(sbsText)
                .WithLineSpacing(0.75f)
                .WithClickAction(_ => ViewModel.InvokeCommand(ViewModel.ShowSmallBusinessScheme, Unit.Default), false, sbsTextLink)
                .WithColor(new Color(ContextCompat.GetColor(FragmentActivity, Resource.Color.primary)), sbsTextLink);

            IntroTextView.SetStyledText(customStyledText);
        }

        /// <summary>
        /// The picker opens on the current start date, or on the scheme type's minimum date when
        /// none is set, and the same minimum bounds the selection. The chosen date is written
        /// straight into the view model, and the binding on the edit text then shows it.
        /// </summary>
        private void HandleStartDateSmallBusinessSchemeButtonClicked()
        {
            DatePickerFragment
                .NewInstance(
                    date: ViewModel.SmallBusinessSchemeStartDate ?? LocalizationManager.Instance.ActiveCountry.SmallBusinessSchemeType.GetSmallBusinessSchemeMinDate(),
                    onDismiss: date => ViewModel.SmallBusinessSchemeStartDate = date,
                    minDate: LocalizationManager.Instance.ActiveCountry.SmallBusinessSchemeType.GetSmallBusinessSchemeMinDate())
                .Show(FragmentActivity.SupportFragmentManager, DatePickerFragment.TAG);
        }

        #endregion

        void SetupBindings(CompositeDisposable d)
        {
            this.OneWayBind(ViewModel, vm => vm.Title, v => v.TitleTextView.Text)
                .DisposeWith(d);

            // The intro is restyled only when both the text and the link are non-blank, and it is
            // restyled again whenever either one changes. For example, if IntroText arrives while
            // the link is still null, nothing is shown until the link arrives too.
            this.WhenAnyValue(v => v.ViewModel.IntroText, v => v.ViewModel.IntroTextLink)
                .Select(t => (introText: t.Item1, introTextLink: t.Item2))
                .Where(t => !string.IsNullOrWhiteSpace(t.introText) && !string.IsNullOrWhiteSpace(t.introTextLink))
                .Subscribe(t => HandleSmallBusinessSchemeIntroText(t.introText, t.introTextLink))
                .DisposeWith(d);

            // The checkboxes bind one way from the view model. A user tap raises CheckedChange,
            // which asks the view model to toggle. Writing Checked from the binding also raises
            // CheckedChange, so the toggle runs only when the box differs from the view model.
            this.OneWayBind(ViewModel, vm => vm.AgreedOfficialCheckBox, v => v.OfficialCheckBox.Checked)
                .DisposeWith(d);
            // Example: the view model holds false and the user ticks the box, so IsChecked is true
            // and differs, and the toggle runs. When the binding then writes true back, it matches
            // the view model and is filtered out.
            Observable
                .FromEventPattern<CompoundButton.CheckedChangeEventArgs>(h => OfficialCheckBox.CheckedChange += h, h => OfficialCheckBox.CheckedChange -= h)
                .Where(e => e.EventArgs.IsChecked != ViewModel.AgreedOfficialCheckBox)
                .SelectUnit()
                .InvokeCommand(ViewModel.ToggleOfficialCheckBox)
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.OfficialText, v => v.OfficialTextView.Text)
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.AgreedNoVatCheckBox, v => v.NoVatCheckBox.Checked)
                .DisposeWith(d);
            // Same pattern as the official checkbox, using the no-VAT flag and command.
            Observable
                .FromEventPattern<CompoundButton.CheckedChangeEventArgs>(h => NoVatCheckBox.CheckedChange += h, h => NoVatCheckBox.CheckedChange -= h)
                .Where(e => e.EventArgs.IsChecked != ViewModel.AgreedNoVatCheckBox)
                .SelectUnit()
                .InvokeCommand(ViewModel.ToggleNoVatCheckBox)
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.NoVatText, v => v.NoVatTextView.Text)
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.AgreedThreeYearNoChangeCheckBox, v => v.ThreeYearNoChangeCheckBox.Checked)
                .DisposeWith(d);
            // Same pattern again, for the three-year condition.
            Observable
                .FromEventPattern<CompoundButton.CheckedChangeEventArgs>(h => ThreeYearNoChangeCheckBox.CheckedChange += h, h => ThreeYearNoChangeCheckBox.CheckedChange -= h)
                .Where(e => e.EventArgs.IsChecked != ViewModel.AgreedThreeYearNoChangeCheckBox)
                .SelectUnit()
                .InvokeCommand(ViewModel.ToggleThreeYearNoChangeCheckBox)
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.ThreeYearNoChangeText, v => v.ThreeYearNoChangeTextView.Text)
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.DatePickerTitleText, v => v.DatePickerTitleTextView.Text)
                .DisposeWith(d);

            // A null start date shows as an empty field.
            this.OneWayBind(ViewModel, vm => vm.SmallBusinessSchemeStartDate, v => v.SmallBusinessSchemeStartDateEditText.Text, startDate => startDate.HasValue ? startDate.Value.ToString(CultureHelper.DatePickerDateFormat) : string.Empty)
                .DisposeWith(d);
            Observable
                .FromEventPattern(h => SmallBusinessSchemeStartDateEditText.Click += h, h => SmallBusinessSchemeStartDateEditText.Click -= h)
                .Subscribe(_ => HandleStartDateSmallBusinessSchemeButtonClicked())
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.SmallBusinessSchemeEndDateText, v => v.SmallBusinessSchemeEndDateTextView.Text)
                .DisposeWith(d);

            // BindCommand also enables or disables the submit button according to Submit's
            // CanExecute.
            this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton)
                .DisposeWith(d);

            // This emits each result Submit produces, so the sheet closes only after an execution
            // completes. Exceptions go to the command's ThrownExceptions, not here.
            this.WhenAnyObservable(v => v.ViewModel.Submit)
                .Subscribe(_ => Dismiss())
                .DisposeWith(d);

            // Gone hides the button and also removes its space from the layout.
            this.OneWayBind(ViewModel, vm => vm.ShowDeleteButton, v => v.DeleteButton.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.DeleteButtonText, v => v.DeleteButton.Text)
                .DisposeWith(d);

            // Unlike Submit, running ConfirmDelete does not dismiss the sheet in this code.
            this.BindCommand(ViewModel, vm => vm.ConfirmDelete, v => v.DeleteButton)
                .DisposeWith(d);

            // Cancel closes the sheet without running any view model command.
            Observable
                .FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                .Subscribe(_ => Dismiss())
                .DisposeWith(d);
        }
    }
}
