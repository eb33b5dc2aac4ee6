/*
 * Shows a pending substitute request, with the source contractor's picture, a title and text from
 * a PendingSubstituteRequestsViewModel, and a button that opens the related job. Pressing that
 * button runs the view model's ViewJob command and also starts JobDetailActivity for a result.
 * When that activity returns, its result code and intent are passed on as this activity's own
 * result and the activity finishes. The view model can also close the screen through its
 * ClosePendingSubstituteRequests interaction.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using ReactiveUI;
using Splat;
using GarteBex.Mobile;

namespace GarteBex.Droid

{
    [Activity(Theme = "@style/Theme.GarteBex.Primary")]
    public class PendingSubstituteRequestsActivity : BaseActivity<PendingSubstituteRequestsViewModel>, IEnableLogger
    {
        /// <summary>
        /// Tags the JobDetailActivity launch so OnActivityResult can recognise its reply.
        /// </summary>
        protected const int JobDetailRequestCode = 1;
        
        private ImageView ImageView { get; set; }
        private TextView TitleTextView { get; set; }
        private TextView TextTextView { get; set; }
        private Button ViewJobButton { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            SetContentView(Resource.Layout.PendingSubstituteRequestsActivity);
            this.WireUpControls();

            // The interaction handler is registered right after the view model is created, so a
            // close request raised later is answered by this activity.
            ViewModel = new PendingSubstituteRequestsViewModel();
            ViewModel.ClosePendingSubstituteRequests
                .RegisterHandler(context => ClosePendingSubstituteRequests(context));

            OnBackPressedDispatcher.DisallowBackPressed();
            
            this.WhenActivated(d =>
            {
                // Watches the whole property path, so a new request, a different contractor or a
                // changed image all reload the picture.
                this.WhenAnyValue(x => x.ViewModel.PendingSubstituteRequest.SourceContractor.Image)
                    .Subscribe(UpdateImageView)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, vm => vm.Title, v => v.TitleTextView.Text)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.Text, v => v.TextTextView.Text)
                    .DisposeWith(d);
                
                this.BindCommand(ViewModel, vm => vm.ViewJob, v => v.ViewJobButton)
                    .DisposeWith(d);
                // Runs after each ViewJob execution, so every button press opens the job detail
                // screen with the view model's current Job.
                ViewModel.ViewJob.Subscribe(_ =>
                {
                    StartActivityForResult(JobDetailActivity.CreateIntent(this, ViewModel.Job, 
                        false), JobDetailRequestCode);
                }).DisposeWith(d);
            });
        }

        protected override void OnResume()
        {
            base.OnResume();
            AnalyticsHelper.TrackScreen(Screen.PendingSubstituteRequests, ToString());
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent intent)
        {
            if (requestCode == JobDetailRequestCode)
            {
                // Passes the job detail outcome to this activity's caller unchanged; results with
                // any other request code are ignored.
                SetResult(resultCode, intent);
                SupportFinishAfterTransition();
            }
        }
        
        private void ClosePendingSubstituteRequests(IInteractionContext<Unit, Unit> interaction)
        {
            // Completes the interaction with an empty answer before the activity closes.
            interaction.SetOutput(Unit.Default);
            SupportFinishAfterTransition();
        }

        /// <summary>
        /// A null or empty URL shows the bundled placeholder; both paths scale to 320 by 320 dip
        /// and crop to a circle.
        /// </summary>
        private void UpdateImageView(string imageUrl)
        {
            if (!string.IsNullOrEmpty(imageUrl))
            {
                // A failed download is retried up to 3 times, 200 milliseconds apart.
                ImageService.Instance
                    .LoadUrl(imageUrl)
                    .DownSampleInDip(320, 320)
                    .Transform(new CircleTransformation())
                    .Retry(3, 200)
                    .Into(ImageView);
            }
            else
            {
                ImageService.Instance.LoadCompiledResource("placeholder_source_substitute")
                    .DownSampleInDip(320, 320)
                        .Transform(new CircleTransformation())
                        .Into(ImageView);
            }
        }
    }
}
