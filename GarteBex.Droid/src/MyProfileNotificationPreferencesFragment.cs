/*
 * Shows notification preferences in a bottom sheet: a general on/off switch, a list of per-item
 * rows that is visible only while the switch is on, and Submit and Cancel buttons. A fresh view
 * model is created in OnViewCreated. All bindings are registered inside WhenActivated and disposed
 * on deactivation. The switch state flows both ways between the view and the view model. Each new
 * Rows value produces a new adapter, and the sheet closes after Submit produces a result or when
 * Cancel is clicked.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.Fragment.App;
using DynamicData.Binding;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class MyProfileNotificationPreferencesFragment : BaseBottomSheetDialogFragment<MyProfileNotificationPreferencesViewModel>
    {
        protected MyProfileNotificationPreferencesAdapter _adapter;

        /// <summary>
        /// Raises a property-change notification on assignment; it is replaced with a new adapter
        /// whenever the view model's Rows changes.
        /// </summary>
        public MyProfileNotificationPreferencesAdapter Adapter
        {
            get => _adapter;
            set => this.RaiseAndSetIfChanged(ref _adapter, value);
        }

        private DefaultSwitch GeneralNotificationsSwitch { get; set; }

        private RecyclerView RecyclerView { get; set; }

        private DefaultButton SubmitButton { get; set; }

        private DefaultButton CancelButton { get; set; }

        public MyProfileNotificationPreferencesFragment() { }

        public MyProfileNotificationPreferencesFragment(FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup) { }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.MyProfileNotificationPreferencesFragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Any state held by the view model starts over each time the view is recreated.
            ViewModel = new MyProfileNotificationPreferencesViewModel();

            RecyclerView.SetLayoutManager(new LinearLayoutManager(Context));

            // Keeps the list out of nested scrolling, so it does not scroll separately inside the
            // sheet.
            RecyclerView.NestedScrollingEnabled = false;

            this.WhenActivated(d =>
            {
                this.OneWayBind(ViewModel, vm => vm.GeneralNotificationsSwitchOn, v => v.GeneralNotificationsSwitch.Checked).DisposeWith(d);
                
                // Null Rows values are skipped. Every non-null value builds a new adapter, which
                // is stored in Adapter and then attached to the list.
                this.WhenAnyValue(x => x.ViewModel!.Rows)
                    .Where(rows => rows != null)
                    .Select(rows => Adapter = new MyProfileNotificationPreferencesAdapter(rows!))
                    .Subscribe(adapter =>
                    {
                        RecyclerView.SetAdapter(adapter);
                    })
                    .DisposeWith(d);

                // Gone removes the list from the layout entirely while the switch is off.
                this.OneWayBind(ViewModel, vm => vm.GeneralNotificationsSwitchOn, v => v.RecyclerView.Visibility, a => a ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
                
                this.BindCommand(ViewModel,
                    vm => vm.Submit,
                    v => v.SubmitButton)
                    .DisposeWith(d);

                // Dismisses only when Submit emits a result, so the sheet stays open if the
                // command fails.
                ViewModel!.Submit
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);

                // Sends user toggles back into the view model. When the binding above sets
                // Checked, this also fires and writes the same value back.
                Observable.FromEventPattern<CompoundButton.CheckedChangeEventArgs>(
                        h => GeneralNotificationsSwitch.CheckedChange += h,
                        h => GeneralNotificationsSwitch.CheckedChange -= h)
                    .Select(_ => GeneralNotificationsSwitch.Checked)
                    .BindTo(this, view => view.ViewModel!.GeneralNotificationsSwitchOn)
                    .DisposeWith(d);

                // Closes without running Submit, even though switch changes have already reached
                // the view model.
                Observable.FromEventPattern(
                        h => CancelButton.Click += h,
                        h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();

            // Runs on every resume, so returning to this sheet is tracked again.
            AnalyticsHelper.TrackScreen(Screen.MyProfileNotificationPreferences, this.ToString());
        }
    }
}
