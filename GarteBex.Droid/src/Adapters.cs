/*
 * Feeds a RecyclerView with job-title rows from a read-only observable collection and picks a
 * layout for each row from its row type. The adapter gets change notifications from a change set
 * built from the collection. It keeps the collection itself so GetItemViewType can look up rows by
 * position. OnCreateViewHolder turns that type back into a layout and a JobTitleViewHolder, which
 * binds its switch to the row's Selected flag in both directions.
 */
using Android.Content.Res;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using DynamicData.Binding;

using Java.Lang;

using ReactiveUI;
using ReactiveUI.AndroidX;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

using GarteBex;
using GarteBex.Mobile;


namespace GarteBex.Droid
{
    public class JobTitlesAdapter : ReactiveRecyclerViewAdapter<JobTitleRowViewModel>
    {
        /// <summary>
        /// Kept alongside the change-set feed because GetItemViewType needs indexed access to the
        /// current rows.
        /// </summary>
        private readonly ReadOnlyObservableCollection<JobTitleRowViewModel> backingList;

        public JobTitlesAdapter(ReadOnlyObservableCollection<JobTitleRowViewModel> backingList)
            : base(backingList.ToObservableChangeSet())
        {
            this.backingList = backingList;
        }

        public override int GetItemViewType(int position)
        {
            // ElementAtOrDefault yields null for an out-of-range position, such as position 5 in a
            // 3-row list, so the pattern fails and the fallback below applies.
            if (backingList.ElementAtOrDefault(position) is JobTitleRowViewModel viewModel)
                return (int)viewModel.JobTitleRow.RowType;

            // Positions with no row fall back to the single-title layout.
            return (int)JobTitleRowType.JobTitleSingle;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var v = LayoutInflater.From(parent.Context);

            switch ((JobTitleRowType)viewType)
            {
                // Section headers get their own layout and no tap subscription, so they never
                // toggle a view model.
                case JobTitleRowType.SectionHeader:
                    return new JobTitleViewHolder(v.Inflate(2131492994, parent, false));
                default:
                    {
                        // Kept only for row types the inner switch does not name; the listed types
                        // replace it with their own layout.
                        View view = v.Inflate(2131492989, parent, false);

                        switch ((JobTitleRowType)viewType)
                        {
                            case JobTitleRowType.JobTitleTop:
                                view = v.Inflate(2131492993, parent, false);
                                break;
                            case JobTitleRowType.JobTitleBottom:
                                view = v.Inflate(2131492990, parent, false);
                                break;
                            case JobTitleRowType.JobTitleSingle:
                                view = v.Inflate(2131492992, parent, false);
                                break;
                        }

                        var recentCell = new JobTitleViewHolder(view);

                        // Each tap signal flips the bound view model's Selected flag, and the
                        // holder's binding pushes that to the switch.
                        recentCell.Selected.Subscribe(i =>
                        {
                            recentCell.ViewModel.Selected = !recentCell.ViewModel.Selected;
                        });

                        return recentCell;
                    }
            }
        }
    }

    public class JobTitleViewHolder : ReactiveRecyclerViewViewHolder<JobTitleRowViewModel>
    {
        public TextView TitleTextView { get; set; }

        private DefaultSwitch IndicatorSwitch { get; set; }

        public JobTitleViewHolder(View view) : base(view)
        {
            // Must run before the bindings below, which read TitleTextView and IndicatorSwitch as
            // filled in here from the view.
            this.WireUpControls();

            this.OneWayBind(ViewModel, vm => vm.JobTitleRow.Title, vh => vh.TitleTextView.Text);
            // Model-to-switch direction; with the CheckedChange stream below, Selected and the
            // switch's Checked state stay bound both ways.
            this.WhenAnyValue(cell => cell.ViewModel.Selected)
                .BindTo(this, cell => cell.IndicatorSwitch.Checked);

            // Switch-to-model direction: every CheckedChange writes the switch's current state
            // into ViewModel.Selected.
            Observable.FromEventPattern<CompoundButton.CheckedChangeEventArgs>(
                    h => IndicatorSwitch.CheckedChange += h,
                    h => IndicatorSwitch.CheckedChange -= h)
                .Select(_ => IndicatorSwitch.Checked)
                .BindTo(this, view => view.ViewModel.Selected);
        }
    }
}
