/*
 * Cancels a job from a bottom sheet. The view model is built from the job when the view is
 * created, the fixed labels are filled from translation keys, and the bindings live only while the
 * sheet is activated. The remark is bound both ways to the edit text, and two extra buttons run
 * the view model's OpenTouchpoint and OpenCommunity commands. When CancelJob produces a result the
 * sheet closes and then onCancelled runs; the Cancel button only closes the sheet.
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
    /// Bottom sheet to cancel a job or withdraw an application, with a remark (required once the job is ready for
    /// execution); a cancelled job calls back the opener.
    /// </summary>
    public class CancelJobFragment : BaseBottomSheetDialogFragment<CancelJobViewModel>
    {
        readonly Job job;
        /// <summary>
        /// May be null; it is called with ?. below.
        /// </summary>
        readonly Action onCancelled;

        TextView TitleTextView { get; set; }
        TextView WarningTextView { get; set; }
        TextView CancellationPeriodExpiredTextView { get; set; }
        TextView RemarkTitleTextView { get; set; }
        EditText RemarkEditText { get; set; }
        DefaultButton TouchpointButton { get; set; }
        DefaultButton CommunityButton { get; set; }
        Button SubmitButton { get; set; }
        DefaultButton CancelButton { get; set; }

        public CancelJobFragment(FragmentActivity activity, ViewGroup viewGroup, Job job, Action onCancelled) : base(activity, viewGroup)
        {
            this.job = job;
            this.onCancelled = onCancelled;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_cancel_job, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A new view model on each view creation, so a recreated view starts from the job as
            // passed in.
            ViewModel = new CancelJobViewModel(job);

            TitleTextView.Text = "CancelJob_TitleLabel".Translate();
            WarningTextView.Text = "CancelJob_WarningMessage".Translate();
            CancellationPeriodExpiredTextView.Text = "CancelJob_CancellationPeriodExpiredText".Translate();
            RemarkTitleTextView.Text = "CancelJob_RemarkTitleLabel".Translate();
            RemarkEditText.Hint = "CancelJob_RemarkPlaceholder".Translate();
            SubmitButton.Text = "CancelJob_SubmitButton".Translate();

            this.WhenActivated(d =>
            {
                // Gone rather than Invisible, so hidden notes and buttons take no room in the
                // sheet.
                this.OneWayBind(ViewModel, vm => vm.ShowCancellationPeriodExpired, v => v.CancellationPeriodExpiredTextView.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.ShowTouchpointView, v => v.TouchpointButton.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.Remark, v => v.RemarkEditText.Text).DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.OpenTouchpoint, v => v.TouchpointButton).DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.OpenCommunity, v => v.CommunityButton).DisposeWith(d);
                // The third argument is the parameter passed to CancelJob on each tap: the Job the
                // view model holds at that moment.
                this.BindCommand(ViewModel, vm => vm.CancelJob, v => v.SubmitButton, this.WhenAnyValue(v => v.ViewModel.Job)).DisposeWith(d);
                // The command's results arrive here, and its errors do not. Dismiss comes before
                // the callback, so the sheet is already closing when the opener reacts.
                ViewModel.CancelJob
                    .Subscribe(_ =>
                    {
                        Dismiss();
                        onCancelled?.Invoke();
                    })
                    .DisposeWith(d);

                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }
    }
}
