/*
 * Shows skill titles in recycled item_skill rows. The adapter keeps the given list and reads each
 * title when a row is bound.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class SkillsAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// An empty list still reports one row, so a single blank row is shown. For example, 0
        /// skills give 1 item and 3 skills give 3.
        /// </summary>
        public override int ItemCount => skills.Count > 0 ? skills.Count : 1;

        private readonly List<Skill> skills;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="skills"></param>
        public SkillsAdapter(List<Skill> skills)
        {
            this.skills = skills;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_skill, parent, false);
            var holder = new SkillItemViewHolder(view);

            return holder;
        }

        /// <summary>
        /// A position past the end of the list, such as the placeholder row, gets an empty title.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((SkillItemViewHolder)holder).TitleTextView.Text = position < skills.Count ? skills[position].Title : string.Empty;
        }

        public class SkillItemViewHolder : ReactiveRecyclerViewViewHolder<ReactiveObject>
        {
            public TextView TitleTextView { get; set; }

            public SkillItemViewHolder(View itemView) : base(itemView)
            {
                // ReactiveUI's WireUpControls fills TitleTextView from the inflated layout by
                // matching the property name to a view id.
                this.WireUpControls();
            }
        }
    }
}
