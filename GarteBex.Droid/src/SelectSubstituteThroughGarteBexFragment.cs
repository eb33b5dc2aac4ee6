/*
 * Once its view exists, the sheet makes its view model from the job and lists the view model's
 * Rows. A row's button runs SelectSubstitute with that row's work intent. Each result of
 * SelectSubstitute closes the sheet and then reports Ok under
 * JobDetailActivity.SelectSubstituteRequestCode to the completed-listener, if one is set. Cancel
 * only closes the sheet and reports nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// Bottom sheet listing who applied to substitute for a job; choosing one hands the job over, and the opener hears
    /// of it through SelectSubstituteRequestCode.
    /// </summary>
    public class SelectSubstituteThroughGarteBexFragment : BaseBottomSheetDialogFragment<SelectSubstituteThroughGarteBexViewModel>
    {
        readonly Job job;

        TextView TitleTextView { get; set; }
        TextView TextTextView { get; set; }
        RecyclerView SubstitutesRecyclerView { get; set; }
        DefaultButton CancelButton { get; set; }

        public SelectSubstituteThroughGarteBexFragment(FragmentActivity activity, ViewGroup viewGroup, Job job) : base(activity, viewGroup)
        {
            this.job = job;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_select_substitute_through_gartebex, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ViewModel = new SelectSubstituteThroughGarteBexViewModel(job);

            TitleTextView.Text = "SelectSubstituteThroughGarteBex_TitleLabel".Translate();
            TextTextView.Text = "SelectSubstituteThroughGarteBex_TextLabel".Translate();
            SubstitutesRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));
            // The adapter gets a callback instead of the command, so it needs nothing from the
            // view model beyond Rows.
            SubstitutesRecyclerView.SetAdapter(new SubstitutesAdapter(ViewModel.Rows, intent => ViewModel.InvokeCommand(ViewModel.SelectSubstitute, intent)));

            this.WhenActivated(d =>
            {
                // A failed selection yields no result, so the sheet stays open.
                ViewModel.SelectSubstitute
                    .Subscribe(_ =>
                    {
                        Dismiss();
                        // Dismiss runs first, and the report is skipped without error when no
                        // listener is set.
                        FragmentCompletedListener?.OnFragmentCompleted(JobDetailActivity.SelectSubstituteRequestCode, Result.Ok, null);
                    })
                    .DisposeWith(d);

                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }

        class SubstitutesAdapter : ReactiveRecyclerViewAdapter<SubstituteWorkIntent>
        {
            readonly ReadOnlyObservableCollection<SubstituteWorkIntent> rows;
            readonly Action<SubstituteWorkIntent> selected;

            /// <summary>
            /// The base adapter follows the collection's changes through ToObservableChangeSet, so
            /// rows added or removed later show up in the list.
            /// </summary>
            public SubstitutesAdapter(ReadOnlyObservableCollection<SubstituteWorkIntent> rows, Action<SubstituteWorkIntent> selected)
                : base(rows.ToObservableChangeSet())
            {
                this.rows = rows;
                this.selected = selected;
            }

            /// <summary>
            /// The count comes from the same collection the base observes.
            /// </summary>
            public override int ItemCount => rows.Count;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var holder = new SelectSubstituteItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_select_substitute_item, parent, false));
                // This is subscribed once per holder. The holder's stream carries the work intent
                // itself, so no position lookup is needed here.
                holder.SelectSubstituteButtonClicked.Subscribe(selected);
                return holder;
            }
        }
    }
}
