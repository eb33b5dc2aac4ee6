/*
 * Feeds a RecyclerView of job rows from a read-only observable collection, and turns row taps and
 * row buttons into calls on two handlers supplied by the caller. The constructor mirrors the
 * collection into a DynamicData source list. Its change set, observed on the main thread
 * scheduler, becomes RecyclerView insert, remove, move and change notifications. Each view holder
 * reports a position from its Selected stream or its job cell interaction; that position is looked
 * up in BackingList, stored as SelectedItem, and routed to a handler. RefreshSelectedViewHolder
 * sets a one-shot flag so the next bind pushes a Refresh signal into the rebound holder.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using Android.Views;

using AndroidX.RecyclerView.Widget;

using DynamicData;
using DynamicData.Binding;

using ReactiveUI;

using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// IReactiveObject is implemented by hand so that RaiseAndSetIfChanged can raise the adapter's
    /// own PropertyChanging and PropertyChanged events.
    /// </summary>
    public class JobsAdapter : RecyclerView.Adapter, IReactiveObject, IViewFor<JobsViewModel>
    {
        public const int ViewTypeFooter = 2;

        /// <summary>
        /// Called without a null check in both the tap path and HandleJobCellAction, so it must be
        /// non-null; rowButtonAction below is invoked null-conditionally.
        /// </summary>
        readonly Action<JobTableCellViewModel> rowsSelectedAction;
        readonly Action<(JobCellAction Action, JobTableCellViewModel Job)> rowButtonAction;

        protected ReadOnlyObservableCollection<JobTableCellViewModel> _backingList;
        /// <summary>
        /// Gets or sets source collection for the adapter
        /// </summary>
        public ReadOnlyObservableCollection<JobTableCellViewModel> BackingList
        {
            get => _backingList;
            set => this.RaiseAndSetIfChanged(ref _backingList, value);
        }

        /// <summary>
        /// A position in BackingList, not an identifier. It is only set after that position
        /// resolves to a non-null row, and it starts at 0, so a refresh before any selection
        /// targets row 0.
        /// </summary>
        protected int _selectedItem;
        /// <summary>
        /// Gets or sets the current selected item
        /// </summary>
        public int SelectedItem
        {
            get => _selectedItem;
            set => this.RaiseAndSetIfChanged(ref _selectedItem, value);
        }

        /// <summary>
        /// Assigning an object that is not a JobsViewModel leaves ViewModel null because of the
        /// as-cast.
        /// </summary>
        object ReactiveUI.IViewFor.ViewModel { get => ViewModel; set => ViewModel = value as JobsViewModel; }
        public JobsViewModel ViewModel { get; set; }

        public JobsActivity JobsActivity { get; set; }

        /// <summary>
        /// The count is read from BackingList while notifications come from sourceList, so both
        /// must describe the same contents.
        /// </summary>
        public override int ItemCount => BackingList.Count;

        /// <summary>
        /// One-shot flag set by RefreshSelectedViewHolder and cleared by the next OnBindViewHolder.
        /// </summary>
        bool refreshingItem;
        readonly DynamicData.SourceList<JobTableCellViewModel> sourceList;
        IDisposable backingListChangeDisposable;

        /// <summary>
        /// Initializes a new instance of the <see cref="JobsAdapter"/> class.
        /// </summary>
        /// <param name="backingList">Source collection for the adapter.</param>
        /// <param name="rowsSelectedAction">Handler for selection row event</param>
        /// <param name="rowButtonAction">Handler for row action event</param>
        /// <param name="viewModel">Jobs View model</param>
        /// <param name="jobsActivity">Jobs Activity</param>
        public JobsAdapter(ReadOnlyObservableCollection<JobTableCellViewModel> backingList,
            Action<JobTableCellViewModel> rowsSelectedAction,
            Action<(JobCellAction Action, JobTableCellViewModel Job)> rowButtonAction,
            JobsViewModel viewModel,
            JobsActivity jobsActivity) : base()
        {
            this.rowsSelectedAction = rowsSelectedAction;
            this.rowButtonAction = rowButtonAction;

            this.BackingList = backingList;

            ViewModel = viewModel;
            this.JobsActivity = jobsActivity;

            // ToObservableChangeSet emits the collection's current items and then each later
            // change, which keeps the source list in step with backingList.
            sourceList = new DynamicData.SourceList<JobTableCellViewModel>(DynamicData.Binding.ObservableCollectionEx.ToObservableChangeSet(backingList));

            // RecyclerView notifications must be raised on the UI thread, hence ObserveOn before
            // each change reaches UpdateBindings.
            backingListChangeDisposable = sourceList.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .ForEachChange(UpdateBindings)
                .Subscribe();
        }

        /// <summary>
        /// This function creates new Virtualized views to add to a recycleview
        /// </summary>
        /// <param name="parent">layout widget</param>
        /// <param name="viewType">View type</param>
        /// <returns>JobViewHolder</returns>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView attaches the row itself; passing
            // parent still gives the row its layout params.
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.job_item, parent, false);

            var vh = new JobViewHolder(view);
            // ElementAtOrDefault yields null for a negative or out-of-range position, so taps on
            // rows that no longer exist change nothing.
            vh.Selected.Subscribe((item) =>
            {
                var newSelectedRow = BackingList.ElementAtOrDefault(item);
                if (newSelectedRow != null)
                {
                    SelectedItem = item;
                    this.rowsSelectedAction(newSelectedRow);
                }
            });

            return vh;
        }

        /// <summary>
        /// This function binds the content to a job viewholder inside an recycleview
        /// </summary>
        /// <param name="holder">View holder</param>
        /// <param name="position">Position of the item</param>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is JobViewHolder jobViewHolder)
            {
                // Null when position is past the end of BackingList.
                jobViewHolder.ViewModel = GetViewModelByPosition(position);
                // AdapterPosition is -1 when the holder is no longer bound; the lookup then
                // returns null and the action is dropped.
                jobViewHolder.HandleJobCellAction.RegisterHandler(context =>
                {
                    // The position is read from the holder when the action arrives.
                    HandleJobCellAction(context, jobViewHolder.AdapterPosition);
                });

                // The flag is consumed by whichever holder binds next, normally the one rebound by
                // NotifyItemChanged(SelectedItem).
                if (refreshingItem)
                {
                    jobViewHolder.Refresh.OnNext(default);
                    refreshingItem = false;
                }
            }
        }

        void HandleJobCellAction(IInteractionContext<JobCellAction, System.Reactive.Unit> context, int position)
        {
            // The output is set first so the interaction always completes, even when the row
            // lookup below fails and the method returns early.
            context.SetOutput(System.Reactive.Unit.Default);

            var job = BackingList.ElementAtOrDefault(position);
            if (job == null)
            {
                return;
            }

            // Selection moves to the acted-on row for every action, including unhandled ones in
            // the default branch.
            this.SelectedItem = position;

            switch (context.Input)
            {
                // Claim and substitute selection go to the row button handler; submitting hours and
                // viewing a counter offer are treated like a tap on the row.
                case JobCellAction.ClaimJob:
                case JobCellAction.ViewSubstituteWorkIntents:
                    rowButtonAction?.Invoke((context.Input, Job: job));
                    break;
                case JobCellAction.SubmitHours:
                    this.rowsSelectedAction(job);
                    break;
                case JobCellAction.ViewCounterOffer:
                    this.rowsSelectedAction(job);
                    break;
                default:
                    break;
            }
        }

        public void RefreshSelectedViewHolder()
        {
            // The flag must be set before NotifyItemChanged, because the rebind it triggers is
            // what reads and clears it.
            refreshingItem = true;
            NotifyItemChanged(SelectedItem);
        }

        JobTableCellViewModel GetViewModelByPosition(int position)
        {
            // Only the upper bound is checked; a negative position is left to ElementAtOrDefault,
            // which returns null.
            if (position < BackingList.Count)
            {
                return BackingList.ElementAtOrDefault(position);
            }

            return null;
        }

        void UpdateBindings(DynamicData.Change<JobTableCellViewModel> change)
        {
            // Single-item changes use Item indexes and range changes use Range. For example, an
            // AddRange at index 3 with 2 items becomes NotifyItemRangeInserted(3, 2), and Clear is
            // reported the same way as a range removal.
            switch (change.Reason)
            {
                case ListChangeReason.Add:
                    NotifyItemInserted(change.Item.CurrentIndex);
                    break;
                case ListChangeReason.Remove:
                    NotifyItemRemoved(change.Item.CurrentIndex);
                    break;
                case ListChangeReason.Moved:
                    NotifyItemMoved(change.Item.PreviousIndex, change.Item.CurrentIndex);
                    break;
                case ListChangeReason.Refresh:
                // Refresh and Replace both rebind only the one row at CurrentIndex.
                case ListChangeReason.Replace:
                    NotifyItemChanged(change.Item.CurrentIndex);
                    break;
                case ListChangeReason.AddRange:
                    NotifyItemRangeInserted(change.Range.Index, change.Range.Count);
                    break;
                case ListChangeReason.RemoveRange:
                case ListChangeReason.Clear:
                    NotifyItemRangeRemoved(change.Range.Index, change.Range.Count);
                    break;
                default:
                    break;
            }
        }

        #region IReactiveObject Implementations

        /// <summary>
        /// Raised through RaisePropertyChanging and RaisePropertyChanged, which the ReactiveUI
        /// property setters above call.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        public void RaisePropertyChanging(System.ComponentModel.PropertyChangingEventArgs args) =>
            PropertyChanging?.Invoke(this, args);

        public void RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs args) =>
            PropertyChanged?.Invoke(this, args);
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Swapping in Disposable.Empty means a second Dispose call disposes the empty
                // placeholder rather than the change subscription again.
                System.Threading.Interlocked.Exchange(ref backingListChangeDisposable, Disposable.Empty).Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
