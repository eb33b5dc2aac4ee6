/*
 * Feeds the calendar's day view models into a grid and keeps each cell's text, visibility, enabled
 * state and highlight in step with its day. The adapter turns the read-only collection into a
 * change set, so days added or removed later reach the grid. Each holder subscribes once in its
 * constructor, and those subscriptions follow whichever day the recycled holder is bound to next.
 * A tap flips the day's Selected flag and reports the date to the open jobs' filter manager.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// The days of the filter calendar's month grid. Tapping a day of the month that is not past toggles it in the
    /// open jobs' date filter.
    /// </summary>
    public class CalendarDaysAdapter : ReactiveRecyclerViewAdapter<CalendarDay>
    {
        public CalendarDaysAdapter(ReadOnlyObservableCollection<CalendarDay> days) : base(days.ToObservableChangeSet())
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewcell_calendar_day, parent, false);
            return new CalendarDayViewHolder(view);
        }
    }

    public class CalendarDayViewHolder : ReactiveRecyclerViewViewHolder<CalendarDay>
    {
        public LinearLayout LayoutRoot { get; set; }
        public TextView TitleTextView { get; set; }

        public CalendarDayViewHolder(View itemView) : base(itemView)
        {
            this.WireUpControls();

            // The null check skips the unbound state a holder starts in.
            this.WhenAnyValue(vh => vh.ViewModel)
                .Where(day => day != null)
                .Subscribe(day =>
                {
                    // Days of the weeks around the month keep their cell but show nothing.
                    TitleTextView.Text = day.Date.Day.ToString();
                    // Invisible rather than Gone keeps the empty cell's place, so the month's days
                    // stay in their weekday columns.
                    LayoutRoot.Visibility = day.IsWithinDisplayedMonth ? ViewStates.Visible : ViewStates.Invisible;
                });

            this.WhenAnyValue(vh => vh.ViewModel.IsEnabled)
                .Subscribe(enabled => LayoutRoot.Enabled = enabled);

            // Re-runs when Selected changes, including the flip made by the click handler below,
            // so the highlight follows the tap.
            this.WhenAnyValue(vh => vh.ViewModel.Selected)
                .Subscribe(selected => LayoutRoot.SetBackgroundResource(selected ? Resource.Drawable.cell_highlight : Resource.Drawable.cell_normal));

            Observable.FromEventPattern(h => LayoutRoot.Click += h, h => LayoutRoot.Click -= h)
                .Subscribe(_ =>
                {
                    // The day's flag and the filter manager are changed together on one tap. The
                    // handler does not check IsEnabled itself; it relies on a disabled LayoutRoot
                    // not raising Click.
                    ViewModel.Selected = !ViewModel.Selected;
                    JobsFilterManager.GetInstanceForSection(JobSection.Open).DayClicked(ViewModel.Date);
                });
        }
    }
}
