/*
 * Feeds a RecyclerView from a read-only collection of branch view models. The base adapter gets
 * the collection as a change set so it can follow additions and removals, while the item count is
 * read straight from the collection.
 */
using System.Collections.ObjectModel;
using AndroidX.RecyclerView.Widget;
using Android.Content;
using Android.Views;
using DynamicData.Binding;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class BranchesAdapter : ReactiveRecyclerViewAdapter<BranchViewModel> 
    {
        public override int ItemCount => branches.Count;
        readonly ReadOnlyObservableCollection<BranchViewModel> branches;
        
        public BranchesAdapter(ReadOnlyObservableCollection<BranchViewModel> branches) 
            : base(branches.ToObservableChangeSet()) => this.branches = branches;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView attaches row views itself.
            return new BranchViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.list_item_branch, parent, false));
        }
    }
}
