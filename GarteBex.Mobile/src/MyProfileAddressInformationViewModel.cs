/*
 * Edits the current contractor's postal address, checks the inputs against the active country, and
 * fills the street-level fields from a postcode lookup. On activation the fields are seeded from
 * ContractorManager's current contractor. Once a house number and postal code are entered,
 * GetStreetAndCity runs after 600 ms of quiet and its result overwrites street, city, house name
 * and locality. Edits to house number, postal code or house name also geocode the assembled
 * address text into Location. Submit posts the address and stores the returned contractor back in
 * ContractorManager, which reloads the fields through the same activation subscription. The two
 * CanExecute properties are wired in the constructor; every other subscription lives only while
 * the view is active.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ReactiveUI.Validation.Extensions;
using ReactiveUI;
using Splat;
using Pririrex.Dialogs;
using Xamarin.Essentials;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive;
using CountryValidation;

namespace GarteBex.Mobile
{
    public class MyProfileAddressInformationViewModel : ReactiveObject, IActivatableViewModel
    {

        #region Properties

        /// <summary>
        /// Backing fields for the editable address. Each public setter raises a change only when
        /// the value differs, and the WhenAnyValue pipelines below rely on that.
        /// </summary>
        protected string _title;
        protected string _houseName;
        protected string _street;
        protected string _houseNumber;
        protected string _addition;
        protected string _localityName;
        protected string _postalCode;
        protected string _city;
        protected Location _location;

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public string HouseName
        {
            get => _houseName;
            set => this.RaiseAndSetIfChanged(ref _houseName, value);
        }

        public string Street
        {
            get => _street;
            set => this.RaiseAndSetIfChanged(ref _street, value);
        }

        public string HouseNumber
        {
            get => _houseNumber;
            set => this.RaiseAndSetIfChanged(ref _houseNumber, value);
        }

        public string Addition
        {
            get => _addition;
            set => this.RaiseAndSetIfChanged(ref _addition, value);
        }

        public string LocalityName
        {
            get => _localityName;
            set => this.RaiseAndSetIfChanged(ref _localityName, value);
        }

        public string PostalCode
        {
            get => _postalCode;
            set => this.RaiseAndSetIfChanged(ref _postalCode, value);
        }

        public string City
        {
            get => _city;
            set => this.RaiseAndSetIfChanged(ref _city, value);
        }

        public Location Location
        {
            get => _location;
            set => this.RaiseAndSetIfChanged(ref _location, value);
        }

        /// <summary>
        /// Derived in the constructor from the five-field HasValidInputFields, and gates Submit.
        /// </summary>
        protected ObservableAsPropertyHelper<bool> _canExecuteSubmit;
        public bool CanExecuteSubmit
        {
            get => _canExecuteSubmit.Value;
        }

        /// <summary>
        /// Derived in the constructor from the three-field HasValidInputFields and gates
        /// GetStreetAndCity, so a lookup needs a valid postal code and a house name or number, but
        /// not a street or city.
        /// </summary>
        protected ObservableAsPropertyHelper<bool> _canExecuteVerify;
        public bool CanExecuteVerify
        {
            get => _canExecuteVerify.Value;
        }

        /// <summary>
        /// Assigned only inside WhenActivated, so PersonalTitle, ShowHouseNameField and
        /// ShowLocalityNameField have no helper before the first activation.
        /// </summary>
        protected ObservableAsPropertyHelper<string> _personalTitle;
        public string PersonalTitle
        {
            get => _personalTitle.Value;
        }

        /// <summary>
        /// Stays false until a non-null active country appears, because null countries are filtered
        /// out before ToProperty.
        /// </summary>
        protected ObservableAsPropertyHelper<bool> _showHouseNameField;
        public bool ShowHouseNameField
        {
            get => _showHouseNameField.Value;
        }

        protected ObservableAsPropertyHelper<bool> _showLocalityNameField;
        public bool ShowLocalityNameField
        {
            get => _showLocalityNameField.Value;
        }

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        #endregion

        #region Commands

        /// <summary>
        /// Submit emits the contractor returned by the server, and GetStreetAndCity emits the
        /// looked-up address. GetGeoLocation takes free-text address input and emits the first
        /// geocoded match, or null.
        /// </summary>
        public readonly ReactiveCommand<Unit, Contractor> Submit;
        public readonly ReactiveCommand<Unit, Address> GetStreetAndCity;
        public readonly ReactiveCommand<string, Location> GetGeoLocation;

        #endregion

        #region Constructor

        public MyProfileAddressInformationViewModel()
        {
            Title = AppResources.OnboardingAddressInformation.FormatAppResource();

            // Both helpers are created here rather than on activation, so the commands below have
            // a CanExecute source from construction onward.
            this.WhenAnyValue(vm => vm.HouseNumber, vm => vm.PostalCode, vm => vm.HouseName, HasValidInputFields)
                .ToProperty(this, vm => vm.CanExecuteVerify, out _canExecuteVerify);

            // Submit also needs a non-blank street and city, which OnGetStreetAndCity or the
            // stored contractor can fill.
            this.WhenAnyValue(vm => vm.Street, vm => vm.HouseNumber, vm => vm.PostalCode, vm => vm.HouseName, vm => vm.City, HasValidInputFields)
                .ToProperty(this, vm => vm.CanExecuteSubmit, out _canExecuteSubmit);

            Submit = ReactiveCommand.CreateFromObservable(() =>
            {
                // Field values are read at execution time. Addition and LocalityName are sent as
                // they are, since no validation covers them.
                return GarteBexRestService.Instance.PostUpdateContractor(new PostUpdateContractor(new AddressInformation(HouseName, Street, HouseNumber, Addition, LocalityName, PostalCode, City)));
            }, this.WhenAnyValue(vm => vm.CanExecuteSubmit), RxApp.MainThreadScheduler);
            // IsExecuting drives the saving dialog, failures are logged and shown, and successful
            // results go to OnSubmit.
            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            Submit.Subscribe(OnSubmit);

            GetStreetAndCity = ReactiveCommand.CreateFromObservable(() =>
            {
                // Runs only while CanExecuteVerify is true, which requires a non-blank postal
                // code. The postal code is trimmed and the house number is reduced to its numeric
                // part before the lookup.
                return GarteBexRestService.Instance.LookupAddress(PostalCode.Trim(), HouseNumber.ExtractNumericCharacters());
            }, this.WhenAnyValue(vm => vm.CanExecuteVerify), RxApp.MainThreadScheduler);
            GetStreetAndCity.IsExecuting.Subscribe(OnGetStreetAndCityIsExecuting);
            GetStreetAndCity.ThrownExceptions.Subscribe(OnGetStreetAndCityThrownExceptions);
            GetStreetAndCity.Subscribe(OnGetStreetAndCity);

            // With no CanExecute, any lookup string is accepted and results arrive on the task
            // pool. Only the first location is kept, and the result is null when the list is empty
            // or null.
            GetGeoLocation = ReactiveCommand.CreateFromObservable<string, Location>((string lookupString) => {
                return Geocoding.GetLocationsAsync(lookupString)
                    .ToObservable()
                    .Select(e => { return e?.FirstOrDefault(); });
            }, null, RxApp.TaskpoolScheduler);
            GetGeoLocation.ThrownExceptions.Subscribe(OnGetGeoLocationThrownExceptions);
            // Location can therefore become null when nothing matches.
            GetGeoLocation.Subscribe(location => Location = location);

            this.WhenActivated(d =>
            {
                // WhenAnyValue emits the current contractor at once, so the title is correct on
                // first display, including when no contractor is set.
                ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                    .Select(GetPersonalTitle)
                    .ToProperty(this, vm => vm.PersonalTitle, out _personalTitle)
                    .DisposeWith(d);

                // Null contractors are skipped, so the form keeps its values. A non-null
                // contractor, including the one Submit stores, overwrites every address field.
                ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                    .Where(c => c != null)
                    .Subscribe(HandleCurrentContractorUpdated)
                    .DisposeWith(d);

                // Null countries are filtered out, so both flags keep their previous value (false
                // at first) while no country is active.
                LocalizationManager.Instance.WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.AddressHasHouseName)
                    .ToProperty(this, vm => vm.ShowHouseNameField, out _showHouseNameField)
                    .DisposeWith(d);

                LocalizationManager.Instance.WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.AddressHasLocalityName)
                    .ToProperty(this, vm => vm.ShowLocalityNameField, out _showLocalityNameField)
                    .DisposeWith(d);

                // Pairs house number and postal code; both must be non-null and the active
                // country, read directly so it must exist, must use address lookup. Skip(1) drops
                // the first qualifying pair, such as the stored address already loaded by the
                // contractor subscription above. Throttle waits for 600 ms of quiet and passes
                // only the latest pair. InvokeCommand executes only while CanExecuteVerify is
                // true.
                this.WhenAnyValue(vm => vm.HouseNumber, vm => vm.PostalCode, (houseNumber, postalCode) => (houseNumber, postalCode))
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(t => t.houseNumber != null && t.postalCode != null && LocalizationManager.Instance.ActiveCountry.UseAddressLookup)
                    .Skip(1)
                    .Throttle(TimeSpan.FromMilliseconds(600))
                    .Select(_ => System.Reactive.Unit.Default)
                    .InvokeCommand(GetStreetAndCity)
                    .DisposeWith(d);

                // Rewrites the postal code into the active country's format. The setter re-emits,
                // and the cycle ends once normalizing returns the same text, because
                // RaiseAndSetIfChanged then raises nothing.
                this.WhenAnyValue(vm => vm.PostalCode)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(pc => !string.IsNullOrWhiteSpace(pc))
                    .Subscribe(pc =>
                    {
                        PostalCode = pc.NormalizePostalCodeForAppCountry(LocalizationManager.Instance.ActiveCountry.Identifier);
                    })
                    .DisposeWith(d);

                // The validity flag is discarded and serves only as a change signal. Any edit to
                // house number, postal code or house name, followed by 600 ms without further
                // edits, geocodes the current lookup string.
                this.WhenAnyValue(vm => vm.HouseNumber, vm => vm.PostalCode, vm => vm.HouseName, HasValidInputFields)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Throttle(TimeSpan.FromMilliseconds(600))
                    .Select(_ => CreateAddressLookupString())
                    .InvokeCommand(GetGeoLocation)
                    .DisposeWith(d);
            });
        }

        private void OnGetGeoLocationThrownExceptions(Exception exception)
        {
            // Failures are only logged and reported, and Location keeps its previous value because
            // the success subscriber never runs.
            this.Log().Debug(exception,
                $"An error occured while attempting to retrieve the location. On Android, it might help to:\n 1. Reinstall the app using adb uninstall.\n 2. Ensure your date and time are set correctly in the simulator.");
            CrashesHelper.TrackError(exception);
        }

        private void OnGetStreetAndCity(Address address)
        {
            // Only the fields the lookup supplies are overwritten. House number, postal code and
            // addition stay as typed, so this does not retrigger the lookup pipeline, though a
            // HouseName change does restart geocoding.
            HouseName = address.HouseName;
            LocalityName = address.LocalityName;
            Street = address.Street;
            City = address.City;
        }

        private void OnGetStreetAndCityThrownExceptions(Exception exception)
        {
            CrashesHelper.TrackError(exception);
        }

        private void OnGetStreetAndCityIsExecuting(bool isExecuting)
        {
            // IsExecuting also emits false when subscribed, so Dismiss is called once at
            // construction.
            if (isExecuting)
                Dialogs.Instance.ShowLoading(AppResources.Global_Checking.FormatAppResource());
            else
                Dialogs.Instance.Dismiss();
        }

        private void HandleCurrentContractorUpdated(Contractor contractor)
        {
            // A contractor without an address clears every field to null.
            HouseName = contractor.Address?.HouseName;
            Street = contractor.Address?.Street;
            HouseNumber = contractor.Address?.HouseNumber;
            Addition = contractor.Address?.Addition;
            LocalityName = contractor.Address?.LocalityName;
            PostalCode = contractor.Address?.PostalCode;
            City = contractor.Address?.City;
        }

        private string GetPersonalTitle(Contractor contractor)
        {
            // With no contractor the name is left out: label A, a comma and newline, then label B.
            // Otherwise a first name of Sam gives label A, " Sam,", a newline, then label B.
            if (contractor == null)
                return AppResources.OnboardingAddressInformation_TitleLabelA.FormatAppResource() + ",\n" +
                    AppResources.OnboardingAddressInformation_TitleLabelB.FormatAppResource();

            return AppResources.OnboardingAddressInformation_TitleLabelA.FormatAppResource() + " " + contractor.FirstName + ",\n" +
                AppResources.OnboardingAddressInformation_TitleLabelB.FormatAppResource();
        }

        private bool HasValidInputFields(string houseNumber, string postalCode, string houseName)
        {
            // A blank or country-invalid postal code fails first, then at least one of house name
            // or house number is required. A house number that is given must extract to a value
            // above zero. For example, a valid postal code with an empty house number and a set
            // house name passes, while a house number extracting to 0 fails even when a house name
            // is set.
            var validationResult = new CountryValidator().ValidateZIPCode(postalCode, LocalizationManager.Instance.ActiveCountry.CountryCode);
            if (string.IsNullOrWhiteSpace(postalCode) || !validationResult.IsValid) return false;

            if (string.IsNullOrWhiteSpace(houseName) && string.IsNullOrWhiteSpace(houseNumber)) return false;
            if (!string.IsNullOrWhiteSpace(houseNumber) && houseNumber.ExtractNumericCharacters() <= 0) return false;

            return true;
        }

        private bool HasValidInputFields(string street, string houseNumber, string postalCode, string houseName, string city)
        {
            // The full check for Submit is the three-field check plus a non-blank street and city.
            return HasValidInputFields(houseNumber, postalCode, houseName) && !string.IsNullOrWhiteSpace(street) && !string.IsNullOrWhiteSpace(city);
        }

        private void OnSubmitIsExecuting(bool isExecuting)
        {
            if (isExecuting)
                Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
            else
                Dialogs.Instance.Dismiss();
        }

        private void OnSubmitThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, $"Error while updating address information");

            // The error is shown with the form title as its heading context.
            ExceptionHelper.ShowAssertionOrGenericError(exception, Title);
        }

        private void OnSubmit(Contractor contractor)
        {
            AnalyticsHelper.TrackEvent("update_profile_address_information");
            // Storing the returned contractor fires the activation subscription, which reloads the
            // fields from the saved address.
            ContractorManager.Instance.CurrentContractor = contractor;
        }

        private string CreateAddressLookupString()
        {
            // Null fields concatenate as empty strings. For example, Street "Main", HouseNumber
            // "12", Addition "a", PostalCode "1234" and City "Town" give "Main 12a 1234 Town".
            // House name goes after the street and locality name at the end, each only when its
            // country flag is set.
            var lookupString = Street + " ";
            if (ShowHouseNameField)
                lookupString += HouseName + " ";
            lookupString += HouseNumber + Addition + " " + PostalCode + " " + City;
            if (ShowLocalityNameField)
                lookupString += " " + LocalityName;
            return lookupString;
        }

        #endregion

    }

}
