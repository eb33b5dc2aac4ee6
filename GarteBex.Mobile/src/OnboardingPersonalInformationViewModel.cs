/*
 * Backs the personal-information onboarding form. It builds a sorted list of phone countries,
 * holds each form field as a change-notifying property, and gates and sends an update of the
 * contractor's details. On activation it subscribes to global data and to the shared current
 * contractor. Once contractor, education levels and gender options are all non-null, it fills the
 * form from the contractor and splits the stored phone number into country and national number.
 * Every non-empty country and number pair is re-parsed into E.164 for Submit, and a successful
 * submit replaces the shared contractor, which refills the form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Pririrex.Dialogs;
using PhoneNumbers;
using ReactiveUI;
using Refit;
using Splat;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Must be activated before ShowGender, EducationLevels, GenderOptions or CurrentContractor are
    /// read, because their helpers are only created inside WhenActivated.
    /// </summary>
    public class OnboardingPersonalInformationViewModel : ReactiveObject, IActivatableViewModel
    {
        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        // Form input fields.
        public List<PhoneNumberCountry> CountryList;

        protected string _title;
        public string Title
        {
            get { return _title; }
            set { this.RaiseAndSetIfChanged(ref _title, value); }
        }

        protected string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set { this.RaiseAndSetIfChanged(ref _firstName, value); }
        }

        protected string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set { this.RaiseAndSetIfChanged(ref _lastName, value); }
        }

        protected DateTime? _birthDate;
        public DateTime? BirthDate
        {
            get { return _birthDate; }
            set { this.RaiseAndSetIfChanged(ref _birthDate, value); }
        }

        protected PhoneNumberCountry _phoneNumberCountry;
        public PhoneNumberCountry PhoneNumberCountry
        {
            get { return _phoneNumberCountry; }
            set { this.RaiseAndSetIfChanged(ref _phoneNumberCountry, value); }
        }

        protected string _phoneNumber;
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { this.RaiseAndSetIfChanged(ref _phoneNumber, value); }
        }

        /// <summary>
        /// E.164 form of the entered number, the value Submit actually sends. It is set only by
        /// HandlePhoneNumberUpdated and keeps its previous value when a parse fails.
        /// </summary>
        protected string _parsedPhoneNumber;
        public string ParsedPhoneNumber
        {
            get { return _parsedPhoneNumber; }
            set { this.RaiseAndSetIfChanged(ref _parsedPhoneNumber, value); }
        }

        /// <summary>
        /// Created on each activation from GlobalDataManager, so it is unset before the first
        /// activation.
        /// </summary>
        protected ObservableAsPropertyHelper<List<EducationLevel>> _educationLevels;
        public List<EducationLevel> EducationLevels => _educationLevels.Value;

        protected EducationLevel _educationLevel;
        public EducationLevel EducationLevel
        {
            get { return _educationLevel; }
            set { this.RaiseAndSetIfChanged(ref _educationLevel, value); }
        }

        /// <summary>
        /// Read directly by HasValidInputFields to decide whether a missing gender blocks
        /// submitting.
        /// </summary>
        protected ObservableAsPropertyHelper<bool> _showGender;
        public bool ShowGender => _showGender.Value;

        protected ObservableAsPropertyHelper<List<Gender>> _genderOptions;
        public List<Gender> GenderOptions => _genderOptions.Value;

        protected Gender _gender;
        public Gender Gender
        {
            get { return _gender; }
            set { this.RaiseAndSetIfChanged(ref _gender, value); }
        }

        protected ObservableAsPropertyHelper<Contractor> _currentContractor;
        public Contractor CurrentContractor => _currentContractor.Value;

        // Submit form (button/keyboard)
        public readonly ReactiveCommand<Unit, Contractor> Submit;

        // Form processing.
        protected ObservableAsPropertyHelper<bool> _canExecuteSubmit;
        public bool CanExecuteSubmit => _canExecuteSubmit.Value;

        // Helpers
        private readonly PhoneNumberUtil phoneUtil;

        public OnboardingPersonalInformationViewModel()
        {
            // Must be assigned before BuildCountryList, which parses with it.
            phoneUtil = PhoneNumberUtil.GetInstance();

            BuildCountryList();

            Title = AppResources.MyProfile_PersonalInformation.FormatAppResource();

            // Determine whether or not the Submit button can be pressed.
            this.WhenAnyValue(vm => vm.FirstName,
                vm => vm.LastName,
                vm => vm.BirthDate,
                vm => vm.PhoneNumberCountry,
                vm => vm.PhoneNumber,
                vm => vm.Gender,
                HasValidInputFields)
            .ToProperty(this, vm => vm.CanExecuteSubmit, out _canExecuteSubmit, scheduler: null);

            // Define the Submit ReactiveCommand.
            Submit = ReactiveCommand.CreateFromObservable(() =>
            {
                // Sends ParsedPhoneNumber rather than the raw PhoneNumber, and passes the fifth
                // argument as null. Education and gender send only their identifiers, or null when
                // nothing is selected. The command can run only while CanExecuteSubmit is true.
                PostUpdateContractor postUpdateContractor = new PostUpdateContractor(
                    new PersonalInformation(FirstName, LastName, BirthDate, ParsedPhoneNumber, null, EducationLevel?.Identifier, Gender?.Identifier)
                );

                // The Contractor this observable yields is delivered to OnSubmit.
                return GarteBexRestService.Instance.PostUpdateContractor(postUpdateContractor);
            }, this.WhenAnyValue(vm => vm.CanExecuteSubmit));

            // Subscribing to ThrownExceptions routes request failures to OnSubmitThrownExceptions
            // instead of ReactiveUI's default exception handler.
            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            Submit.Subscribe(OnSubmit);

            // Everything added to d is disposed on deactivation, and each activation creates these
            // helpers again.
            this.WhenActivated(d =>
            {
                // Each new GlobalData value pushes its lists and setting into the form.
                _educationLevels = GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                    .Select(globalData => globalData.EducationLevels)
                    .ToProperty(this, vm => vm.EducationLevels)
                    .DisposeWith(d);

                // Determine whether to show gender or not
                _showGender = GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                    .Select(globalData => globalData.Settings.GetBoolValue(SettingsIdentifiers.GenderFieldEnabled))
                    .ToProperty(this, vm => vm.ShowGender)
                    .DisposeWith(d);

                _genderOptions = GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                    .Select(globalData => globalData.Genders)
                    .ToProperty(this, vm => vm.GenderOptions)
                    .DisposeWith(d);

                _currentContractor = ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                    .ToProperty(this, vm => vm.CurrentContractor)
                    .DisposeWith(d);

                // The Where waits until all three values exist so the lookups in
                // HandleCurrentContractorUpdated can run. A later change to any of them refills
                // the fields and overwrites unsaved edits.
                this.WhenAnyValue(vm => vm.CurrentContractor, vm => vm.EducationLevels, vm => vm.GenderOptions, (contractor, educationLevels, genderOptions) => (contractor, educationLevels, genderOptions))
                    .Where(t => t.contractor != null && t.educationLevels != null && t.genderOptions != null)
                    .Subscribe(t => HandleCurrentContractorUpdated(t.contractor, t.educationLevels, t.genderOptions))
                    .DisposeWith(d);

                // Parse phone number if there are changes.

                this.WhenAnyValue(vm => vm.PhoneNumberCountry, vm => vm.PhoneNumber, (phoneNumberCountry, phoneNumber) => (phoneNumberCountry, phoneNumber))
                    .Where(t => t.phoneNumberCountry != null && !String.IsNullOrWhiteSpace(t.phoneNumber))
                    .Subscribe(t => HandlePhoneNumberUpdated(t.phoneNumberCountry, t.phoneNumber))
                    .DisposeWith(d);
            });
        }

        /// <summary>
        /// Copies the contractor into the fields. Setting PhoneNumberCountry and PhoneNumber here
        /// fires the phone subscription, which recomputes ParsedPhoneNumber.
        /// </summary>
        private void HandleCurrentContractorUpdated(Contractor contractor, List<EducationLevel> educationLevels, List<Gender> genderOptions)
        {
            FirstName = contractor.FirstName;
            LastName = contractor.LastName;
            // SpecifyKind only relabels the value as Local without shifting it, so 1990-05-01
            // 00:00 keeps the same date and time.
            BirthDate = !contractor.BirthDate.HasValue ? (DateTime?)null : DateTime.SpecifyKind(contractor.BirthDate.Value, DateTimeKind.Local);
            // FirstOrDefault yields null when no identifier matches, which leaves the picker
            // empty.
            EducationLevel = educationLevels.FirstOrDefault(level => level.Identifier == contractor.Education);
            Gender = genderOptions.FirstOrDefault(gender => gender.Identifier == contractor.Gender);

            try
            {
                // With a null region, only numbers in international form starting with '+' parse.
                // For example, "+31612345678" gives CountryCode 31 and NationalNumber 612345678.
                PhoneNumbers.PhoneNumber phoneNumberProto = phoneUtil.Parse(contractor.PhoneNumber, null);
                // Regions that share a calling code resolve to whichever comes first in the
                // name-sorted list. The result is null if no country has that code.
                PhoneNumberCountry = CountryList.FirstOrDefault(c => c.PhoneNumberCountryCode == phoneNumberProto.CountryCode);
                PhoneNumber = phoneNumberProto.NationalNumber.ToString();
            }
            catch (NumberParseException e)
            {
                this.Log().Error(e, $"NumberParseException was thrown: {e}");

                // On failure the raw stored string is shown and the country keeps its earlier
                // value.
                PhoneNumber = contractor.PhoneNumber;
            }
        }

        /// <summary>
        /// Parses the number in the selected country's region and formats it as E.164. For region
        /// NL, "0612345678" becomes "+31612345678".
        /// </summary>
        private void HandlePhoneNumberUpdated(PhoneNumberCountry phoneNumberCountry, string phoneNumber)
        {
            try
            {
                PhoneNumbers.PhoneNumber phoneNumberProto = phoneUtil.Parse(phoneNumber, phoneNumberCountry.TwoLetterISORegionName);
                ParsedPhoneNumber = phoneUtil.Format(phoneNumberProto, PhoneNumberFormat.E164);
            }
            catch (NumberParseException e)
            {
                this.Log().Error(e, "NumberParseException was thrown: " + e);
            }
        }

        /// <summary>
        /// Parses exactly as HandlePhoneNumberUpdated does, so Submit is enabled only when
        /// ParsedPhoneNumber could also be produced.
        /// </summary>
        private bool HasValidInputFields(string firstName,
            string lastName,
            DateTime? birthDate,
            PhoneNumberCountry phoneNumberCountry,
            string phoneNumber,
            Gender gender
        )
        {
            if (String.IsNullOrWhiteSpace(firstName)
                || String.IsNullOrWhiteSpace(lastName)
                || birthDate == null
                || phoneNumberCountry == null
                || String.IsNullOrWhiteSpace(phoneNumber)
            )
            {
                return false;
            }

            // ShowGender is read at evaluation time and is not among the observed values, so a
            // change to that setting alone does not re-run this check.
            if (ShowGender && gender == null)
            {
                return false;
            }

            try
            {
                PhoneNumbers.PhoneNumber phoneNumberProto = phoneUtil.Parse(phoneNumber, phoneNumberCountry.TwoLetterISORegionName);
                // IsValidNumber checks length and prefix against the region's metadata, so a
                // number that parses can still be rejected.
                return phoneUtil.IsValidNumber(phoneNumberProto);
            }
            catch (NumberParseException e)
            {
                this.Log().Error(e, "NumberParseException was thrown: " + e);
                return false;
            }
        }

        /// <summary>
        /// Shows a loading dialog while the request runs and dismisses it when execution ends,
        /// whether the request succeeded or failed.
        /// </summary>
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
            this.Log().Warn(exception, "Error while updating personal information");

            CrashesHelper.TrackError(exception);

            // Assertion failures from the server show the server's message for that error type.
            // Any other exception falls through to the generic alert.
            if (exception is GarteBexRestRequestException restException && restException.HasErrorOfType(ExceptionIdentifier.AssertionFailed))
            {
                Dialogs.Instance.ShowAlert(Title, restException.GetErrorMessageForType(ExceptionIdentifier.AssertionFailed));

                return;
            }

            ExceptionHelper.HandleGenericErrorAlert(exception, Title);
        }
        /// <summary>
        /// Replacing the shared contractor triggers the activation subscription, which refills the
        /// form from the saved data.
        /// </summary>
        private void OnSubmit(Contractor contractor)
        {
            AnalyticsHelper.TrackEvent("update_profile_personal_information");

            ContractorManager.Instance.CurrentContractor = contractor;
        }

        private void BuildCountryList()
        {
            CountryList = new List<PhoneNumberCountry>();

            // Several specific cultures map to the same region, such as en-US and es-US, so
            // duplicate regions are filtered out below.
            foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                RegionInfo ri = new RegionInfo(ci.Name);
                PhoneNumberCountry country = new PhoneNumberCountry
                {
                    EnglishName = ri.EnglishName,
                    TwoLetterISORegionName = ri.TwoLetterISORegionName
                };

                try
                {
                    // Parses a placeholder number only to learn the region's calling code. On
                    // failure PhoneNumberCountryCode keeps its default value.
                    PhoneNumbers.PhoneNumber phoneNumberPrototype = phoneUtil.Parse("1234567890", ri.TwoLetterISORegionName);
                    country.PhoneNumberCountryCode = phoneNumberPrototype.CountryCode;
                }
                catch (NumberParseException e)
                {
                    this.Log().Error(e, "NumberParseException was thrown: " + e);
                }

                // Deduplicates by English name and keeps the first culture's entry for each.
                if (!CountryList.Any(c => c.EnglishName == country.EnglishName))
                {
                    CountryList.Add(country);
                }
            }

            // Sorting by name also fixes which region wins in HandleCurrentContractorUpdated when
            // calling codes are shared.
            CountryList = CountryList.OrderBy(c => c.EnglishName).ToList();
        }
    }
}
