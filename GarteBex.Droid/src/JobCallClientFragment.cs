/*
 * Shows a bottom sheet dialog that offers to call a job's client, with its title, text and call
 * button label supplied by a JobCallClientViewModel built from the job and a screen intention. The
 * job and intention arrive only through the four-argument constructor and are turned into the view
 * model in OnViewCreated. Bindings and the cancel handler exist only while the fragment is
 * activated, and the screen is reported to analytics each time it resumes.
 */
using System;
using System.Reactive;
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
    public class JobCallClientFragment : BaseBottomSheetDialogFragment<JobCallClientViewModel>
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, which makes OnViewCreated dismiss
        /// the dialog.
        /// </summary>
        private Job Job;
        private CallClientScreenIntention CallClientScreenIntention;
        
        private TextView TitleTextView { get; set; }
        private TextView TextTextView { get; set; }
        private Button CallClientButton { get; set; }
        private DefaultButton CancelButton { get; set; }

        public JobCallClientFragment()
        {
        }

        public JobCallClientFragment(FragmentActivity activity, ViewGroup viewGroup, Job job, CallClientScreenIntention callClientScreenIntention) : base(activity, viewGroup)
        {
            Job = job;
            CallClientScreenIntention = callClientScreenIntention;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.QuickCloseLayout, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            
            // Without a job there is nothing to build the view model from, so the dialog closes
            // before any binding is set up.
            if (Job == null)
            {
                Dismiss();
                return;
            }

            // Created before WhenActivated runs so that every binding below has a view model to
            // read from.
            ViewModel = new JobCallClientViewModel(Job, CallClientScreenIntention);
            
            // Everything registered here is disposed through d when the fragment deactivates, so
            // handlers do not pile up across activations.
            this.WhenActivated((d) =>
            {
                this.OneWayBind(ViewModel, vm => vm.Title, v => v.TitleTextView.Text)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, vm => vm.Text, v => v.TextTextView.Text)
                    .DisposeWith(d);
                
                this.OneWayBind(ViewModel, vm => vm.CallClientButtonText, v => v.CallClientButton.Text)
                    .DisposeWith(d);

                // The call button runs the view model's CallClient command, and the command's
                // ability to execute drives whether the button is enabled.
                this.BindCommand(ViewModel, vm => vm.CallClient, v => v.CallClientButton)
                    .DisposeWith(d);
                
                // Cancel only dismisses the dialog and does not involve the view model.
                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }
        
        public override void OnResume()
        {
            base.OnResume();
            AnalyticsHelper.TrackScreen(Screen.JobCallClient, ToString());
        }
    }
}
