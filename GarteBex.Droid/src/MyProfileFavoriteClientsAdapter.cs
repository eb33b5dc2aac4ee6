/*
 * Feeds a RecyclerView from a read-only observable collection of favorite client cell models,
 * turning the collection into a DynamicData change set so later changes to it reach the list. Each
 * cell it creates forwards its delete button taps to the action supplied by the owner.
 */
using System;
using System.Reactive.Linq;
using Android.Views;
using DynamicData.Binding;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace GarteBex.Droid
{
    public class MyProfileFavoriteClientsAdapter : ReactiveRecyclerViewAdapter<FavoriteClientTableCellViewModel>
  {
        readonly Action<int> deleteFavoriteClientAction;
        readonly System.Collections.ObjectModel.ReadOnlyObservableCollection<FavoriteClientTableCellViewModel> backingList;

        /// <summary>
        /// The base adapter receives the change set built from the collection, not the collection
        /// itself.
        /// </summary>
        public MyProfileFavoriteClientsAdapter(System.Collections.ObjectModel.ReadOnlyObservableCollection<FavoriteClientTableCellViewModel> backingList, Action<int> deleteFavoriteClientAction) : base(backingList.ToObservableChangeSet())
        {
            this.backingList = backingList;
            this.deleteFavoriteClientAction = deleteFavoriteClientAction;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var cell = new FavoriteClientItemViewHolder(LayoutInflater.From(parent.Context).Inflate(GarteBex.Droid.Resource.Layout.cell_favorite_client_item, parent, false));
            // The int emitted by the cell goes to the action unchanged; with a null action the
            // taps do nothing.
            cell.DeleteButtonClicked.Subscribe(i =>
            {
                deleteFavoriteClientAction?.Invoke(i);
            });
            return cell;
        }
    }
}
