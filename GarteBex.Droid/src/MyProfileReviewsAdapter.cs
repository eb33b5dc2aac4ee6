/*
 * Binds a list of review cell view models to recycled review_item rows and sends a tapped row to
 * the fragment, which opens the reviewed job's detail.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using GarteBex.Mobile;
using GarteBex.Droid.ViewHolders;

namespace GarteBex.Droid
{
    public class MyProfileReviewsAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// A null list shows no rows instead of throwing.
        /// </summary>
        public override int ItemCount => reviews?.Count ?? 0;

        private readonly MyProfileReviewsFragment fragment;
        private readonly List<ReviewTableCellViewModel> reviews;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fragment"></param>
        /// <param name="collection"></param>
        public MyProfileReviewsAdapter(MyProfileReviewsFragment fragment, List<ReviewTableCellViewModel> collection)
        {
            this.fragment = fragment;
            reviews = collection;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.review_item, parent, false);

            var holder = new ReviewItemViewHolder(view);
            // Subscribed once per created holder. Selected yields a position, which is used to
            // find the review's job id in the list and pass it to the fragment.
            holder.Selected.Subscribe(item =>
            {
                var jobId = reviews[item].Review.Job.Id;
                fragment.OpenJobDetail(jobId);
            });

            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Other holder types are left unbound.
            if (holder is ReviewItemViewHolder view)
            {
                view.ViewModel = reviews[position];
            }
        }
    }
}
