/*
 * Edits a profile address in a bottom sheet. Its text fields are two-way bound to a view model,
 * and flags in the view model show or hide the house-name and locality fields. A map that cannot
 * be moved or zoomed marks the view model's location. The map fragment is created or reattached on
 * each resume, and the map itself arrives later through OnMapReady. The map is drawn only once
 * both the map and a location exist. Submit runs the view model's command, and both Submit and
 * Cancel close the sheet. All bindings are made inside WhenActivated and are disposed when the
 * view deactivates.
 */
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Text;
using Android.Views;
using AndroidX.Fragment.App;
using Java.Lang;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using GarteBex.Mobile;
using Xamarin.Essentials;

namespace GarteBex.Droid
{
    public class MyProfileAddressInformationFragment : BaseBottomSheetDialogFragment<MyProfileAddressInformationViewModel>, IOnMapReadyCallback
    {
        /// <summary>
        /// Tag for the map fragment in the child fragment manager.
        /// </summary>
        private const string mapFragmentKey = "google_map";
        /// <summary>
        /// Zoom level passed to NewLatLngZoom when the camera centres on the location.
        /// </summary>
        private const float mapZoom = 17f;

        private DefaultEditText PostalCodeEditText { get; set; }
        private DefaultEditText HouseNumberEditText { get; set; }
        private DefaultEditText AdditionEditText { get; set; }
        private DefaultEditText StreetEditText { get; set; }
        private DefaultEditText CityEditText { get; set; }
        private DefaultEditText HouseNameEditText { get; set; }
        private DefaultEditText LocalityNameEditText { get; set; }

        private DefaultTextInputLayout HouseNameTextInputLayout { get; set; }
        private DefaultTextInputLayout LocalityNameTextInputLayout { get; set; }

        private MapFrameLayout MapWrapper { get; set; }
        private SupportMapFragment mapFragment;
        private GoogleMap _googleMap;

        private DefaultButton CancelButton { get; set; }
        private DefaultButton SubmitButton { get; set; }

        /// <summary>
        /// Raises a change notification so that WhenAnyValue sees the map as soon as OnMapReady
        /// assigns it. A plain field would never trigger the map-drawing pipeline.
        /// </summary>
        private GoogleMap GoogleMap
        {
            get => this._googleMap;
            set => this.RaiseAndSetIfChanged(ref this._googleMap, value, nameof(this.GoogleMap));
        }

