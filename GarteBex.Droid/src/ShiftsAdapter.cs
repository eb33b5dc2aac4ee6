/*
 * Lists a job's shifts as rows with a check box and turns taps into selection changes. The adapter
 * keeps the same read-only collection it feeds to the base class, so a tap's position can be
 * mapped back to a row. Each new holder's tap stream is wired to one shared handler that flips
 * Selected. That handler refuses a new selection once the configured maximum is reached and calls
 * the supplied callback instead.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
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
    /// The shifts of a job to apply for: a tap selects or deselects a shift. Selecting more than the app's maximum number
    /// of shifts is refused, and the caller is told instead.
    /// </summary>
    public class ShiftsAdapter : ReactiveRecyclerViewAdapter<ShiftRowViewModel>
    {
        /// <summary>
        /// Kept so a tapped position can be resolved to its row view model; the base class receives
        /// only the change set.
        /// </summary>
        readonly ReadOnlyObservableCollection<ShiftRowViewModel> shifts;
        /// <summary>
        /// May be null; the tap handler calls it with a null check.
        /// </summary>
        readonly Action maxShiftsSelectedAction;

        public ShiftsAdapter(ReadOnlyObservableCollection<ShiftRowViewModel> shifts, Action maxShiftsSelectedAction) : base(shifts.ToObservableChangeSet())
        {
            this.shifts = shifts;
            this.maxShiftsSelectedAction = maxShiftsSelectedAction;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewcell_shift_row, parent, false);
            var holder = new ShiftRowViewHolder(view);

            // Selected emits the adapter position of a tap. Every holder gets its own
            // subscription, made once when the holder is created.
            holder.Selected.Subscribe(position =>
            {
                // A position that no longer exists in the collection gives null, and the tap is
                // ignored.
                var row = shifts.ElementAtOrDefault(position);
                if (row == null)
                    return;
                // Only a select is limited; deselecting always passes. For example, with a maximum
                // of 3 and three rows selected, tapping a fourth row only calls the callback,
                // while tapping one of the three unchecks it.
                if (!row.Selected && shifts.Count(s => s.Selected) >= App.Config.MaxSelectedShifts)
                    maxShiftsSelectedAction?.Invoke();
                else
                    row.Selected = !row.Selected;
            });

            return holder;
        }

        public class ShiftRowViewHolder : ReactiveRecyclerViewViewHolder<ShiftRowViewModel>
        {
            public TextView DateTextView { get; set; }
            public TextView TimeTextView { get; set; }
            public CheckBox SelectedCheckBox { get; set; }

            public ShiftRowViewHolder(View itemView) : base(itemView)
            {
                this.WireUpControls();

                this.WhenAnyValue(vh => vh.ViewModel.Shift.DateString).BindTo(this, vh => vh.DateTextView.Text);
                this.WhenAnyValue(vh => vh.ViewModel.Shift.TimeRangeString).BindTo(this, vh => vh.TimeTextView.Text);
                this.WhenAnyValue(vh => vh.ViewModel.Selected).BindTo(this, vh => vh.SelectedCheckBox.Checked);
            }
        }
    }
}
