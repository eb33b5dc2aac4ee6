/*
 * Shows a list of dress codes in a RecyclerView, one row per item with only its title filled in.
 * The adapter keeps the caller's list by reference, so ItemCount follows that list's current
 * count. Each row's view holder finds its TextView through ReactiveUI's WireUpControls.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace GarteBex.Droid
{
    public class DressCodesAdapter : RecyclerView.Adapter
    {
        readonly List<DressCode> dressCodes;

        public override int ItemCount => dressCodes.Count;

        public DressCodesAdapter(List<DressCode> dressCodes)
        {
            this.dressCodes = dressCodes;
        }
        
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Rows reuse the cell_review_item layout; false leaves attaching the row to the
            // RecyclerView.
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_review_item, parent, false);
            return new DressCodeItemViewHolder(itemView);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((DressCodeItemViewHolder)holder).TitleTextView.Text = dressCodes[position].Title;
        }

        public class DressCodeItemViewHolder : ReactiveRecyclerViewViewHolder<ReactiveObject>
        {
            public TextView TitleTextView { get; set; }

            public DressCodeItemViewHolder(View itemView) : base(itemView)
            {
                // Fills TitleTextView by matching the property name to a view id inside itemView.
                this.WireUpControls();
            }
        }
    }
}
