/*
 * Binds a job cell view model's job details to the views of one similar-jobs list item. The
 * constructor wires up the controls, then shares a single stream of non-null view models among the
 * text bindings, the shift indicator's visibility and the background image handler. Connect runs
 * last, after every subscriber is attached. The image handler either clears the image view or
 * loads the client's background image URL into it.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class SimilarJobsItemViewHolder : ReactiveRecyclerViewViewHolder<JobTableCellViewModel>
    {
        ImageView ClientBackgroundImageView { get; set; }
        TextView ClientTextView { get; set; }
        TextView TitleTextView { get; set; }
        TextView DateTextView { get; set; }
        TextView TimeTextView { get; set; }
        TextView ShiftIndicatorTextView { get; set; }
        TextView LocationTextView { get; set; }
        TextView HourlyRateTextView { get; set; }

        public SimilarJobsItemViewHolder(View itemView) : base(itemView)
        {
            this.WireUpControls();

            // Publish gives all the bindings below one shared subscription to view model changes,
            // and no values flow until Connect is called.
            var vmReady = this.WhenAnyValue(vh => vh.ViewModel).Where(vm => vm != null).Publish();
            vmReady.Select(vm => vm.Job.Client).Subscribe(HandleClientBackgroundImage);
            vmReady.Select(vm => vm.Job.Client.CompanyName).BindTo(this, vh => vh.ClientTextView.Text);
            vmReady.Select(vm => vm.Job.Title).BindTo(this, vh => vh.TitleTextView.Text);
            vmReady.Select(vm => vm.Job.DateString).BindTo(this, vh => vh.DateTextView.Text);
            vmReady.Select(vm => vm.Job.TimeRangeString).BindTo(this, vh => vh.TimeTextView.Text);
            // Invisible hides the indicator but keeps its space in the layout, so the other views
            // do not shift when there are no additional shifts.
            vmReady.Select(vm => vm.Job.HasAdditionalShifts).Select(s => s ? ViewStates.Visible : ViewStates.Invisible).Subscribe(visibility =>
            {
                ShiftIndicatorTextView.Visibility = visibility;
            });
            vmReady.Select(vm => vm.Job.AdditionalShiftsButtonText).BindTo(this, vh => vh.ShiftIndicatorTextView.Text);
            // Address may be null, and then null is bound to the location text.
            vmReady.Select(vm => vm.Job.Address?.City).BindTo(this, vh => vh.LocationTextView.Text);
            vmReady.Select(vm => vm.Job.HourlyRateStringShort).BindTo(this, vh => vh.HourlyRateTextView.Text);
            // This must come after every subscription above, because a subscriber added later
            // would miss the view model that has already been emitted.
            vmReady.Connect();
        }

        void HandleClientBackgroundImage(Client client)
        {
            // Clearing the drawable stops a recycled holder from still showing the previous job's
            // image.
            if (client.IsDefaultBackgroundImage || string.IsNullOrWhiteSpace(client.BackgroundImage))
            {
                ClientBackgroundImageView.SetImageDrawable(null);
                return;
            }

            // The image is downsampled to a height of 120 dip, and a failed load is retried up to
            // three times, 200 ms apart.
            ImageService.Instance.LoadUrl(client.BackgroundImage)
                .DownSampleInDip(height: 120)
                .Retry(3, 200)
                .Into(ClientBackgroundImageView);
        }
    }
}
