/*
 * Shows an onboarding form for a street address next to a non-interactive map preview, and keeps
 * both in step with OnboardingAddressInformationViewModel through ReactiveUI bindings. The fields,
 * the submit command and the location are bound while the view is active. The map arrives
 * asynchronously through OnMapReady after OnResume adds the map fragment. The observed GoogleMap
 * property lets the location subscription wait until both a location and a map exist. A completed
 * submit hands control back to OnboardingActivity.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Text;
using Android.Views;
using AndroidX.Fragment.App;
using ReactiveUI;
using ReactiveUI.AndroidX;
using ReactiveUI.Validation.Extensions;
using Xamarin.Essentials;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class OnboardingAddressInformationFragment :
        BaseOnboardingFragment<OnboardingAddressInformationViewModel>, IOnMapReadyCallback
    {
        /// <summary>
        /// Tag under which the child map fragment is placed in the container.
        /// </summary>
        private const string mapFragmentKey = "google_map";
        /// <summary>
        /// Zoom used for the country overview shown before any address location exists; 17 below is
        /// close enough to show a single building.
        /// </summary>
        private const float globalMapZoom = 5f;
        private const float mapZoom = 17f;
        private SupportMapFragment mapFragment;
        private GoogleMap _googleMap;
        
        private Android.Widget.TextView TitleTextView { get; set; }
        
        private DefaultTextInputLayout HouseNameTextInputLayout { get; set; }
        private Android.Widget.EditText HouseNameEditText { get; set; }
        
        private DefaultTextInputLayout LocalityNameTextInputLayout { get; set; }
        private Android.Widget.EditText LocalityNameEditText { get; set; }
        
        private Android.Widget.EditText StreetEditText { get; set; }
        
        private Android.Widget.EditText HouseNumberEditText { get; set; }
        
        private Android.Widget.EditText AdditionEditText { get; set; }
        
        private Android.Widget.EditText PostalCodeEditText { get; set; }
        
        private Android.Widget.EditText CityEditText { get; set; }
        
        private Android.Widget.Button SubmitButton { get; set; }
        
        private MapFrameLayout MapWrapper { get; set; }

        /// <summary>
        /// Raises a change notification so the WhenAnyValue pairing in OnViewCreated re-evaluates
        /// once the map becomes available.
        /// </summary>
        private GoogleMap GoogleMap
        {
            get => _googleMap;
            set => this.RaiseAndSetIfChanged(ref _googleMap, value);
        }
        
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Android.OS.Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.OnboardingAddressInformationFragment, container, false);
        }

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            this.WireUpControls(view);
            // A new view model is created each time the view is created, so form state lives only
            // as long as this view.
            ViewModel = new OnboardingAddressInformationViewModel();
            this.WhenActivated(d =>
            {
                this.WhenAnyValue(f => f.ViewModel.PersonalTitle).BindTo(this, f => f.TitleTextView.Text)
                    .DisposeWith(d);
                
                // The house name and locality fields are collapsed with Gone, not hidden, so they
                // take no space when the view model turns them off.
                this.OneWayBind(ViewModel, vm => vm.ShowHouseNameField, v => v.HouseNameTextInputLayout.Visibility,
                    s => s ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.HouseName, v => v.HouseNameEditText.Text).DisposeWith(d);
                
                this.OneWayBind(ViewModel, vm => vm.ShowLocalityNameField,
                    v => v.LocalityNameTextInputLayout.Visibility,
                    s => s ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.LocalityName, v => v.LocalityNameEditText.Text).DisposeWith(d);
                
                this.Bind(ViewModel, vm => vm.Street, f => f.StreetEditText.Text).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.HouseNumber, f => f.HouseNumberEditText.Text).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.Addition, f => f.AdditionEditText.Text).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.PostalCode, f => f.PostalCodeEditText.Text).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.City, f => f.CityEditText.Text).DisposeWith(d);

                // Pairs the location with the map and drops pairs where either is null, so a
                // location that arrives before the map is applied as soon as OnMapReady sets
                // GoogleMap. The map is only updated on the main thread, so results are moved
                // there first.
                this.WhenAnyValue(v => v.ViewModel.Location, v => v.GoogleMap, (location, map) => (location, map))
                    .Where(tuple => tuple.location != null && tuple.map != null).Select(tuple => tuple.location)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(location => OnLocationUpdated(location, mapZoom, true)).DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.Submit, f => f.SubmitButton).DisposeWith(d);
                // Each result of the Submit command tells the activity to move on; a failed
                // execution produces no result here.
                this.WhenAnyObservable(f => f.ViewModel.Submit)
                    .Subscribe(_ => OnboardingActivity.HandleSubmit(false))
                    .DisposeWith(d);
                
                this.WhenAnyObservable(f => f.ViewModel.Submit.IsExecuting)
                    .Subscribe(OnSubmitIsExecuting).DisposeWith(d);

                // After every text change the caret is moved to the end, so text rewritten through
                // the binding does not leave the cursor in the middle of the postal code.
                Observable.FromEventPattern<TextChangedEventArgs>(h => PostalCodeEditText.TextChanged += h,
                    h => PostalCodeEditText.TextChanged -= h).Subscribe(_ =>
                {
                    PostalCodeEditText.SetSelection(PostalCodeEditText.Text.Length);
                }).DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();
            // Ensures the map fragment is present before asking it for a map; once a map has been
            // received, later resumes reuse it instead of requesting another.
            InitializeMapFragment();
            if (GoogleMap == null)
                mapFragment.GetMapAsync(this);
            
            AnalyticsHelper.TrackScreen(Screen.OnboardingAddressInformation, ToString());
        }

        /// <summary>
        /// Callback from GetMapAsync; it stores the map first, so the location subscription can
        /// fire and OnLocationUpdated has a map to draw on.
        /// </summary>
        public void OnMapReady(GoogleMap map)
        {
            GoogleMap = map;

            // Set the map style if the app is in night mode
            if (OnboardingActivity.IsNightModeActive())
                GoogleMap.SetMapStyle(MapStyleOptions.LoadRawResourceStyle(Context,
                    Resource.Raw.mapstyle_night));

            // If there is no location yet, show the country center
            if (ViewModel.Location == null)
            {
                // The fallback centers the country at zoom 5 without a marker, because no address
                // has been chosen yet.
                var location = LocalizationManager.Instance.ActiveCountry.CenterCoordinates;
                if (location != null)
                    OnLocationUpdated(location, globalMapZoom, false);
            }
        }

        /// <summary>
        /// Removes any earlier marker and then places at most one, so the map shows only the latest
        /// location. The camera jumps to the point without animation, and the map wrapper stays
        /// hidden until the first location is drawn.
        /// </summary>
        private void OnLocationUpdated(Location location, float zoomLevel = mapZoom, bool showMarker = true)
        {
            // Clear out any existing markers
            GoogleMap.Clear();

            var latlng = new LatLng(location.Latitude, location.Longitude);
            if (showMarker)
            {
                var markerOptions = new MarkerOptions().SetPosition(latlng);
                GoogleMap.AddMarker(markerOptions);
            }

            var cameraUpdate = CameraUpdateFactory.NewLatLngZoom(latlng, zoomLevel);
            GoogleMap.MoveCamera(cameraUpdate);
            MapWrapper.Visibility = ViewStates.Visible;
        }

        private void InitializeMapFragment()
        {
            using (var transaction = ChildFragmentManager.BeginTransaction())
            {
                if (mapFragment == null)
                {
                    // Every gesture and control is turned off, so the map is a fixed preview that
                    // the user cannot pan, zoom or rotate.
                    GoogleMapOptions options = new GoogleMapOptions()
                        .InvokeMapType(GoogleMap.MapTypeNormal)
                        .InvokeAmbientEnabled(false)
                        .InvokeScrollGesturesEnabledDuringRotateOrZoom(false)
                        .InvokeRotateGesturesEnabled(false)
                        .InvokeTiltGesturesEnabled(false)
                        .InvokeZoomControlsEnabled(false)
                        .InvokeZoomGesturesEnabled(false)
                        .InvokeCompassEnabled(false)
                        .InvokeScrollGesturesEnabled(false)
                        .InvokeMapToolbarEnabled(false);

                    mapFragment = SupportMapFragment.NewInstance(options);
                    // On first use, the new fragment replaces whatever occupies the map container.
                    transaction.Replace(Resource.Id.map, mapFragment, mapFragmentKey);
                }
                else transaction.Attach(mapFragment);

                transaction.Commit();
            }
        }
    }
}
