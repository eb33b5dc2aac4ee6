/*
 * A bottom sheet listing the user's reviews. OnViewCreated creates the view model and a vertical
 * list layout. While the fragment is active, it binds the title, builds the adapter once reviews
 * first arrive, and dismisses the sheet on the close button. Every subscription is disposed when
 * the fragment deactivates. OpenJobDetail gives a job id to the shared JobsManager and restarts
 * JobsActivity in a fresh task.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace GarteBex.Droid
{
    public class MyProfileReviewsFragment : BaseBottomSheetDialogFragment<MyProfileReviewsViewModel>
    {
        MyProfileReviewsAdapter Adapter { get; set; }
        RecyclerView RecyclerView { get; set; }
        TextView ReviewTitleTextView { get; set; }
        DefaultButton CloseButton { get; set; }

        public MyProfileReviewsFragment() { }

        public MyProfileReviewsFragment(AndroidX.Fragment.App.FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.modal_reviews, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // A new view model is made on every view creation, and it is set before WhenActivated
            // so the bindings observe it.
            ViewModel = new MyProfileReviewsViewModel();
            RecyclerView.SetLayoutManager(new LinearLayoutManager(this.Context, RecyclerView.Vertical, false));

            this.WhenActivated(d => 
            {
                this.OneWayBind(ViewModel, vm => vm.Title, v => v.ReviewTitleTextView.Text)
                    .DisposeWith(d);

                // The adapter is built only once, so later Reviews values are ignored while
                // Adapter is set.
                this.WhenAnyValue(v => v.ViewModel.Reviews)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(reviews => reviews is not null)
                    .Where(reviews => Adapter is null)
                    .Select(reviews => Adapter = new MyProfileReviewsAdapter(this, reviews))
                    .Subscribe(adapter => RecyclerView.SetAdapter(adapter))
                    .DisposeWith(d);

                Observable.FromEventPattern(h => CloseButton.Click += h, h => CloseButton.Click -= h)
                    .Subscribe(_ => this.Dismiss())
                    .DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();
            AnalyticsHelper.TrackScreen(Screen.MyProfileReviews, this.ToString());
        }

        public void OpenJobDetail(int jobId)
        {
            // The job id goes through the shared JobsManager rather than the intent, and it is set
            // before the activity starts.
            JobsManager.Instance.BranchJobId = jobId;
            var intent = new Intent(FragmentActivity, typeof(JobsActivity));
            // These flags clear the existing task so JobsActivity becomes its new root; the host
            // activity is then finished.
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.ClearTask);
            StartActivity(intent);
            FragmentActivity.SupportFinishAfterTransition();
        }
    }
}
