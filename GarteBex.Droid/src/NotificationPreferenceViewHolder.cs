/*
 * Row view holder for one notification preference. It shows the preference title and keeps a
 * switch in step with the row's Selected flag both ways: view model changes move the switch, and
 * user toggles write back to the view model.
 */
using Android.Views;
using Android.Widget;
using ReactiveUI;
using ReactiveUI.AndroidX;
using System;
using System.Reactive;
using System.Reactive.Linq;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class NotificationPreferenceViewHolder : ReactiveRecyclerViewViewHolder<MyProfileNotificationPreferenceRowViewModel>
    {
        TextView TitleTextView { get; set; }
        DefaultSwitch IndicatorSwitch { get; set; }

        public NotificationPreferenceViewHolder(View view) : base(view)
        {
            // Resolves the two view properties first, because every binding below reads
            // TitleTextView or IndicatorSwitch.
            this.WireUpControls();

            this.OneWayBind(ViewModel, vm => vm.PreferenceRow.Title, vh => vh.TitleTextView.Text);

            this.WhenAnyValue(cell => cell.ViewModel.Selected)
                .BindTo(this, cell => cell.IndicatorSwitch.Checked);

            // Each CheckedChange event is turned into the switch's current Checked value, so later
            // steps get the new state rather than the event arguments.
            var indicatorSwitchChanges = Observable.FromEventPattern<EventHandler<CompoundButton.CheckedChangeEventArgs>, CompoundButton.CheckedChangeEventArgs>(
                h => IndicatorSwitch.CheckedChange += h,
                h => IndicatorSwitch.CheckedChange -= h)
                .Select(_ => IndicatorSwitch.Checked);

            indicatorSwitchChanges
                .BindTo(this, view => view.ViewModel.Selected);
        }
    }
}
