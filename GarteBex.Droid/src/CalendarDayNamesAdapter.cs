/*
 * Shows a fixed list of weekday names, one text cell per entry. ItemCount follows the list's
 * length, each cell is inflated from the day-name layout, and binding writes the name at the
 * cell's position into that cell's TextView. The list is kept as given, and nothing here tells the
 * RecyclerView when it changes later.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using ReactiveUI;
using ReactiveUI.AndroidX;

namespace GarteBex.Droid
{
    /// <summary>
    /// The row of weekday names above the filter calendar, one cell per column.
    /// </summary>
    public class CalendarDayNamesAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Kept by reference; an empty list gives an empty row.
        /// </summary>
        private readonly List<string> dayNames;

        public override int ItemCount => dayNames.Count;

        public CalendarDayNamesAdapter(List<string> dayNames)
        {
            this.dayNames = dayNames;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewcell_calendar_day_name, parent, false);
            return new CalendarDayNameViewHolder(view);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((CalendarDayNameViewHolder)holder).TitleTextView.Text = dayNames[position];
        }

        public class CalendarDayNameViewHolder : ReactiveRecyclerViewViewHolder<ReactiveObject>
        {
            public TextView TitleTextView { get; set; }

            public CalendarDayNameViewHolder(View itemView) : base(itemView)
            {
                // WireUpControls fills TitleTextView by matching the property name to a view ID in
                // the inflated cell.
                this.WireUpControls();
            }
        }
    }
}
