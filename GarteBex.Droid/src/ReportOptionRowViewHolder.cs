/*
 * Shows one report option row. The title text comes from the view model's ReportOption, and the
 * Selected flag chooses a checked or unchecked radio icon drawn at the start of the title.
 */
using System;
using System.Reactive.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class ReportOptionRowViewHolder :
    ReactiveRecyclerViewViewHolder<ReportOptionRowViewModel>
    {
        public Android.Widget.TextView TitleTextView { get; set; }

        public ReportOptionRowViewHolder(View view) : base(view)
        {
            this.WireUpControls();
            
            
            this.OneWayBind(ViewModel, vm => vm.ReportOption.Title, v => v.TitleTextView.Text);
            
            // Only the start (left) compound drawable is set; the zeros leave top, right and
            // bottom empty.
            this.WhenAnyValue(v => v.ViewModel.Selected)
                .Select(s => s ? Resource.Drawable.ic_selected_radio : Resource.Drawable.ic_unselected_radio)
                .Subscribe(d => TitleTextView.SetCompoundDrawablesWithIntrinsicBounds(d, 0, 0, 0));
        }
        
    }
}
