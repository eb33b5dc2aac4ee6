using Android.Views;
using Android.Widget;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid.ViewHolders
{
    /// <summary>
    /// One review in the reviews sheet: the job it was for, the stars and the client's remark.
    /// </summary>
    public class ReviewItemViewHolder : ReactiveRecyclerViewViewHolder<ReviewTableCellViewModel>
    {
        TextView JobTitleTextView { get; set; }
        StarView StarView { get; set; }
        TextView RemarkTextView { get; set; }

        public ReviewItemViewHolder(View view) : base(view)
        {
            this.WireUpControls();

            this.OneWayBind(ViewModel, vm => vm.Review.Job.Title, vh => vh.JobTitleTextView.Text);
            this.OneWayBind(ViewModel, vm => vm.Review.RatingScore, vh => vh.StarView.Value);
            this.OneWayBind(ViewModel, vm => vm.Review.RatingRemark, vh => vh.RemarkTextView.Text);
        }
    }
}
