/*
 * Lists report option view models in a RecyclerView. The base adapter follows the collection
 * through a DynamicData change set, and each created holder gets a handler that marks its row
 * selected when it is tapped.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class ReportOptionsAdapter : ReactiveRecyclerViewAdapter<ReportOptionRowViewModel>
    {
        private readonly System.Collections.ObjectModel.ReadOnlyObservableCollection<ReportOptionRowViewModel> backingList;

        public ReportOptionsAdapter(System.Collections.ObjectModel.ReadOnlyObservableCollection<ReportOptionRowViewModel> backingList) : base(backingList.ToObservableChangeSet())
        {
            this.backingList = backingList;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewcell_client_report_row, parent, false);

            var vh = new ReportOptionRowViewHolder(itemView);

            // Selected emits when the row is clicked. The handler only ever turns selection on, so
            // tapping a row that is already selected changes nothing.
            vh.Selected.Subscribe(item =>
            {
                if (!vh.ViewModel.Selected)
                {
                    // Negating false gives true, so this step always sets Selected to true.
                    vh.ViewModel.Selected = !vh.ViewModel.Selected;
                }
            });
            return vh;
        }
    }
}
