/*
 * A list cell for a branch view model: the title text is bound from the view model itself, the row
 * background and title colour follow the model's Selected flag, and each tap on the row flips that
 * flag. Selection lives in the view model, so the tap handler and the restyling stay in step
 * through it.
 */
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using LinearLayout = Android.Widget.LinearLayout;
using TextView = Android.Widget.TextView;
using ContextCompat = AndroidX.Core.Content.ContextCompat;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using ReactiveUI.Validation.Helpers;
using EventHandler = System.EventHandler;

namespace GarteBex.Droid
{
    public class BranchViewHolder : ReactiveRecyclerViewViewHolder<BranchViewModel>
    {
        public LinearLayout LayoutRoot { get; set; }
        public TextView TitleTextView { get; set; }
        public BranchViewHolder(View itemView) : base(itemView)
        {
            // Must run before the subscriptions below, which use LayoutRoot and TitleTextView and
            // need them looked up from the item view first.
            this.WireUpControls();

            this.WhenAnyValue(vh => vh.ViewModel)
                .BindTo(this, cell => cell.TitleTextView.Text);

            this.WhenAnyValue(vh => vh.ViewModel.Selected)
                .Subscribe(HandleSelected);

            // A tap only toggles Selected; the Selected subscription above then repaints the row.
            Observable.FromEventPattern(h => LayoutRoot.Click += h, h => LayoutRoot.Click -= h)
                .Subscribe(_ => ViewModel.Selected = !ViewModel.Selected);
        }

        void HandleSelected(bool selected)
        {
            LayoutRoot.SetBackgroundResource(selected ? Resource.Drawable.cell_highlight : Resource.Drawable.cell_normal);
            // The colour is resolved against the current activity from the CurrentActivity plugin,
            // not the item view's own context.
            TitleTextView.SetTextColor(new Color(ContextCompat.GetColor(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, selected ? Resource.Color.primary_red : Resource.Color.primary_text_color)));
        }
    }
}
