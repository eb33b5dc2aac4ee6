/*
 * Collects a person's name, birth date, phone number, education level and gender during onboarding
 * by binding an Android layout to a view model. OnViewCreated wires the controls to the inflated
 * view and creates a fresh view model, then, inside WhenActivated, sets up two-way text bindings,
 * one-way formatted displays, the submit command and click subscriptions, all disposed together on
 * deactivation. The birth date, country, education and gender fields are filled through a date
 * picker fragment or single-choice dialogs that write the choice into the view model. The one-way
 * bindings and the country subscription then refresh those fields. Each result of Submit calls the
 * activity's HandleSubmit with false.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;
using ReactiveUI;
using ReactiveUI.AndroidX;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class OnboardingPersonalInformationFragment : BaseOnboardingFragment<OnboardingPersonalInformationViewModel>
    {
        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing false for attachToRoot leaves adding the view to the container up to the
            // fragment manager.
            return inflater.Inflate(Resource.Layout.onboarding_personal_information, container, false);
        }

        /// <summary>
        /// The dialogs are kept in fields so their selection handlers can dismiss the dialog that
        /// raised them.
        /// </summary>
        AlertDialog educationDialog;
        AlertDialog phoneNumberCountryDialog;
        AlertDialog genderDialog;

        /// <summary>
        /// These view properties are assigned by WireUpControls; they are null until OnViewCreated
        /// runs it.
        /// </summary>
        DefaultEditText FirstNameEditText { get; set; }

        DefaultEditText LastNameEditText { get; set; }

        DefaultEditText BirthDateEditText { get; set; }
        DefaultEditText PhoneNumberCountryEditText { get; set; }
        DefaultEditText PhoneNumberEditText { get; set; }

        DefaultEditText EducationEditText { get; set; }

        RelativeLayout GenderRelativeLayout { get; set; }
        DefaultEditText GenderEditText { get; set; }

        Button SubmitButton { get; set; }

        public override void OnViewCreated(
            View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // This must run before WhenActivated, because the bindings and click subscriptions
            // below dereference these properties.
            this.WireUpControls(view); // Auto-wiring of all View properties

            // A new view model is created each time the view is created, so this code does not
            // carry entered values across view recreation.
            base.ViewModel = new OnboardingPersonalInformationViewModel();

            // Everything added to d is disposed on deactivation, so a later activation does not
            // stack duplicate bindings or click handlers.
            this.WhenActivated(d =>
            {
                this.Bind(
                    base.ViewModel,
                    vm => vm.FirstName,
                    f => f.FirstNameEditText.Text).DisposeWith(d);

                this.Bind(base.ViewModel,
                    vm => vm.LastName,
                    f => f.LastNameEditText.Text).DisposeWith(d);

                // One-way only, because the field is set through the date picker; a null date
                // shows as an empty string.
                this.OneWayBind(base.ViewModel,
                    vm => vm.BirthDate,
                    f => f.BirthDateEditText.Text,
                    birthDate => birthDate == null ? string.Empty : birthDate.Value.ToString(CultureHelper.DatePickerDateFormat)).DisposeWith(d);

                // Filtering out null lets HandlePhoneNumberCountry read the country code without a
                // null check.
                this.WhenAnyValue(view => view.ViewModel.PhoneNumberCountry)
                    .Where(pnc => pnc != null)
                    .Subscribe(HandlePhoneNumberCountry).DisposeWith(d);

                this.Bind(base.ViewModel,
                    vm => vm.PhoneNumber,
                    f => f.PhoneNumberEditText.Text).DisposeWith(d);

                this.OneWayBind(base.ViewModel,
                    vm => vm.EducationLevel,
                    f => f.EducationEditText.Text,
                    educationLevel => educationLevel == null ? string.Empty : educationLevel.Title).DisposeWith(d);

                this.OneWayBind(base.ViewModel,
                    vm => vm.ShowGender,
                    v => v.GenderRelativeLayout.Visibility,
                    s => s ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);

                this.OneWayBind(base.ViewModel,
                    vm => vm.Gender,
                    v => v.GenderEditText.Text,
                    gender => gender == null ? string.Empty : gender.Title).DisposeWith(d);

                this.BindCommand(base.ViewModel,
                    vm => vm.Submit,
                    v => v.SubmitButton).DisposeWith(d);

                this.WhenAnyObservable(x => x.ViewModel.Submit.IsExecuting)
                    .Subscribe(OnSubmitIsExecuting)
                    .DisposeWith(d);

                // Fires with each value the Submit command produces, not on button taps that fail
                // or are blocked.
                this.WhenAnyObservable(x => x.ViewModel.Submit)
                    .Subscribe(_ =>
                    {
                        OnboardingActivity.HandleSubmit(false);
                    })
                    .DisposeWith(d);

                // track edit text return key events
                Observable.FromEventPattern<TextView.EditorActionEventArgs>(
                        h => LastNameEditText.EditorAction += h,
                        h => LastNameEditText.EditorAction -= h)
                    .Subscribe(_ => HandleBirthDateDateRowClick())
                    .DisposeWith(d);

                // track date row clicks
                Observable.FromEventPattern(
                    h => BirthDateEditText.Click += h,
                    h => BirthDateEditText.Click -= h)
                    .Subscribe(_ => HandleBirthDateDateRowClick())
                    .DisposeWith(d);

                Observable.FromEventPattern(
                    h => PhoneNumberCountryEditText.Click += h,
                    h => PhoneNumberCountryEditText.Click -= h)
                    .Subscribe(_ => HandlePhoneNumberCountryButtonButtonClicked())
                    .DisposeWith(d);

                Observable.FromEventPattern(
                    h => EducationEditText.Click += h,
                    h => EducationEditText.Click -= h)
                    .Subscribe(_ => HandleEducationClicked())
                    .DisposeWith(d);

                Observable.FromEventPattern(
                    h => GenderEditText.Click += h,
                    h => GenderEditText.Click -= h)
                    .Subscribe(_ => HandleGenderClicked())
                    .DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();

            AnalyticsHelper.TrackScreen(Screen.OnboardingPersonalInformation, this.ToString());
        }

        void HandlePhoneNumberCountry(PhoneNumberCountry phoneNumberCountry)
        {
            // A country code of 44, for example, is shown as "+44".
            PhoneNumberCountryEditText.Text = string.Format("+{0}", phoneNumberCountry.PhoneNumberCountryCode);
        }

        void HandlePhoneNumberCountryButtonButtonClicked()
        {
            // Dismissing any earlier dialog keeps a single country dialog open.
            phoneNumberCountryDialog?.Dismiss();

            // IndexOf yields -1 when no country is set or it is not in the list, and Android then
            // shows no item as checked.
            var selectedIndex = ViewModel.CountryList.IndexOf(ViewModel.PhoneNumberCountry);

            var titles = new string[ViewModel.CountryList.Count];

            for (int i = 0; i < ViewModel.CountryList.Count; i++)
            {
                var country = ViewModel.CountryList.ElementAtOrDefault(i);

                // Titles follow CountryList order, so a tapped index maps straight back to the
                // same country.
                titles[i] = string.Format("{0} (+{1})", country.EnglishName, country.PhoneNumberCountryCode);
            }

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
            builder.SetTitle("Global_PhoneNumberCountryQuestion".Translate());
            builder.SetSingleChoiceItems(titles, selectedIndex, HandleCountrySelected);
            phoneNumberCountryDialog = builder.Create();
            phoneNumberCountryDialog.Show();
        }

        void HandleCountrySelected(object sender, DialogClickEventArgs e)
        {
            // e.Which is the position in titles, which matches CountryList by construction.
            ViewModel.PhoneNumberCountry = ViewModel.CountryList[e.Which];

            phoneNumberCountryDialog.Dismiss();

            // Moving focus to the number and placing the cursor after its existing text lets the
            // user continue typing the number.
            PhoneNumberEditText.RequestFocus();
            PhoneNumberEditText.SetSelection(PhoneNumberEditText.Text.Length);
        }

        void HandleEducationClicked()
        {
            // As with countries, -1 from IndexOf leaves no level checked.
            var selectedIndex = ViewModel.EducationLevels.IndexOf(ViewModel.EducationLevel);

            var builder = new MaterialAlertDialogBuilder(Activity);
            builder.SetTitle("Global_EducationLevelQuestion".Translate());
            builder.SetSingleChoiceItems(ViewModel.EducationLevels.Select(x => x.Title).ToArray(),
                selectedIndex, HandleEducationSelected);
            // Show both creates and displays the dialog; the returned instance is kept for
            // HandleEducationSelected to dismiss.
            educationDialog = builder.Show();
        }

        void HandleEducationSelected(object sender, DialogClickEventArgs e)
        {
            // The one-way binding on EducationLevel then writes the level's title into the field.
            ViewModel.EducationLevel = ViewModel.EducationLevels[e.Which];
            educationDialog.Dismiss();
        }

        void HandleBirthDateDateRowClick()
        {
            DateTime now = DateTime.Now;

            // With no birth date yet, the picker opens on today's date eighteen years back;
            // otherwise it opens on the stored date.
            DateTime selectedDate = ViewModel.BirthDate == null ?
                now.AddYears(-18) : ViewModel.BirthDate.Value;

            // The chosen date goes into the view model, and the BirthDate binding formats it into
            // the field.
            Action<DateTime> showedDateAction = (DateTime date) =>
            {
                ViewModel.BirthDate = date;
            };

            DatePickerFragment fragment = DatePickerFragment.NewInstance(selectedDate, showedDateAction, null);

            // The fragment is shown with the activity's fragment manager rather than this
            // fragment's child manager.
            fragment.Show(Activity.SupportFragmentManager, DatePickerFragment.TAG);
        }

        void HandleGenderClicked()
        {
            var selectedIndex = ViewModel.GenderOptions.IndexOf(ViewModel.Gender);

            var builder = new MaterialAlertDialogBuilder(Activity);
            // The null fallback keeps SetTitle from receiving null when the translation returns
            // none.
            builder.SetTitle("Global_GenderQuestionMessage".Translate() ?? "");
            builder.SetSingleChoiceItems(ViewModel.GenderOptions.Select(x => x.Title).ToArray(),
                selectedIndex, HandleGenderSelected);
            genderDialog = builder.Show();
        }

        void HandleGenderSelected(object sender, DialogClickEventArgs e)
        {
            // Setting Gender updates GenderEditText through its one-way binding before the dialog
            // closes.
            ViewModel.Gender = ViewModel.GenderOptions[e.Which];
            genderDialog.Dismiss();
        }

    }

}
