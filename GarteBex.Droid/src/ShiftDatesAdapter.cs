/*
 * Shows each shift of a job as a read-only row with its date and time range. The base adapter is
 * fed a change set built from the read-only collection, so shifts appended to it later become new
 * rows without a new adapter. Each view holder binds its two text views to whatever shift view
 * model it is given.
 */
using System.Collections.ObjectModel;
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
    /// The dates and times of a job's shifts; shifts added to the collection (load more) are added to the list.
    /// </summary>
    public class ShiftDatesAdapter : ReactiveRecyclerViewAdapter<ShiftViewModel>
    {
        public ShiftDatesAdapter(ReadOnlyObservableCollection<ShiftViewModel> shifts) : base(shifts.ToObservableChangeSet())
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewcell_shift_date, parent, false);
            return new ShiftDateViewHolder(view);
        }

        public class ShiftDateViewHolder : ReactiveRecyclerViewViewHolder<ShiftViewModel>
        {
            public TextView DateTextView { get; set; }
            public TextView TimeTextView { get; set; }

            public ShiftDateViewHolder(View itemView) : base(itemView)
            {
                // WireUpControls fills DateTextView and TimeTextView from the inflated item view,
                // so it has to run before the bindings below read them.
                this.WireUpControls();

                this.WhenAnyValue(vh => vh.ViewModel.Shift.DateString).BindTo(this, vh => vh.DateTextView.Text);
                this.WhenAnyValue(vh => vh.ViewModel.Shift.TimeRangeString).BindTo(this, vh => vh.TimeTextView.Text);
            }
        }
    }
}
