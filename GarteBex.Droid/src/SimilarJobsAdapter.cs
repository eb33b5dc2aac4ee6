/*
 * Binds job cell view models to the rows of a similar-jobs list and watches the collection as a
 * change set. Each view holder reports a selected position. That position is looked up in the same
 * collection, and the matching job is passed to the selection callback.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using DynamicData.Binding;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class SimilarJobsAdapter : ReactiveRecyclerViewAdapter<JobTableCellViewModel>
    {
        readonly ReadOnlyObservableCollection<JobTableCellViewModel> backingList;
        readonly System.Action<JobTableCellViewModel> rowsSelectedAction;

        public SimilarJobsAdapter(ReadOnlyObservableCollection<JobTableCellViewModel> backingList, System.Action<JobTableCellViewModel> rowsSelectedAction) : base(backingList.ToObservableChangeSet())
        {
            this.backingList = backingList;
            this.rowsSelectedAction = rowsSelectedAction;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.similarjoblist_row, parent, false);

            var itemViewHolder = new SimilarJobsItemViewHolder(view);

            itemViewHolder.Selected.Subscribe(item =>
            {
                // ElementAtOrDefault returns null for a position outside the list, such as index 5
                // in a 3-item list, so a stale position is skipped rather than throwing.
                var job = backingList.ElementAtOrDefault(item);

                if (job != null)
                {
                    rowsSelectedAction.Invoke(job);
                }
            });

            return itemViewHolder;
        }
    }
}
