/*
 * Shows a job's submitted declaration (start, end, break and total times, additional expenses,
 * client remark) and lets the user accept it or decline it. The job arrives as a JSON string extra
 * built by CreateIntent and is deserialized lazily by the Job property, whose result OnCreate
 * hands to a new view model. All bindings and click subscriptions are created inside WhenActivated
 * and disposed when the activity deactivates. Accepting runs the view model's AcceptDeclaration
 * command and closes the screen after it emits, while declining opens a JobCallClientFragment
 * instead. The back button and any options menu item also close the screen.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using FFImageLoading;
using FFImageLoading.Transformations;
using Pririrex.Xamarin.Text.Droid;
using Newtonsoft.Json;
using ReactiveUI;
using ReactiveUI.AndroidX;
using Splat;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    [Activity(
        Theme = "@style/Theme.GarteBex.StatusBar",
        WindowSoftInputMode = SoftInput.AdjustResize
    )]
    public class JobCheckDeclarationActivity : BaseJobActivity<JobCheckDeclarationViewModel>
    {
        /// <summary>
        /// Intent extra key shared by CreateIntent, which writes it, and the Job property, which
        /// reads it.
        /// </summary>
        protected const string JobExtra = "job";

        /// <summary>
        /// Null until the Job property is first read, then holds the deserialized job for later
        /// reads.
        /// </summary>
        protected Job _job;

        ImageView HeaderImageView { get; set; }

        View HeaderImageGradientView { get; set; }

        ImageButton BackButton { get; set; }

        TextView StatusTextView { get; set; }

        TextView ClientRemarkTextView { get; set; }

        TextView ClientCompanyNameTextView { get; set; }

        TextView TitleTextView { get; set; }

        TextView DateTextView { get; set; }

        TextView TimeTextView { get; set; }

        TextView ShiftIndicatorTextView { get; set; }

        TextView LocationTextView { get; set; }

        TextView HourlyRateTextView { get; set; }

        TextView CounterproposalTitleTextView { get; set; }

        TextView StartedAtTextView { get; set; }

        TextView EndedAtTextView { get; set; }

        TextView BreakDurationTextView { get; set; }

        TextView TotalDurationTextView { get; set; }

        LinearLayout AdditionalExpensesLinearLayout { get; set; }

        DefaultTextView AdditionalExpensesAmountTitleTextView { get; set; }

        TextView AdditionalExpensesAmountTextView { get; set; }

        DefaultButton AcceptButton { get; set; }

        DefaultButton DeclineButton { get; set; }

        /// <summary>
        /// Deserializes only on the first read because ??= stores the result. If the extra is
        /// absent, an ArgumentNullException naming the "job" parameter is thrown instead.
        /// </summary>
        Job Job =>
            _job ??= JsonConvert.DeserializeObject<Job>(
                Intent.GetStringExtra(JobExtra) ?? throw new ArgumentNullException(JobExtra, "You should pass a Job Extra"));

        /// <summary>
        /// The job travels as a JSON string so it can pass through the Intent, and the Job property
        /// turns it back into an object with the same key.
        /// </summary>
        public static Intent CreateIntent(Context context, Job job)
        {
            return new Intent(context, typeof(JobCheckDeclarationActivity))
                .PutExtra(JobExtra, JsonConvert.SerializeObject(job));
        }

        protected override void OnCreate(Android.OS.Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_job_check_declaration);

            // Fills the view properties from the inflated layout, which is why it must follow
            // SetContentView. The gradient view is then assigned explicitly from its own resource
            // id.
            this.WireUpControls();

            HeaderImageGradientView = FindViewById<View>(Resource.Id.activity_job_overview_header_image_gradient)!;

            // The view model must exist before activation, because every binding below reads from
            // ViewModel.
            ViewModel = new JobCheckDeclarationViewModel(Job);

            // Invisible hides the indicator but keeps its layout space, whereas Gone would let
            // neighbouring views shift.
            ShiftIndicatorTextView.Visibility = ViewStates.Invisible;

            // Restyles the title's existing text, applying a size-10 text appearance tied to the
            // translated VAT note.
            AdditionalExpensesAmountTitleTextView.SetStyledText(TextStyler.StyleText(AdditionalExpensesAmountTitleTextView.Text)
                .WithTextAppearance(new TextAppearanceStyle { TextSize = 10 },
                    "Declaration_AdditionalExpensesVat".Translate()));

            this.WhenActivated(d =>
            {
                // Fires with the current client and again on every change to Job.Client, reloading
                // the header image each time.
                this.WhenAnyValue(v => v.ViewModel.Job.Client)
                    .Subscribe(UpdateHeaderImageView)
                    .DisposeWith(d);

                // The remove lambda detaches the click handler when the subscription is disposed
                // on deactivation.
                Observable.FromEventPattern(
                        h => BackButton.Click += h,
                        h => BackButton.Click -= h)
                    .Subscribe(_ => SupportFinishAfterTransition())
                    .DisposeWith(d);

                this.OneWayBind(
                        ViewModel,
                        vm => vm.Job.JobStatusString,
                        v => v.StatusTextView.Text
                    )
                    .DisposeWith(d);

                // With no declaration, the null-conditional yields null, so the remark text
                // becomes empty.
                this.OneWayBind(
                        ViewModel,
                        vm => vm.Job.Declaration,
                        v => v.ClientRemarkTextView.Text,
                        declaration => declaration?.ClientRemark
                    )
                    .DisposeWith(d);

                this.OneWayBind(
                        ViewModel,
                        vm => vm.Job.Client.CompanyName,
                        v => v.ClientCompanyNameTextView.Text
                    )
                    .DisposeWith(d);

                this.OneWayBind(
                        ViewModel,
                        vm => vm.Job.Title,
                        v => v.TitleTextView.Text
                    )
                    .DisposeWith(d);

                this.OneWayBind(
                        ViewModel,
                        vm => vm.Job.DateString,
                        v => v.DateTextView.Text
                    )
                    .DisposeWith(d);

                this.OneWayBind(
                        ViewModel,
                        vm => vm.Job.TimeRangeString,
                        v => v.TimeTextView.Text
                    )
                    .DisposeWith(d);

                this.OneWayBind(
                        ViewModel,
                        vm => vm.Job.Address.City,
                        v => v.LocationTextView.Text
                    )
                    .DisposeWith(d);

                this.OneWayBind(
                        ViewModel,
                        vm => vm.Job.HourlyRateStringShort,
                        v => v.HourlyRateTextView.Text
                    )
                    .DisposeWith(d);

                this.OneWayBind(
                        ViewModel,
                        vm => vm.CounterproposalTitle,
                        v => v.CounterproposalTitleTextView.Text
                    )
                    .DisposeWith(d);

                this.OneWayBind(
                        ViewModel,
                        vm => vm.StartedAtString,
                        v => v.StartedAtTextView.Text
                    )
                    .DisposeWith(d);

                this.OneWayBind(
                        ViewModel,
                        vm => vm.EndedAtString,
                        v => v.EndedAtTextView.Text
                    )
                    .DisposeWith(d);

                this.OneWayBind(
                        ViewModel,
                        vm => vm.BreakDurationString,
                        v => v.BreakDurationTextView.Text
                    )
                    .DisposeWith(d);

                this.OneWayBind(
                        ViewModel,
                        vm => vm.TotalDurationString,
                        v => v.TotalDurationTextView.Text
                    )
                    .DisposeWith(d);

                // Gone removes the expenses block from layout entirely when the view model says it
                // should not show.
                this.OneWayBind(
                        ViewModel,
                        vm => vm.ShowAdditionalExpensesWrapper,
                        v => v.AdditionalExpensesLinearLayout.Visibility,
                        show => show ? ViewStates.Visible : ViewStates.Gone
                    )
                    .DisposeWith(d);

                // Yields null text when either the declaration or its AdditionalExpenses is null.
                // Otherwise it formats the amount as a price.
                this.OneWayBind(
                        ViewModel,
                        vm => vm.Job.Declaration,
                        v => v.AdditionalExpensesAmountTextView.Text,
                        declaration => declaration?.AdditionalExpenses?.Amount.ToFormattedPrice()
                    )
                    .DisposeWith(d);

                // Clicking the button executes the command, and the button's enabled state follows
                // the command's ability to execute.
                this.BindCommand(
                        ViewModel,
                        vm => vm.AcceptDeclaration,
                        view => view.AcceptButton
                    )
                    .DisposeWith(d);

                Observable.FromEventPattern(
                        h => DeclineButton.Click += h,
                        h => DeclineButton.Click -= h)
                    .Subscribe(_ => HandleDeclineButtonClicked())
                    .DisposeWith(d);

                // A ReactiveCommand emits only after an execution succeeds, so the screen closes
                // only on a successful accept.
                ViewModel.AcceptDeclaration
                    .Subscribe(_ => SupportFinishAfterTransition())
                    .DisposeWith(d);
            });
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Runs on every resume, so returning to this screen from the call-client dialog or
            // another activity is tracked again.
            AnalyticsHelper.TrackScreen(Mobile.Screen.JobCheckDeclaration, ToString());
        }

        /// <summary>
        /// Treats every menu item, including the up/home button, as a request to close, and returns
        /// true to mark it handled.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            SupportFinishAfterTransition();

            return true;
        }

        /// <summary>
        /// The gradient overlay is shown only over a client-supplied image and is hidden over the
        /// built-in backgrounds.
        /// </summary>
        void UpdateHeaderImageView(Client client)
        {
            HeaderImageGradientView.Visibility = client.IsDefaultBackgroundImage ? ViewStates.Invisible : ViewStates.Visible;

            if (!client.IsDefaultBackgroundImage)
            {
                // Remote images are downsampled to 375 by 240 dip and retried up to 3 times, 200
                // ms apart, on failure.
                ImageService.Instance
                    .LoadUrl(client.BackgroundImage)
                    .DownSampleInDip(375, 240)
                    .Retry(3, 200)
                    .Into(HeaderImageView);
            }
            else
            {
                // Without a custom image, the bundled background depends on
                // HighlightedJobsEnabled: "boomerang_background" when it is true, otherwise
                // "job_default_background".
                ImageService.Instance
                    .LoadCompiledResource(client.HighlightedJobsEnabled ? "boomerang_background" : "job_default_background")
                    .DownSampleInDip(375, 240)
                    .Into(HeaderImageView);
            }
        }

        void HandleDeclineButtonClicked()
        {
            // Declining does not call the view model. It opens a call-client dialog with the
            // RejectCounterOffer intention, so the user can reach the client.
            var callClientFragment = new JobCallClientFragment(this, null, Job, CallClientScreenIntention.RejectCounterOffer);
            callClientFragment.Show(SupportFragmentManager, callClientFragment.Tag);
        }
    }
}
