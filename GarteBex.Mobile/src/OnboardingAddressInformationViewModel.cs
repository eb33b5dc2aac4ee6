/*
 * Backs an address-entry step of onboarding: it fills its fields from the current contractor,
 * checks them, and saves them back through the REST service. Field changes feed three automatic
 * flows while the view is active. Postal code and house number trigger a street-and-city lookup,
 * postal codes are normalized as they are typed, and the composed address is geocoded into
 * Location. Submit posts the address and stores the returned contractor in ContractorManager,
 * which in turn refills the fields. Lookup and submit show a loading dialog while they run.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using CountryValidation;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Subscriptions made in the constructor last as long as the instance; those inside
    /// WhenActivated are disposed each time the view deactivates and are rebuilt on the next
    /// activation.
    /// </summary>
    public class OnboardingAddressInformationViewModel : ReactiveObject, IActivatableViewModel
    {
        #region Reactive

        protected string _title;
        protected string _personalTitle;
        protected string _houseName;
        protected string _street;
        protected string _houseNumber;
        protected string _addition;
        protected string _localityName;
        protected string _postalCode;
        protected string _city;

        /// <summary>
        /// Set only from GetGeoLocation results, so it is null when geocoding returns no match.
        /// </summary>
        protected Location _location;

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public string PersonalTitle
        {
            get => _personalTitle;
            set => this.RaiseAndSetIfChanged(ref _personalTitle, value);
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

        public readonly ReactiveCommand<Unit, Contractor> Submit;
        public readonly ReactiveCommand<Unit, Address> GetStreetAndCity;
        public readonly ReactiveCommand<string, Location> GetGeoLocation;

        /// <summary>
        /// The two Show helpers are created only inside WhenActivated, so ShowHouseNameField and
        /// ShowLocalityNameField must not be read before the first activation.
        /// </summary>
        protected ObservableAsPropertyHelper<bool> _canExecuteSubmit;
        protected ObservableAsPropertyHelper<bool> _canExecuteVerify;
        protected ObservableAsPropertyHelper<bool> _showHouseNameField;
        protected ObservableAsPropertyHelper<bool> _showLocalityNameField;

        public bool CanExecuteSubmit => _canExecuteSubmit.Value;

        public bool CanExecuteVerify => _canExecuteVerify.Value;

        public bool ShowHouseNameField => _showHouseNameField.Value;

        public bool ShowLocalityNameField => _showLocalityNameField.Value;

        #endregion

        public ViewModelActivator Activator { get; } = new ViewModelActivator();
        
        public OnboardingAddressInformationViewModel()
        {
            Title = AppResources.OnboardingAddressInformation.FormatAppResource();

            // Verify needs a valid postal code and either a house name or a positive house number;
            // Submit below additionally needs a non-blank street and city.
            this.WhenAnyValue(vm => vm.HouseNumber, vm => vm.PostalCode, vm => vm.HouseName, HasValidInputFields)
                .ToProperty(this, vm => vm.CanExecuteVerify, out _canExecuteVerify);

            this.WhenAnyValue(vm => vm.Street, vm => vm.HouseNumber, vm => vm.PostalCode, vm => vm.HouseName, vm => vm.City, HasValidInputFields)
                .ToProperty(this, vm => vm.CanExecuteSubmit, out _canExecuteSubmit);

            // Field values are read when the command runs, not when it is created, so the request
            // carries whatever the user has entered at that moment.
            Submit = ReactiveCommand.CreateFromObservable(
                    () => {
                        var updateContractor = new PostUpdateContractor(new AddressInformation(HouseName, Street, HouseNumber, Addition, LocalityName, PostalCode, City));

                        return GarteBexRestService.Instance.PostUpdateContractor(
                            updateContractor
                        );
                    },
                    this.WhenAnyValue(vm => vm.CanExecuteSubmit),
                    RxApp.MainThreadScheduler
                );

            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            Submit.Subscribe(OnSubmit);

            // The postal code is trimmed, and the house number is reduced by
            // ExtractNumericCharacters before it is sent. CanExecuteVerify guarantees PostalCode
            // is not blank, so Trim is not reached on null through this command.
            GetStreetAndCity = ReactiveCommand.CreateFromObservable(
                () => GarteBexRestService.Instance.LookupAddress(
                          PostalCode.Trim(),
                          HouseNumber.ExtractNumericCharacters()),
                this.WhenAnyValue(vm => vm.CanExecuteVerify),
                RxApp.MainThreadScheduler
            );

            GetStreetAndCity.IsExecuting.Subscribe(OnGetStreetAndCityIsExecuting);
            GetStreetAndCity.ThrownExceptions.Subscribe(OnGetStreetAndCityThrownExceptions);
            GetStreetAndCity.Subscribe(OnGetStreetAndCity);

            // No can-execute observable is given, so the command can run whenever it is not
            // already running. It runs on the task pool, and Location is assigned from that
            // result.
            GetGeoLocation = ReactiveCommand.CreateFromObservable<string, Location>(lookupString =>
                    Geocoding
                        .GetLocationsAsync(lookupString)
                        .ToObservable()
                        .Select(e => e?.FirstOrDefault()),
                null,
                RxApp.TaskpoolScheduler
            );
            
            GetGeoLocation.ThrownExceptions.Subscribe(OnGetGeoLocationThrownExceptions);
            GetGeoLocation.Subscribe(location => { Location = location; });

            this.WhenActivated(d =>
            {
                // Each non-null contractor overwrites every field, including edits the user has
                // not yet submitted.
                ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                    .Where(c => c != null)
                    .Subscribe(HandleCurrentContractorUpdated)
                    .DisposeWith(d);

                // Null countries are filtered out, so the flag keeps its previous value until a
                // country is set.
                LocalizationManager.Instance.WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.AddressHasHouseName)
                    .ToProperty(this, c => c.ShowHouseNameField, out _showHouseNameField)
                    .DisposeWith(d);
                
                LocalizationManager.Instance.WhenAnyValue(lm => lm.ActiveCountry)
                    .Where(c => c != null)
                    .Select(c => c.AddressHasLocalityName)
                    .ToProperty(this, c => c.ShowLocalityNameField, out _showLocalityNameField)
                    .DisposeWith(d);

                // WhenAnyValue emits the current pair at once, and Skip drops the first pair that
                // passes the filter, so only a later change starts a lookup. Throttle waits for
                // 600 ms without changes, so typing a postal code triggers one call rather than
                // one per keystroke. InvokeCommand still respects CanExecuteVerify, so invalid
                // input never reaches the service. UseAddressLookup is read on each change rather
                // than observed.
                this.WhenAnyValue(vm => vm.HouseNumber, vm => vm.PostalCode, (houseNumber, postalCode) => (houseNumber, postalCode))
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(t => t.Item1 != null && t.Item2 != null && LocalizationManager.Instance.ActiveCountry.UseAddressLookup)
                    .Skip(1)
                    .Throttle(TimeSpan.FromMilliseconds(600))
                    .Select((_) => Unit.Default)
                    .InvokeCommand(GetStreetAndCity)
                    .DisposeWith(d);

                // The assignment feeds back into this same subscription. It settles only once
                // normalization returns the value it was given, because RaiseAndSetIfChanged
                // raises nothing for an equal value.
                this.WhenAnyValue(vm => vm.PostalCode)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(pc => !String.IsNullOrWhiteSpace(pc))
                    .Subscribe((pc) =>
                    {
                        PostalCode = pc.NormalizePostalCodeForAppCountry(LocalizationManager.Instance.ActiveCountry.Identifier);
                    })
                    .DisposeWith(d);
                
                // The validity result is discarded; any change to these three fields, valid or
                // not, geocodes the current address after 600 ms of quiet. Values arriving while
                // GetGeoLocation is running are dropped, because the command cannot execute during
                // that time.
                this.WhenAnyValue(vm => vm.HouseNumber, vm => vm.PostalCode, vm => vm.HouseName, HasValidInputFields)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Throttle(TimeSpan.FromMilliseconds(600))
                    .Select(_ => CreateAddressLookupString())
                    .InvokeCommand(GetGeoLocation)
                    .DisposeWith(d);
            });
        }

        /// <summary>
        /// HouseNumber, PostalCode and Addition keep the user's input. Changing HouseName here can
        /// start the geocoding flow.
        /// </summary>
        private void OnGetStreetAndCity(Address address)
        {
            HouseName = address.HouseName;
            LocalityName = address.LocalityName;
            Street = address.Street;
            City = address.City;
        }

        private void OnGetStreetAndCityThrownExceptions(Exception exception)
        {
            exception.TrackError();
        }

        private void OnGetStreetAndCityIsExecuting(bool isExecuting)
        {
            if (isExecuting)
            {
                Dialogs.Instance.ShowLoading(AppResources.Global_Checking.FormatAppResource());
                return;
            }

            Dialogs.Instance.Dismiss();
        }

        /// <summary>
        /// A contractor without an Address clears every address field to null. The contractor
        /// itself is never null here because of the filter in WhenActivated.
        /// </summary>
        private void HandleCurrentContractorUpdated(Contractor contractor)
        {
            PersonalTitle = GetPersonalTitle(contractor);
            HouseName = contractor.Address?.HouseName;
            Street = contractor.Address?.Street;
            HouseNumber = contractor.Address?.HouseNumber;
            Addition = contractor.Address?.Addition;
            LocalityName = contractor.Address?.LocalityName;
            PostalCode = contractor.Address?.PostalCode;
            City = contractor.Address?.City;
        }

        /// <summary>
        /// With a contractor, the result is "&lt;LabelA&gt; {FirstName}!\n&lt;LabelB&gt;". Without
        /// one, the name and its preceding space are omitted.
        /// </summary>
        private string GetPersonalTitle(Contractor contractor)
        {
            if (contractor == null)
            {
                return $"{AppResources.OnboardingAddressInformation_TitleLabelA.FormatAppResource()}!\n{AppResources.OnboardingAddressInformation_TitleLabelB.FormatAppResource()}";
            }

            return $"{AppResources.OnboardingAddressInformation_TitleLabelA.FormatAppResource()} {contractor.FirstName}!\n{AppResources.OnboardingAddressInformation_TitleLabelB.FormatAppResource()}";
        }

        /// <summary>
        /// The validator is called before the blank check, so it also receives null or blank codes.
        /// Tracing the rules: with a valid postal code, house number "0" fails because its
        /// extracted value is not positive. A blank house number with a non-blank house name
        /// passes. A blank postal code fails regardless of the other fields.
        /// </summary>
        private bool HasValidInputFields(string houseNumber, string postalCode, string houseName)
        {
            var postalCodeValidationResult = new CountryValidator()
                .ValidateZIPCode(postalCode, LocalizationManager.Instance.ActiveCountry.CountryCode);

            if (String.IsNullOrWhiteSpace(postalCode) || !postalCodeValidationResult.IsValid)
            {
                return false;
            }

            if (String.IsNullOrWhiteSpace(houseName) && String.IsNullOrWhiteSpace(houseNumber))
            {
                return false;
            }

            if (!String.IsNullOrWhiteSpace(houseNumber) && houseNumber.ExtractNumericCharacters() <= 0)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Street and city are only checked after the shared postal-code and house rules pass.
        /// </summary>
        private bool HasValidInputFields(string street, string houseNumber, string postalCode, string houseName, string city)
        {
            return
                HasValidInputFields(houseNumber, postalCode, houseName)
                && !String.IsNullOrWhiteSpace(street)
                && !String.IsNullOrWhiteSpace(city);
        }

        private void OnSubmitIsExecuting(bool isExecuting)
        {
            if (isExecuting)
            {
                Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
                return;
            }

            Dialogs.Instance.Dismiss();
        }

        /// <summary>
        /// Logs the failure, then passes Title to ShowAssertionOrGenericError. The loading dialog
        /// is dismissed separately through IsExecuting.
        /// </summary>
        private void OnSubmitThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while updating address information");
            
            exception.ShowAssertionOrGenericError(Title);
        }

        /// <summary>
        /// While the view is active, setting CurrentContractor reaches
        /// HandleCurrentContractorUpdated, which reloads every field from the contractor the server
        /// returned.
        /// </summary>
        private void OnSubmit(Contractor contractor)
        {
            AnalyticsHelper.TrackEvent("update_profile_address_information");
            ContractorManager.Instance.CurrentContractor = contractor;
        }

        /// <summary>
        /// Addition is appended to the house number without a space. For example, with street "S",
        /// number "12", addition "b", postal code "P", city "C" and the house-name field hidden,
        /// the result is "S 12b, P C". With the locality field shown, ", &lt;LocalityName&gt;" is
        /// then appended.
        /// </summary>
        private string CreateAddressLookupString()
        {
            var lookupAddress = $"{Street} {HouseName} {HouseNumber}{Addition}, {PostalCode} {City}";

            if (!this.ShowHouseNameField)
            {
                lookupAddress = $"{Street} {HouseNumber}{Addition}, {PostalCode} {City}";
            }

            if (ShowLocalityNameField)
            {
                lookupAddress += $", {LocalityName}";
            }

            return lookupAddress;
        }

        /// <summary>
        /// Geocoding failures are only logged at debug level and tracked, so Location simply keeps
        /// its last value.
        /// </summary>
        private void OnGetGeoLocationThrownExceptions(Exception exception)
        {
            this.Log().Debug(exception, "An error occured while attempting to retrieve the location. On Android, it might help to:\n 1. Reinstall the app using adb uninstall.\n 2. Ensure your date and time are set correctly in the simulator.");
            exception.TrackError();
        }
    }
}
