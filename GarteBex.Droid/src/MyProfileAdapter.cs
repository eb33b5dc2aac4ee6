/*
 * Feeds a RecyclerView from a read-only observable collection of profile rows. The collection is
 * turned into a change set, so the base adapter follows additions and removals. Each new view
 * holder's click stream goes to the callback passed to the constructor, which receives the clicked
 * row's view model.
 */
using System;
using System.Collections.ObjectModel;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;
using DynamicData.Binding;

namespace GarteBex.Droid
{
    /// <summary>
    /// reactive table view adapter for profiles
    /// </summary>
    public class MyProfileAdapter : ReactiveRecyclerViewAdapter<MyProfileRowViewModel>
    {
        readonly Action<MyProfileRowViewModel> rowSelectedAction;
        readonly ReadOnlyObservableCollection<MyProfileRowViewModel> backingList;

        public MyProfileAdapter(ReadOnlyObservableCollection<MyProfileRowViewModel> backingList,
            Action<MyProfileRowViewModel> rowSelectedAction)
            : base(backingList.ToObservableChangeSet())
        {
            this.backingList = backingList;
            this.rowSelectedAction = rowSelectedAction;
        }

        /// <summary>
        /// creates the view holder for this adapter
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflated with attachToRoot false because the RecyclerView attaches the row view
            // itself.
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.myprofilelistview_row, parent, false);
            var themeHolder = new MyProfileRowViewHolder(view);

            themeHolder.ItemClicked
                .Subscribe(i =>
                {
                    // Null-conditional call: with a null callback, clicks do nothing.
                    rowSelectedAction?.Invoke(i); });

            return themeHolder;
        }
    }
}