        public MyProfileAddressInformationFragment() : base()
        {

        }
        public MyProfileAddressInformationFragment(FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.my_profile_address_information_fragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // A fresh view model is created every time the view is created, so values from an
            // earlier view are not carried over.
            this.ViewModel = new MyProfileAddressInformationViewModel();
            this.WhenActivated(d =>
            {
                // True maps to Visible and false maps to Gone, so a hidden field takes up no space
                // in the layout.
                this.OneWayBind(this.ViewModel, vm => vm.ShowHouseNameField, v => v.HouseNameTextInputLayout.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
                this.Bind(this.ViewModel, vm => vm.HouseName, v => v.HouseNameEditText.Text).DisposeWith(d);
                this.OneWayBind(this.ViewModel, vm => vm.ShowLocalityNameField, v => v.LocalityNameTextInputLayout.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
                this.Bind(this.ViewModel, vm => vm.LocalityName, v => v.LocalityNameEditText.Text).DisposeWith(d);
                this.Bind(this.ViewModel, vm => vm.Street, v => v.StreetEditText.Text).DisposeWith(d);
                this.Bind(this.ViewModel, vm => vm.HouseNumber, v => v.HouseNumberEditText.Text).DisposeWith(d);
                this.Bind(this.ViewModel, vm => vm.Addition, v => v.AdditionEditText.Text).DisposeWith(d);
                this.Bind(this.ViewModel, vm => vm.PostalCode, v => v.PostalCodeEditText.Text).DisposeWith(d);
                this.Bind(this.ViewModel, vm => vm.City, v => v.CityEditText.Text).DisposeWith(d);

                //Observe Map and Location
                this.WhenAnyValue(v => v.ViewModel.Location, v => v.GoogleMap, (location, map) => new { Map = map, Location = location })
                .Where(x => x.Location != null && x.Map != null)
                .Select(x => x.Location)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(OnLocationUpdated)
                .DisposeWith(d);

                //Submit Address Action
                this.BindCommand(ViewModel, vm => vm.Submit, view => view.SubmitButton).DisposeWith(d);
                // A ReactiveCommand emits a value only when an execution completes, so the sheet
                // closes after a successful submit. WhenAnyObservable follows the command even if
                // the ViewModel instance changes.
                this.WhenAnyObservable(view => view.ViewModel.Submit).Subscribe(_ =>
                {
                    this.Dismiss();
                }).DisposeWith(d);

                //Cancel
                Observable.FromEventPattern(h => this.CancelButton.Click += h, h => this.CancelButton.Click -= h).
                    Subscribe(_ =>
                {
                    // Cancel closes the sheet without running Submit, so edits are not submitted.
                    this.Dismiss();
                }).DisposeWith(d);

                //Postal Code Text Change
                Observable.FromEventPattern<TextChangedEventArgs>(h => this.PostalCodeEditText.TextChanged += h, 
                    h => this.PostalCodeEditText.TextChanged -= h)
                    .Subscribe(_ => {
                  // Moves the cursor to the end after every text change. This keeps the caret from
                  // jumping away from the end when the binding replaces the text.
                  this.PostalCodeEditText.SetSelection(this.PostalCodeEditText.Text.Length);
               }).DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();
            // The first call creates the map fragment, and later resumes reattach the same
            // instance.
            InitializeMapFragment();

            // The map is requested only while none is held, and the result comes back through
            // OnMapReady.
            if (this.GoogleMap == null)
            {
                this.mapFragment.GetMapAsync(this);
            }

            AnalyticsHelper.TrackScreen(Screen.MyProfileAddressInformation, this.ToString());
        }

        /// <summary>
        /// Callback from GetMapAsync. Assigning GoogleMap starts drawing right away if the view
        /// model already has a location.
        /// </summary>
        public void OnMapReady(GoogleMap map)
        {
            this.GoogleMap = map;

            // In night mode the map uses the raw map_style resource.
            if (Activity.IsNightModeActive())
            {
                this.GoogleMap.SetMapStyle(MapStyleOptions.LoadRawResourceStyle(this.Context, Resource.Raw.map_style));
            }
        }

        void OnLocationUpdated(Xamarin.Essentials.Location location)
        {
            // Clears earlier markers so only one marker is ever shown. For example, two location
            // updates still leave a single marker at the newer position.
            this.GoogleMap.Clear();

            var position = new LatLng(location.Latitude, location.Longitude);
            MarkerOptions markerOptions = new MarkerOptions().SetPosition(position);
            CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngZoom(position, MyProfileAddressInformationFragment.mapZoom);

            this.GoogleMap.AddMarker(markerOptions);
            // Jumps to the new position without animation.
            this.GoogleMap.MoveCamera(cameraUpdate);

            // The map stays hidden until a location has first been drawn.
            this.MapWrapper.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Builds the map fragment with every gesture, control and the toolbar turned off, so it
        /// works as a static preview. It is placed in map_container with Replace.
        /// </summary>
        private void InitializeMapFragment()
        {
            using FragmentTransaction transaction = this.ChildFragmentManager.BeginTransaction();

            if (this.mapFragment == null)
            {
                var googleMapOptions =
                    new GoogleMapOptions()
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

                this.mapFragment = SupportMapFragment.NewInstance(googleMapOptions);
                transaction.Replace(Resource.Id.map_container, this.mapFragment, mapFragmentKey);
            }
            else
            {
                // Reattaches the existing instance rather than creating a new one, so the
                // GoogleMap already held stays valid.
                transaction.Attach(this.mapFragment);
            }

            // Commit schedules the transaction rather than running it immediately.
            transaction.Commit();
        }
    }
}
