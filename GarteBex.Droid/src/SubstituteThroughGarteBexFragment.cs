/*
 * Asks for a substitute found through GarteBex for one job and reports the updated job back to the
 * opener. The view model is built from the given job when the view is created. The submit button
 * runs the view model's Submit command with the current job as its parameter. Each result
 * dismisses the sheet and then goes to the callback; cancel only dismisses. All of these links
 * live inside WhenActivated and are disposed with it.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// Bottom sheet to have GarteBex look for a substitute for a job; the updated job goes back to the opener.
    /// </summary>
    public class SubstituteThroughGarteBexFragment : BaseBottomSheetDialogFragment<SubstituteThroughGarteBexViewModel>
    {
        readonly Job job;
        readonly Action<Job> onJobUpdated;

        TextView TitleTextView { get; set; }
        TextView TextTextView { get; set; }
        Button SubmitButton { get; set; }
        DefaultButton CancelButton { get; set; }

        public SubstituteThroughGarteBexFragment(Job job, Action<Job> onJobUpdated, FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
            this.job = job;
            this.onJobUpdated = onJobUpdated;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_substitute_through_gartebex, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ViewModel = new SubstituteThroughGarteBexViewModel(job);

            TitleTextView.Text = "SubstituteThroughGarteBex_TitleLabel".Translate();
            TextTextView.Text = "SubstituteThroughGarteBex_TextLabel".Translate();
            SubmitButton.Text = "SubstituteThroughGarteBex_SubmitButton".Translate();

            this.WhenActivated(d =>
            {
                // The last value of ViewModel.Job is passed as the command parameter on each tap,
                // so a job replaced on the view model is the one submitted.
                this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton, this.WhenAnyValue(v => v.ViewModel.Job)).DisposeWith(d);
                // The sheet closes before the callback runs. Without this subscription the opener
                // would never receive the updated job.
                ViewModel.Submit
                    .Subscribe(updated =>
                    {
                        Dismiss();
                        onJobUpdated(updated);
                    })
                    .DisposeWith(d);

                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }
    }
}
