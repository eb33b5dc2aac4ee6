/*
 * Shows one substitute work intent as a row in a recycler list. The row holds the substitute
 * contractor's photo, first name with age, city, star rating, review count and completion
 * percentage. It also exposes a stream of taps on the select button. All bindings are set up once
 * in the constructor and follow the holder's ViewModel, so the row refreshes when the holder is
 * rebound to another item.
 */
using GarteBex.Mobile;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using ReactiveUI;
using ReactiveUI.AndroidX;
using System;
using System.Reactive.Linq;

namespace GarteBex.Droid
{
    public class SelectSubstituteItemViewHolder : ReactiveRecyclerViewViewHolder<SubstituteWorkIntent>
    {
        public IObservable<SubstituteWorkIntent> SelectSubstituteButtonClicked { get; }

        public ImageView ContractorImageView { get; set; }

        public TextView ContractorNameAgeTextView { get; set; }

        public TextView ContractorCityTextView { get; set; }

        public StarView StarView { get; set; }

        public TextView ContractorRatingCountTextView { get; set; }

        public TextView ContractorCompletedPercentageTextView { get; set; }

        public Button SelectSubstituteButton { get; set; }

        public SelectSubstituteItemViewHolder(View view) : base(view)
        {
            // Fills the view properties from the inflated layout; it must come first because every
            // step below dereferences those views.
            this.WireUpControls();

            // Each click emits the ViewModel bound at click time, not at construction, so a
            // recycled holder reports its current item. The click handler is attached per
            // subscriber and removed when that subscription ends.
            SelectSubstituteButtonClicked = Observable
                .FromEvent<EventHandler, SubstituteWorkIntent>(eventHandler => (sender, e) =>
                        eventHandler(ViewModel),
                h => SelectSubstituteButton.Click += h,
                h => SelectSubstituteButton.Click -= h);


            // When the contractor has no image URL, loads the bundled placeholder, downsampled to
            // 50 by 50 dip and cropped to a circle.
            this.WhenAnyValue(v => v.ViewModel.SubstituteContractor)
                .Where(contractor => contractor != null)
                .Select(contractor => contractor.Image)
                .Where(imageUrl => imageUrl == null)
                .Subscribe(imageUrl =>
                {
                    ImageService.Instance.LoadCompiledResource("placeholder_contractor")
                        .DownSampleInDip(50, 50)
                        .Transform(new CircleTransformation())
                        .Into(ContractorImageView);

                });

            // Loads the contractor's image URL into the same view at 60 by 60 dip. It shows the
            // placeholder while loading and retries up to 3 times, waiting 200 ms between tries.
            this.WhenAnyValue(v => v.ViewModel.SubstituteContractor.Image)
                .Subscribe(imageUrl =>
                {
                    ImageService.Instance.LoadUrl(imageUrl)
                                         .DownSampleInDip(60, 60)
                                         .LoadingPlaceholder("placeholder-contractor", FFImageLoading.Work.ImageSource.CompiledResource)
                                         .Transform(new CircleTransformation())
                                         .Retry(3, 200)
                                         .Into(ContractorImageView);
                });

            // The contractor's first name is followed by the age in parentheses, so an age of 34
            // ends the text with (34).
            this.OneWayBind(ViewModel, vm => vm.SubstituteContractor, v => v.ContractorNameAgeTextView.Text,
                sc => $"{sc.FirstName} ({sc.Age})");


            this.WhenAnyValue(cell => cell.ViewModel.SubstituteContractor.Address.City)
                .BindTo(this, x => x.ContractorCityTextView.Text);


            this.OneWayBind(ViewModel, vm => vm.SubstituteContractor.ReviewAverage, v => v.StarView.Value);

            // A review count of 12 is shown as (12).
            this.OneWayBind(ViewModel,vm => vm.SubstituteContractor.ReviewCount, v => v.ContractorRatingCountTextView.Text,
                reviewCount => $"({reviewCount})");

            // The completed percentage is passed to Translate together with the label key, and the
            // result becomes the displayed text.
            this.OneWayBind(ViewModel, vm => vm.SubstituteContractor.ReliabilityMetrics.CompletedPercentage, v => v.ContractorCompletedPercentageTextView.Text
                               , p => "SelectSubstituteThroughGarteBex_AttendanceRateValueLabel".Translate(p));
        }
    }
}
