/*
 * Binds one quick-filter row. The title text follows the view model. Each tap on the row root
 * flips the view model's Selected flag, and the Selected observer then swaps the row background,
 * so a tap reaches the screen through the view model rather than directly.
 */
using System;
using System.Reactive.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class QuickFilterViewHolder :
        ReactiveRecyclerViewViewHolder<QuickFilterViewModel>
    {
        public LinearLayout LayoutRoot { get; set; }
        public Android.Widget.TextView TitleTextView { get; set; }

        public QuickFilterViewHolder(View itemView) : base(itemView)
        {
            // WireUpControls must run before the bindings below, because they read LayoutRoot and
            // TitleTextView.
            this.WireUpControls();
            this.WhenAnyValue(vh => vh.ViewModel.Title).BindTo(this,
                cell => cell.TitleTextView.Text);

            this.WhenAnyValue(vh => vh.ViewModel.Selected).Subscribe(HandleSelected);

            Observable.FromEventPattern(h => LayoutRoot.Click += h, h => LayoutRoot.Click -= h).Subscribe(_ =>
            {
                ViewModel.Selected = !ViewModel.Selected;
            });
        }

        void HandleSelected(bool selected)
        {
            // A true Selected shows background_quick_filter, and false shows
            // background_quick_filter_inverse.
            LayoutRoot.SetBackgroundResource(selected ? Resource.Drawable.background_quick_filter : Resource.Drawable.background_quick_filter_inverse);
        }
    }
}
