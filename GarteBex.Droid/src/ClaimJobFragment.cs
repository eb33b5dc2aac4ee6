/*
 * Lets the user choose how the pay of a job is paid out and submit the claim. The view model is
 * created from the job once the view exists. While the sheet is activated, the title and the
 * guarantee text come from the view model, each radio button writes its PayoutPreference when it
 * becomes checked, and Submit runs ClaimJob. A result from ClaimJob closes the sheet and, on a
 * JobDetailActivity, that screen as well; Cancel only closes the sheet.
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
    /// Bottom sheet to claim the pay of a revoked or cancelled job: the user picks a payout preference and submits.
    /// </summary>
    public class ClaimJobFragment : BaseBottomSheetDialogFragment<ClaimJobViewModel>
    {
        readonly Job job;

        TextView TitleTextView { get; set; }
        RadioButton WithinDaysGuaranteeRadioButton { get; set; }
        TextView WithinDaysGuaranteeTextView { get; set; }
        RadioButton AfterClientPaidRadioButton { get; set; }
        Button SubmitButton { get; set; }
        DefaultButton CancelButton { get; set; }

        public ClaimJobFragment(FragmentActivity activity, ViewGroup viewGroup, Job job) : base(activity, viewGroup)
        {
            this.job = job;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_claim_job, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Built here, before WhenActivated, so the bindings below have it to read.
            ViewModel = new ClaimJobViewModel(job);

            // Only this option's label comes from a key; the guarantee option's text is bound from
            // the view model below.
            AfterClientPaidRadioButton.Text = "ClaimJob_AfterClientPaidOption".Translate();
            SubmitButton.Text = "ClaimJob_SubmitButtonText".Translate();

            this.WhenActivated(d =>
            {
                this.OneWayBind(ViewModel, vm => vm.Title, v => v.TitleTextView.Text).DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.PayoutPreferenceWithinDaysGuaranteeText, v => v.WithinDaysGuaranteeTextView.Text).DisposeWith(d);

                // Unchecking also raises CheckedChange; the IsChecked filter keeps an uncheck from
                // setting a preference. Until a button is checked, the preference keeps whatever
                // value the view model starts with.
                Observable.FromEventPattern<CompoundButton.CheckedChangeEventArgs>(h => WithinDaysGuaranteeRadioButton.CheckedChange += h, h => WithinDaysGuaranteeRadioButton.CheckedChange -= h)
                    .Where(e => e.EventArgs.IsChecked)
                    .Subscribe(_ => ViewModel.PayoutPreference = PayoutPreference.WithinDaysGuarantee)
                    .DisposeWith(d);
                Observable.FromEventPattern<CompoundButton.CheckedChangeEventArgs>(h => AfterClientPaidRadioButton.CheckedChange += h, h => AfterClientPaidRadioButton.CheckedChange -= h)
                    .Where(e => e.EventArgs.IsChecked)
                    .Subscribe(_ => ViewModel.PayoutPreference = PayoutPreference.AfterClientPaidInvoice)
                    .DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.ClaimJob, v => v.SubmitButton).DisposeWith(d);
                // A claimed job leaves the list it was opened from; the detail screen showing it closes too.
                ViewModel.ClaimJob
                    .Subscribe(_ =>
                    {
                        Dismiss();
                        // Only a JobDetailActivity host is finished. SupportFinishAfterTransition
                        // runs its shared-element exit transition first, if it has one.
                        if (FragmentActivity is JobDetailActivity jobDetailActivity)
                            jobDetailActivity.SupportFinishAfterTransition();
                    })
                    .DisposeWith(d);

                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }
    }
}
