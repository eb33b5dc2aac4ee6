using System;
using System.Reactive.Linq;
using Android.Views;
using Android.Widget;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class FavoriteClientItemViewHolder : ReactiveRecyclerViewViewHolder<FavoriteClientTableCellViewModel>
    {
        /// <summary>
        /// Observable that notifies if the delete button stream has been clicked.
        /// </summary>
        public IObservable<int> DeleteButtonClicked { get; }

        /// <summary>
        /// company name text view
        /// </summary>
        public TextView CompanyNameTextView { get; set; }
        /// <summary>
        /// delete button view
        /// </summary>
        public ImageButton DeleteButton { get; set; }

        public FavoriteClientItemViewHolder(View view) : base(view)
        {
            // Must run before the observable and binding below, which use DeleteButton and
            // CompanyNameTextView.
            this.WireUpControls();

            DeleteButtonClicked = Observable.FromEvent<EventHandler, int>(
                eventHandler =>
                {
                    // The client id is read from the current view model at click time, so a
                    // recycled holder reports the row it is bound to now.
                    return (sender, e) => eventHandler.Invoke(ViewModel.Client.Id);
                },
                h => DeleteButton.Click += h,
                h => DeleteButton.Click -= h);

            this.OneWayBind(ViewModel, vm => vm.Client.CompanyName, vh => vh.CompanyNameTextView.Text);
        }
    }
}
