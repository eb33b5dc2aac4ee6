using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.Views;
using Android.Widget;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// View holder for a field on the my profile screen.
    /// </summary>
    public class MyProfileRowViewHolder : ReactiveRecyclerViewViewHolder<MyProfileRowViewModel>
    {
        /// <summary>
        /// Observable that notifies when this view item has been clicked
        /// </summary>
        public IObservable<MyProfileRowViewModel> ItemClicked { get; }
		

        /// <summary>
        /// title button view
        /// </summary>
        public Button TitleButton { get; set; }

        public MyProfileRowViewHolder(View view) : base(view)
        {
            // Fills TitleButton from the layout; the event hooks and binding below rely on it.
            this.WireUpControls();

            ItemClicked = Observable.FromEvent<EventHandler, MyProfileRowViewModel>(
                eventHandler =>
                {
                    // Emits the view model bound at click time, which changes as the holder is
                    // recycled.
                    return (sender, e) => eventHandler.Invoke(ViewModel);
                },
                h => TitleButton.Click += h,
                h => TitleButton.Click -= h);

            this.OneWayBind(ViewModel, vm => vm.Title, vh => vh.TitleButton.Text);
        }
    }
}
