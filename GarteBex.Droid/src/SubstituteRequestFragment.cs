/*
 * Lets the user name a substitute for a job, with contact details and a remark, and send the
 * request. The job and a callback are held from the constructor; the view model is built from the
 * job only once the view exists. Labels and hints are translated once. Inside WhenActivated the
 * fields are bound both ways, the alert text one way, and the Submit command to its button, so
 * these links are disposed when the sheet deactivates. A successful Submit closes the sheet and
 * hands the job it returns to the callback.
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
    /// Bottom sheet to ask a named substitute to take over a job: the substitute's name, phone, e-mail and a reason;
    /// the updated job goes back to the opener.
    /// </summary>
    public class SubstituteRequestFragment : BaseBottomSheetDialogFragment<SubstituteRequestViewModel>
    {
        /// <summary>
        /// Kept only to build the view model in OnViewCreated.
        /// </summary>
        readonly Job job;
        /// <summary>
        /// Gets the job that Submit returns; it is called for every value Submit emits while the
        /// sheet is active.
        /// </summary>
        readonly Action<Job> onJobUpdated;

        TextView TitleTextView { get; set; }
        TextView AlertTextView { get; set; }
        EditText FirstNameEditText { get; set; }
        EditText LastNameEditText { get; set; }
        EditText PhoneNumberEditText { get; set; }
        EditText EmailAddressEditText { get; set; }
        EditText RemarkEditText { get; set; }
        Button SubmitButton { get; set; }
        DefaultButton CancelButton { get; set; }

        public SubstituteRequestFragment(Job job, Action<Job> onJobUpdated, FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
            this.job = job;
            this.onJobUpdated = onJobUpdated;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_substitute_request, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The view model is created here rather than in the constructor, so it exists before
            // the bindings below are set up.
            ViewModel = new SubstituteRequestViewModel(job);

            // These texts are set once outside WhenActivated and are not bound; they do not follow
            // a language change while the sheet is open.
            TitleTextView.Text = "SubstituteRequest_TitleLabel".Translate();
            FirstNameEditText.Hint = "SubstituteRequest_FirstNameLabel".Translate();
            LastNameEditText.Hint = "SubstituteRequest_LastNameLabel".Translate();
            PhoneNumberEditText.Hint = "SubstituteRequest_PhoneNumberLabel".Translate();
            EmailAddressEditText.Hint = "SubstituteRequest_EmailAddressLabel".Translate();
            RemarkEditText.Hint = "SubstituteRequest_RemarkLabel".Translate();
            SubmitButton.Text = "SubstituteRequest_SubmitButton".Translate();

            this.WhenActivated(d =>
            {
                this.OneWayBind(ViewModel, vm => vm.AlertMessageText, v => v.AlertTextView.Text).DisposeWith(d);
                // Two-way bindings: typing updates the view model, and values set on the view
                // model show in the fields.
                this.Bind(ViewModel, vm => vm.FirstName, v => v.FirstNameEditText.Text).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.LastName, v => v.LastNameEditText.Text).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.PhoneNumber, v => v.PhoneNumberEditText.Text).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.EmailAddress, v => v.EmailAddressEditText.Text).DisposeWith(d);
                this.Bind(ViewModel, vm => vm.Remark, v => v.RemarkEditText.Text).DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton).DisposeWith(d);
                // Subscribed separately from BindCommand so the results can be used. The sheet is
                // dismissed first, then the callback gets the updated job.
                ViewModel.Submit
                    .Subscribe(updated =>
                    {
                        Dismiss();
                        onJobUpdated(updated);
                    })
                    .DisposeWith(d);

                // Cancel closes the sheet without calling the callback.
                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }
    }
}
