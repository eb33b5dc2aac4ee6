/*
 * Wraps one Review for display as a table cell, exposing it read-only.
 */
using ReactiveUI;

namespace GarteBex.Mobile
{
    public class ReviewTableCellViewModel : ReactiveObject
    {
        public readonly Review Review;

        public ReviewTableCellViewModel(Review review) {
            this.Review = review;
        }
    }
}
