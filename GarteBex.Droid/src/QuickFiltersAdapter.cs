/*
 * Feeds quick-filter view models to a RecyclerView. The base adapter tracks the collection through
 * a DynamicData change set, and each row inflates the quick-filter cell layout into its own
 * QuickFilterViewHolder.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class QuickFiltersAdapter : ReactiveRecyclerViewAdapter<QuickFilterViewModel>
    {
        private readonly System.Collections.ObjectModel.ReadOnlyObservableCollection<QuickFilterViewModel> quickFilters;

        /// <summary>
        /// The item count is read straight from the collection passed to the constructor.
        /// </summary>
        public override int ItemCount => quickFilters.Count;

        public QuickFiltersAdapter(System.Collections.ObjectModel.ReadOnlyObservableCollection<QuickFilterViewModel> quickFilters) : base(quickFilters.ToObservableChangeSet())
        {
            this.quickFilters = quickFilters;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewcell_quick_filter, parent, false);

            return new QuickFilterViewHolder(itemView);
        }
    }
}
