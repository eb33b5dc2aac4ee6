/*
 * Backs a screen for editing the current contractor's personal details: it copies the contractor
 * into editable fields, checks them reactively, and posts them through a REST call when Submit
 * runs. The constructor builds the phone-country list, wires Submit to its can-execute flag, and
 * registers activation-time subscriptions that pull education levels, gender options, the
 * contractor and the BSN label from singleton managers. Changes to country or phone number
 * recompute ParsedPhoneNumber in E.164 form, and Submit sends that value rather than the raw
 * PhoneNumber. A successful submit stores the returned contractor in ContractorManager, and
 * failures are routed to dialogs by error type.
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
using Splat;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public class MyProfilePersonalInformationViewModel : ReactiveObject, IActivatableViewModel
    {
        /// <summary>
        /// Holds one entry per distinct English region name, sorted by that name. It is built once
        /// in the constructor and is used to map a parsed country calling code back to a picker
        /// entry.
        /// </summary>
        public List<PhoneNumberCountry> CountryList;
        readonly PhoneNumberUtil phoneUtil;

        protected string _title;
        protected string _firstName;
        protected string _lastName;
        protected DateTime? _birthDate;
        protected PhoneNumberCountry _phoneNumberCountry;
        protected string _phoneNumber;
        /// <summary>
        /// Set only by HandlePhoneNumberUpdated. If the latest input fails to parse, it keeps its
        /// previous value.
        /// </summary>
        protected string _parsedPhoneNumber;
        /// <summary>
        /// The helpers assigned inside WhenActivated stay null until the view is activated.
        /// </summary>
        protected ObservableAsPropertyHelper<bool> _bsnRequired;
        protected string _bsn;
        protected EducationLevel _educationLevel;
        protected ObservableAsPropertyHelper<string> _bsnNumberLabel;
        protected ObservableAsPropertyHelper<Contractor> _currentContractor;
        protected ObservableAsPropertyHelper<List<EducationLevel>> _educationLevels;
        protected ObservableAsPropertyHelper<bool> _showGender;
        protected bool _genderEnabled;
        protected ObservableAsPropertyHelper<List<Gender>> _genderOptions;
        protected Gender _gender;
        public readonly ReactiveCommand<Unit, Contractor> Submit;
        protected ObservableAsPropertyHelper<bool> _canExecuteSubmit;

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public string FirstName
        {
            get => _firstName;
            set => this.RaiseAndSetIfChanged(ref _firstName, value);
        }

        public string LastName
        {
            get => _lastName;
            set => this.RaiseAndSetIfChanged(ref _lastName, value);
        }

        public DateTime? BirthDate
        {
            get => _birthDate;
            set => this.RaiseAndSetIfChanged(ref _birthDate, value);
        }

        public PhoneNumberCountry PhoneNumberCountry
        {
            get => _phoneNumberCountry;
            set => this.RaiseAndSetIfChanged(ref _phoneNumberCountry, value);
        }

        public string PhoneNumber
        {
            get => _phoneNumber;
            set => this.RaiseAndSetIfChanged(ref _phoneNumber, value);
        }

        public string ParsedPhoneNumber
        {
            get => _parsedPhoneNumber;
            set => this.RaiseAndSetIfChanged(ref _parsedPhoneNumber, value);
        }

        /// <summary>
        /// True once the loaded contractor has a non-blank BSN, so a stored BSN cannot be blanked
        /// out through this form.
        /// </summary>
        public bool BsnRequired => _bsnRequired.Value;

        public string Bsn
        {
            get => _bsn;
            set => this.RaiseAndSetIfChanged(ref _bsn, value);
        }

        public EducationLevel EducationLevel
        {
            get => _educationLevel;
            set => this.RaiseAndSetIfChanged(ref _educationLevel, value);
        }

        public string BsnNumberLabel => _bsnNumberLabel.Value;

        public Contractor CurrentContractor => _currentContractor.Value;
        
        public List<EducationLevel> EducationLevels => _educationLevels.Value;

        public bool ShowGender => _showGender.Value;

        /// <summary>
        /// False when the contractor already has a gender stored, so an existing gender is shown
        /// but not offered for change.
        /// </summary>
        public bool GenderEnabled
        {
            get => _genderEnabled;
            set => this.RaiseAndSetIfChanged(ref _genderEnabled, value);
        }
        
        public List<Gender> GenderOptions => _genderOptions.Value;
        
        public Gender Gender
        {
            get => _gender;
            set => this.RaiseAndSetIfChanged(ref _gender, value);
        }

        public bool CanExecuteSubmit => _canExecuteSubmit.Value;

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public MyProfilePersonalInformationViewModel()
        {
            phoneUtil = PhoneNumberUtil.GetInstance();
            
            BuildCountryList();
            
            Title = AppResources.MyProfile_PersonalInformation.FormatAppResource();
            
            // Re-evaluated whenever any of these seven fields changes. EducationLevel is not an
            // input, so it never affects validity. Changes to BsnRequired or ShowGender alone
            // trigger no re-check.
            _canExecuteSubmit = this.WhenAnyValue(
                    vm => vm.FirstName,
                    vm => vm.LastName,
                    vm => vm.BirthDate,
                    vm => vm.PhoneNumberCountry,
                    vm => vm.PhoneNumber,
                    vm => vm.Bsn,
                    vm => vm.Gender,
                    HasValidInputFields)
                .ToProperty(this, vm => vm.CanExecuteSubmit);
            
            // The request reads the field values at execution time. Education and gender
            // identifiers are null when nothing is selected. Execution is gated by
            // CanExecuteSubmit.
            Submit = ReactiveCommand.CreateFromObservable(
                () => GarteBexRestService.Instance.PostUpdateContractor(
                    new PostUpdateContractor(
                        new PersonalInformation(FirstName, LastName, BirthDate, ParsedPhoneNumber, Bsn, EducationLevel?.Identifier, Gender?.Identifier))),
                this.WhenAnyValue(vm => vm.CanExecuteSubmit),
                RxApp.MainThreadScheduler);

            // Shows the loading dialog while the request runs and dismisses it when the request
            // completes or fails.
            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            // Subscribing here means request errors are handled by this view model instead of
            // reaching ReactiveUI's default exception handler.
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            Submit.Subscribe(OnSubmit);

            // Everything created here is disposed with d on deactivation and rebuilt on the next
            // activation.
            this.WhenActivated((CompositeDisposable d) =>
            {
                _educationLevels = GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                    .Select(globalData => globalData.EducationLevels)
                    .ToProperty(this, vm => vm.EducationLevels)
                    .DisposeWith(d);
                
                // Falls back to false when the setting is absent, which hides the gender field and
                // drops the gender requirement from validation.
                _showGender = GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                    .Select(globalData => globalData.Settings
                        .GetBoolValue(SettingsIdentifiers.GenderFieldEnabled, false))
                    .ToProperty(this, vm => vm.ShowGender)
                    .DisposeWith(d);
                
                _genderOptions = GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                    .Select(globalData => globalData.Genders)
                    .ToProperty(this, vm => vm.GenderOptions)
                    .DisposeWith(d);
                
                _currentContractor = ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                    .ToProperty(this, vm => vm.CurrentContractor)
                    .DisposeWith(d);
                
                // Null countries are skipped, so the label keeps its last value until a country is
                // set.
                _bsnNumberLabel = LocalizationManager.Instance.WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.BsnNumberType.GetLabel())
                    .ToProperty(this, vm => vm.BsnNumberLabel)
                    .DisposeWith(d);
                
                // Null contractors are skipped, so BsnRequired keeps its previous value while no
                // contractor is loaded.
                _bsnRequired = this.WhenAnyValue(vm => vm.CurrentContractor)
                    .Where(cc => cc != null)
                    .Select(cc => !string.IsNullOrWhiteSpace(cc.Bsn))
                    .ToProperty(this, vm => vm.BsnRequired)
                    .DisposeWith(d);

                // Waits until all three values are non-null so the lookups in
                // HandleCurrentContractorUpdated have lists to search. A later change to any of
                // them reloads every field, replacing unsaved edits.
                this.WhenAnyValue(vm => vm.CurrentContractor, vm => vm.EducationLevels, vm => vm.GenderOptions,
                        (contractor, educationLevels, genderOptions) => (contractor, educationLevels, genderOptions))
                    .Where(t => t.contractor != null && t.educationLevels != null && t.genderOptions != null)
                    .Subscribe(t => HandleCurrentContractorUpdated(t.contractor, t.educationLevels, t.genderOptions))
                    .DisposeWith(d);
                
                // A missing country or a blank number skips parsing, leaving ParsedPhoneNumber
                // unchanged.
                this.WhenAnyValue(vm => vm.PhoneNumberCountry, vm => vm.PhoneNumber,
                        (phoneNumberCountry, phoneNumber) =>
                            (phoneNumberCountry, phoneNumber))
                    .Where(t => t.phoneNumberCountry != null && !string.IsNullOrWhiteSpace(t.phoneNumber))
                    .Subscribe(t => HandlePhoneNumberUpdated(t.phoneNumberCountry, t.phoneNumber))
                    .DisposeWith(d);

                // Setting Bsn fires this observable again. On the second pass the value is already
                // upper case, so RaiseAndSetIfChanged raises nothing and the loop stops: "ab12"
                // becomes "AB12", then "AB12" is left as is.
                this.WhenAnyValue(vm => vm.Bsn)
                    .ObserveOn(RxApp.MainThreadScheduler) // capitalize UI
                    .Where(bsn => !string.IsNullOrWhiteSpace(bsn))
                    .Subscribe(bsn => { Bsn = bsn.ToUpper(); })
                    .DisposeWith(d);
            });
        }

        void HandleCurrentContractorUpdated(Contractor contractor, List<EducationLevel> educationLevels, List<Gender> genderOptions)
        {
            FirstName = contractor.FirstName;
            LastName = contractor.LastName;
            // Marks the date as Local without shifting its clock value. A null date stays null.
            BirthDate = contractor.BirthDate is null ? contractor.BirthDate : DateTime.SpecifyKind(contractor.BirthDate.Value, DateTimeKind.Local);
            Bsn = contractor.Bsn;
            // When no identifier matches, the selection becomes null and Submit will send a null
            // identifier.
            EducationLevel = educationLevels.FirstOrDefault(level => level.Identifier == contractor.Education);
            Gender = genderOptions.FirstOrDefault(gender => gender.Identifier == contractor.Gender);
            GenderEnabled = !contractor.Gender.HasValue;
            
            try
            {
                // With no default region, only numbers stored in international form (leading "+")
                // parse. For example, "+31612345678" gives country code 31 and national number
                // 612345678. Any other form throws, and the catch shows the raw string while
                // leaving PhoneNumberCountry untouched.
                var phoneNumberProto = phoneUtil.Parse(contractor.PhoneNumber, null);

                // Several regions can share a calling code, such as 1 for the US and Canada.
                // FirstOrDefault picks whichever comes first alphabetically, or null if none
                // matches.
                PhoneNumberCountry = CountryList.FirstOrDefault(c => c.PhoneNumberCountryCode == phoneNumberProto.CountryCode);
                PhoneNumber = phoneNumberProto.NationalNumber.ToString();
            }
            catch (NumberParseException ex)
            {
                this.Log().Error(ex, $"NumberParseException was thrown: {ex}");
                PhoneNumber = contractor.PhoneNumber;
            }
        }

        void HandlePhoneNumberUpdated(PhoneNumberCountry phoneNumberCountry, string phoneNumber)
        {
            try
            {
                // The selected region lets a national-format number parse. Input that starts with
                // "+" keeps its own country code.
                var phoneNumberProto = phoneUtil.Parse(phoneNumber, phoneNumberCountry.TwoLetterISORegionName);
                
                ParsedPhoneNumber = phoneUtil.Format(phoneNumberProto, PhoneNumberFormat.E164);
            }
            catch (NumberParseException ex)
            {
                this.Log().Error(ex, "NumberParseException was thrown: " + ex);
            }
        }
        
        /// <summary>
        /// Returns false as soon as any rule fails, and true only when the phone number is finally
        /// accepted by the phone library.
        /// </summary>
        bool HasValidInputFields(string firstName, string lastName, DateTime? birthDate, PhoneNumberCountry phoneNumberCountry, string phoneNumber, string bsnNumber, Gender gender)
        {
            if (string.IsNullOrWhiteSpace(firstName)
                || string.IsNullOrWhiteSpace(lastName)
                || !birthDate.HasValue
                || phoneNumberCountry == null
                || string.IsNullOrWhiteSpace(phoneNumber))
                return false;

            // A non-blank BSN must be valid for the active country even when it is not required. A
            // blank BSN passes this step.
            if (!string.IsNullOrWhiteSpace(bsnNumber) 
                && !bsnNumber.IsValidBsn(LocalizationManager.Instance.ActiveCountry.CountryCode))
                return false;

            // Reached only when the names, birth date, country and phone number are all filled,
            // and these values are normally filled from the contractor after activation has
            // created this helper.
            if (BsnRequired)
            {
                if (string.IsNullOrWhiteSpace(bsnNumber)
                    || !bsnNumber.IsValidBsn(LocalizationManager.Instance.ActiveCountry.CountryCode))
                    return false;
            }

            if (ShowGender && gender is null)
                return false;

            try
            {
                // Final check: the number must be a valid number for the chosen region. A parse
                // failure counts as invalid.
                var phoneNumberProto = phoneUtil.Parse(phoneNumber, phoneNumberCountry.TwoLetterISORegionName);
                return phoneUtil.IsValidNumber(phoneNumberProto);
            }
            catch (NumberParseException ex)
            {
                this.Log().Error(ex, "NumberParseException was thrown: " + ex);
                return false;
            }
        }

        void OnSubmitIsExecuting(bool isExecuting)
        {
            if (isExecuting)
                Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
            else
                Dialogs.Instance.Dismiss();
        }

        void OnSubmitThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while updating personal information");
            CrashesHelper.TrackError(exception);

            // AssertionFailed is tested first, so an error carrying both types shows only the
            // assertion alert.
            if (exception is GarteBexRestRequestException restException
                && restException.HasErrorOfType(ExceptionIdentifier.AssertionFailed))
            {
                Dialogs.Instance.ShowAlert(Title,
                    restException.GetErrorMessageForType(ExceptionIdentifier.AssertionFailed));
            }
            else if (exception is GarteBexRestRequestException exceptionBsnExists
                     && exceptionBsnExists.HasErrorOfType(ExceptionIdentifier.ContractorBsnAlreadyExists))
            {
                // Uses the BSN label as the dialog title and offers to mail support. The callback
                // ignores its argument.
                Dialogs.Instance.ShowConfirm(
                    BsnNumberLabel,
                    LocalizationManager.Instance.ActiveCountry.BsnNumberType.GetExceptionMessage(),
                    AppResources.Global_MailUs.FormatAppResource(),
                    AppResources.Global_Cancel.FormatAppResource(),
                    _ => HandleBsnAlreadyExistsAlertButtonClicked());
            }
            else
            {
                ExceptionHelper.HandleGenericErrorAlert(exception, Title);
            }
        }

        void OnSubmit(Contractor contractor)
        {
            AnalyticsHelper.TrackEvent("update_profile_personal_information");
            // Writing the server's contractor back fires the subscription registered in
            // WhenActivated, which refills the fields from the saved version.
            ContractorManager.Instance.CurrentContractor = contractor;
        }

        /// <summary>
        /// This method is async void, so it catches its own exceptions. If composing email is not
        /// supported, it offers to open the contact URL from settings instead. Any other error
        /// shows the generic alert.
        /// </summary>
        async void HandleBsnAlreadyExistsAlertButtonClicked()
        {
            try
            {
                var message = new EmailMessage
                {
                    To = new List<string>
                    {
                        LocalizationManager.Instance.ActiveCountry.SupportEmailAddress
                    }
                };
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException)
            {
                Dialogs.Instance.ShowAlert(AppResources.Global_EmailAccount.FormatAppResource(),
                    AppResources.Global_NoEmailAccountSetUp.FormatAppResource(), "OK",
                    async _ =>
                    {
                        await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings
                            .GetStringValue(SettingsIdentifiers.ContactURL));
                    });
            }
            catch (Exception exception)
            {
                ExceptionHelper.HandleGenericErrorAlert(exception,
                    AppResources.Global_SendEmail.FormatAppResource());
            }
        }

        void BuildCountryList()
        {
            CountryList = new List<PhoneNumberCountry>();

            // Each specific culture maps to one region, and several cultures can share a region
            // (en-CA and fr-CA, for example). Duplicates are therefore dropped below by English
            // name.
            foreach (var info in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                var r = new RegionInfo(info.Name);
                var country = new PhoneNumberCountry { EnglishName = r.EnglishName, TwoLetterISORegionName = r.TwoLetterISORegionName };

                try
                {
                    // The fixed digit string is parsed only to read the calling code the library
                    // assigns to this region. If parsing throws, the code stays unset, but the
                    // country is still added.
                    var phoneNumberProto = phoneUtil.Parse("1234567890", r.TwoLetterISORegionName);
                    country.PhoneNumberCountryCode = phoneNumberProto.CountryCode;
                }
                catch (NumberParseException ex)
                {
                    this.Log().Error(ex, "NumberParseException was thrown: " + ex);
                }

                if (!CountryList.Any(c => c.EnglishName == country.EnglishName))
                    CountryList.Add(country);
            }

            // Sorting by English name also decides which region FirstOrDefault picks when several
            // share a calling code.
            CountryList = CountryList.OrderBy(c => c.EnglishName)
                .ToList();
        }
    }
}
