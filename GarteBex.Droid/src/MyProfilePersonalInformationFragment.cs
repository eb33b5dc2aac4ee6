/*
 * The sheet creates its view model once its view exists and binds it only while active. Free-text
 * fields are bound two-way; the date and the chosen items are bound one-way and turned into text
 * here. Those one-way values reach the view model only through their click handlers, which open a
 * date picker or a single-choice dialog and write the pick back, and the binding then shows it.
 * Submit hides the keyboard as soon as it starts and closes the sheet when it yields a result,
 * while cancel closes it without submitting.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// Bottom sheet to edit the contractor's name, birth date, phone number, ID number, education
    /// and gender; the choices open as single-choice dialogs, the birth date as a date picker.
    /// </summary>
    public class MyProfilePersonalInformationFragment : BaseBottomSheetDialogFragment<MyProfilePersonalInformationViewModel>
    {
        /// <summary>
        /// This holds the most recently shown choice dialog, so the item handler can close the
        /// dialog it belongs to.
        /// </summary>
        AlertDialog choiceDialog;

        DefaultEditText FirstNameEditText { get; set; }
        DefaultEditText LastNameEditText { get; set; }
        DefaultEditText BirthDateEditText { get; set; }
        DefaultEditText PhoneNumberCountryEditText { get; set; }
        DefaultEditText PhoneNumberEditText { get; set; }
        DefaultEditText BsnEditText { get; set; }
        DefaultEditText EducationEditText { get; set; }
        DefaultEditText GenderEditText { get; set; }
        DefaultButton SubmitButton { get; set; }
        DefaultButton CancelButton { get; set; }

        /// <summary>
        /// Android recreates fragments through a parameterless constructor; this one leaves the
        /// base without an activity or view group.
        /// </summary>
        public MyProfilePersonalInformationFragment()
        {
        }

        public MyProfilePersonalInformationFragment(FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_my_profile_personal_information, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Each view gets a fresh view model, so input that was not submitted is not carried
            // over.
            ViewModel = new MyProfilePersonalInformationViewModel();

            this.WhenActivated(d =>
            {
                this.Bind(ViewModel, vm => vm.FirstName, v => v.FirstNameEditText.Text).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.LastName, v => v.LastNameEditText.Text).DisposeWith(d);
                // The date is shown in the date picker's format, and an unset date shows as empty.
                this.OneWayBind(ViewModel, vm => vm.BirthDate, v => v.BirthDateEditText.Text,
                    birthDate => birthDate == null ? string.Empty : birthDate.Value.ToString(CultureHelper.DatePickerDateFormat)).DisposeWith(d);
                // Only the dialling code is shown; for example, a country with code 49 shows
                // "+49".
                this.OneWayBind(ViewModel, vm => vm.PhoneNumberCountry, v => v.PhoneNumberCountryEditText.Text,
                    country => country == null ? string.Empty : string.Format("+{0}", country.PhoneNumberCountryCode)).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.PhoneNumber, v => v.PhoneNumberEditText.Text).DisposeWith(d);
                // The hint is bound rather than fixed in the layout, so it follows BsnNumberLabel.
                this.OneWayBind(ViewModel, vm => vm.BsnNumberLabel, v => v.BsnEditText.Hint).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.Bsn, v => v.BsnEditText.Text).DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.EducationLevel, v => v.EducationEditText.Text,
                    educationLevel => educationLevel == null ? string.Empty : educationLevel.Title).DisposeWith(d);
                // ShowGender removes the field entirely. GenderEnabled only disables it, and a
                // disabled field still shows its text, but its click, and so the dialog, does not
                // fire.
                this.OneWayBind(ViewModel, vm => vm.ShowGender, v => v.GenderEditText.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.GenderEnabled, v => v.GenderEditText.Enabled).DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.Gender, v => v.GenderEditText.Text, gender => gender == null ? string.Empty : gender.Title).DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton).DisposeWith(d);
                // The keyboard is hidden at the start of every submit, before the result is known.
                this.WhenAnyObservable(v => v.ViewModel.Submit.IsExecuting)
                    .Where(isExecuting => isExecuting)
                    .Subscribe(_ => HideKeyboard())
                    .DisposeWith(d);
                // Only a saved contractor closes the sheet; a failed save leaves the input as it is.
                this.WhenAnyObservable(v => v.ViewModel.Submit)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);

                Observable.FromEventPattern(h => BirthDateEditText.Click += h, h => BirthDateEditText.Click -= h)
                    .Subscribe(_ => HandleBirthDateClicked())
                    .DisposeWith(d);
                // The arguments are read at click time, so the dialog checks the current country.
                // Each entry reads as the English name followed by the code, e.g. "X (+49)".
                Observable.FromEventPattern(h => PhoneNumberCountryEditText.Click += h, h => PhoneNumberCountryEditText.Click -= h)
                    .Subscribe(_ => ShowChoices("Global_PhoneNumberCountryQuestion", ViewModel.CountryList,
                        c => string.Format("{0} (+{1})", c.EnglishName, c.PhoneNumberCountryCode), ViewModel.PhoneNumberCountry, c => ViewModel.PhoneNumberCountry = c))
                    .DisposeWith(d);
                Observable.FromEventPattern(h => EducationEditText.Click += h, h => EducationEditText.Click -= h)
                    .Subscribe(_ => ShowChoices("Global_EducationLevelQuestion", ViewModel.EducationLevels, e => e.Title, ViewModel.EducationLevel, e => ViewModel.EducationLevel = e))
                    .DisposeWith(d);
                Observable.FromEventPattern(h => GenderEditText.Click += h, h => GenderEditText.Click -= h)
                    .Subscribe(_ => ShowChoices("Global_GenderQuestionMessage", ViewModel.GenderOptions, g => g.Title, ViewModel.Gender, g => ViewModel.Gender = g))
                    .DisposeWith(d);
                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();

            AnalyticsHelper.TrackScreen(Screen.MyProfilePersonalInformation, ToString());
        }

        /// <summary>
        /// Opens on the stored birth date, or 18 years back when there is none.
        /// </summary>
        void HandleBirthDateClicked()
        {
            // With no birth date, the picker opens 18 years before now on the same day and month.
            // A 29 February today becomes 28 February when the target year is not a leap year.
            var date = ViewModel.BirthDate ?? DateTime.Now.AddYears(-18);
            // A pick is written straight to BirthDate, and the one-way binding then shows it
            // formatted.
            var fragment = DatePickerFragment.NewInstance(date, picked => ViewModel.BirthDate = picked, null);
            // The picker is shown on the activity's fragment manager, not on the sheet's child
            // manager.
            fragment.Show(FragmentActivity.SupportFragmentManager, DatePickerFragment.TAG);
        }

        /// <summary>
        /// A single-choice dialog of the options, the current one checked; picking one sets it and
        /// closes the dialog.
        /// </summary>
        void ShowChoices<T>(string titleKey, System.Collections.Generic.List<T> options, Func<T, string> title, T selected, Action<T> select)
        {
            var builder = new MaterialAlertDialogBuilder(FragmentActivity);
            builder.SetTitle(titleKey.Translate());
            // The titles keep the order of options, so e.Which indexes both. IndexOf matches the
            // current item by equality; an item missing from the list gives -1, and the dialog
            // then checks nothing.
            builder.SetSingleChoiceItems(options.Select(title).ToArray(), options.IndexOf(selected), (sender, e) =>
            {
                select(options[e.Which]);
                choiceDialog.Dismiss();
            });
            // The dialog is assigned from Show before any tap can arrive, so choiceDialog is set
            // by the time the handler runs.
            choiceDialog = builder.Show();
        }
    }
}
