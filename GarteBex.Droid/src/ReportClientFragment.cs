/*
 * Shows a bottom sheet for reporting a client on a job. It builds a ReportClientViewModel from the
 * job, lists the view model's report options in a vertical RecyclerView, binds the remark field
 * both ways, and closes the sheet on submit or cancel. Layout setup runs in OnViewCreated, while
 * the reactive bindings are made inside WhenActivated so they are disposed when the view
 * deactivates.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Button;
using Google.Android.Material.TextField;
using ReactiveUI;
using GarteBex.Mobile;
using Color = Android.Graphics.Color;

namespace GarteBex.Droid
{
    public class ReportClientFragment : BaseBottomSheetDialogFragment<ReportClientViewModel>
    {
        private readonly Job Job;
        protected ReportOptionsAdapter _reportOptionsAdapter;
        public ReportOptionsAdapter ReportOptionsAdapter
        {
            get => _reportOptionsAdapter;
            // Raises a property change, so replacing the adapter inside the Rows pipeline is
            // observable like any other property.
            set => this.RaiseAndSetIfChanged(ref _reportOptionsAdapter, value);
        }

        private DefaultEditText RemarkEditText { get; set; }
        private RecyclerView ReportOptionsRecyclerView { get; set; }
        private DefaultButton SubmitButton { get; set; }
        private DefaultButton CancelButton { get; set; }


        /// <summary>
        /// Parameterless constructor leaves Job null, so OnViewCreated dismisses the sheet.
        /// </summary>
        public ReportClientFragment()
        {
        }

        public ReportClientFragment(Job job, FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
            Job = job;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_report_client, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Without a job there is nothing to report, so the sheet closes before any view model
            // or binding is created.
            if (Job == null)
            {
                Dismiss();
                return;
            }

            ViewModel = new ReportClientViewModel(Job);
            ReportOptionsRecyclerView.SetLayoutManager(new NonPredictiveLayoutManager(Activity, LinearLayoutManager.Vertical, false));

            ReportOptionsRecyclerView.NestedScrollingEnabled = false;

            // Dividers between option rows are a flat ColorDrawable in the greyLighter color
            // resource.
            var dividerItemDecoration = new DividerItemDecoration(ReportOptionsRecyclerView.Context,
                DividerItemDecoration.Vertical)
            {
                Drawable = new ColorDrawable(new Color(ContextCompat.GetColor(Activity, Resource.Color.greyLighter)))
            };
            ReportOptionsRecyclerView.AddItemDecoration(dividerItemDecoration);


            this.WhenActivated(d =>
            {
                // Each non-null Rows value builds a new adapter, stores it in ReportOptionsAdapter
                // and attaches it to the list. A null Rows value is filtered out and leaves the
                // previous adapter in place.
                this
                    .WhenAnyValue(f => f.ViewModel.Rows)
                    .Where(rows => rows != null)
                    .Select(rows => ReportOptionsAdapter = new ReportOptionsAdapter(rows))
                    .Subscribe(adapter => ReportOptionsRecyclerView.SetAdapter(adapter))
                    .DisposeWith(d);

                // The Submit button only starts the ReportClient command; closing the sheet is
                // handled by the subscription below.
                this.BindCommand(ViewModel, vm => vm.ReportClient, v => v.SubmitButton).DisposeWith(d);

                // Each value the ReportClient command emits, one per completed execution,
                // dismisses the sheet.
                ViewModel.ReportClient.Subscribe(_ => Dismiss()).DisposeWith(d);
                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss()).DisposeWith(d);
                // Remark is bound both ways, so the text typed in the field reaches the view model
                // used for the report.
                this.Bind(ViewModel, vm => vm.Remark, v => v.RemarkEditText.Text).DisposeWith(d);
            });
        }

    }
}
