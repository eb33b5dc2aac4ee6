/*
 * Shows a bottom-sheet dialog about additional expenses for one job, where the user can call the
 * client or cancel. The job given to the constructor feeds a view model created once the view
 * exists. Activation then binds the call button to that view model and closes the dialog on
 * cancel, and each binding is disposed with the activation.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using ReactiveUI;
using Xamarin.Essentials;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class JobDeclarationAdditionalExpensesMoreInfoFragment : BaseBottomSheetDialogFragment<JobDeclarationAdditionalExpensesMoreInfoViewModel>
    {
        Button CallClientButton { get; set; }
        Button CancelButton { get; set; }

        Job Job { get; set; }

        /// <summary>
        /// Leaves Job null, so OnViewCreated dismisses the dialog straight away.
        /// </summary>
        public JobDeclarationAdditionalExpensesMoreInfoFragment()
        {
        }

        public JobDeclarationAdditionalExpensesMoreInfoFragment(FragmentActivity activity, ViewGroup viewGroup, Job job) : base(activity, viewGroup)
        {
            Job = job;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Fragment_Dialog_Declaration_AdditionalExpensesMoreInfo, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Without a job no view model can be built, so the dialog closes before any binding is
            // set up.
            if (Job == null)
            {
                Dismiss();
                return;
            }

            ViewModel = new JobDeclarationAdditionalExpensesMoreInfoViewModel(Job);

            // Registered only after ViewModel is assigned, so the bindings in OnActivated bind
            // against it.
            this.WhenActivated(this.OnActivated);
        }

        public override void OnResume()
        {
            base.OnResume();
            AnalyticsHelper.TrackScreen(Screen.JobDeclarationAdditionalExpensesMoreInfo, ToString());
        }

        void OnActivated(CompositeDisposable d)
        {
            this.OneWayBind(ViewModel, v => v.CallClientButtonText, x => x.CallClientButton.Text).DisposeWith(d);

            this.BindCommand(ViewModel, vm => vm.CallClient, v => v.CallClientButton).DisposeWith(d);

            // Disposing d detaches the Click handler.
            Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h).Subscribe(_ => this.Dismiss()).DisposeWith(d);
        }
    }
}
