/*
 * Once its view exists, the sheet builds its own view model from the job and the current
 * expiration, then fills a plain vertical list from the view model's Options. A tap on a row
 * reports that row's adapter position, and the adapter turns the position into the hours at that
 * index. It passes those hours to HandleOptionPicked, which stores them on the view model, closes
 * the sheet and then calls the opener's callback. The cancel button only closes the sheet, so the
 * callback does not run.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// Bottom sheet to pick how many hours before the job's start an application cancels itself; it lists the view
    /// model's options, marks the current one, and a tap on an option sends it back and closes the sheet.
    /// </summary>
    public class JobAutoCancelExpirationFragment : BaseBottomSheetDialogFragment<JobAutoCancelExpirationViewModel>
    {
        /// <summary>
        /// These values are kept from the constructor until OnViewCreated, where they seed the view
        /// model.
        /// </summary>
        readonly Job job;
        readonly int expiration;
        /// <summary>
        /// It is called with the picked hours after Dismiss, and only on a pick, never on cancel.
        /// </summary>
        readonly Action<int> onExpirationPicked;

        TextView TitleTextView { get; set; }
        RecyclerView OptionsRecyclerView { get; set; }
        DefaultButton CancelButton { get; set; }

        public JobAutoCancelExpirationFragment(Job job, int expiration, Action<int> onExpirationPicked, FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
            this.job = job;
            this.expiration = expiration;
            this.onExpirationPicked = onExpirationPicked;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_job_auto_cancel_expiration, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The view model is created here, not in the constructor, so each new view starts from
            // the expiration that was passed in.
            ViewModel = new JobAutoCancelExpirationViewModel(job, expiration);

            TitleTextView.Text = "AutoCancelInfoModal_TitleLabel".Translate();
            OptionsRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));
            // The adapter gets HandleOptionPicked rather than the opener's callback, so a tap also
            // updates the view model and closes the sheet.
            OptionsRecyclerView.SetAdapter(new OptionsAdapter(ViewModel, HandleOptionPicked));

            this.WhenActivated(d =>
            {
                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }

        void HandleOptionPicked(int hours)
        {
            // Dismiss runs before the callback, so the sheet is already closing when the opener
            // reacts to the new hours.
            ViewModel.Expiration = hours;
            Dismiss();
            onExpirationPicked(hours);
        }

        class OptionsAdapter : RecyclerView.Adapter
        {
            readonly JobAutoCancelExpirationViewModel viewModel;
            readonly Action<int> optionPicked;

            public OptionsAdapter(JobAutoCancelExpirationViewModel viewModel, Action<int> optionPicked)
            {
                this.viewModel = viewModel;
                this.optionPicked = optionPicked;
            }

            /// <summary>
            /// The count is read straight from Options; the adapter itself raises no change
            /// notifications.
            /// </summary>
            public override int ItemCount => viewModel.Options.Count;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var holder = new OptionViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewcell_auto_cancel_expiration, parent, false));
                // This is subscribed once per holder, not on each bind. The holder emits its
                // current position, so a recycled holder picks the option it shows now. For
                // example, a tap on position 2 with options [1, 2, 4] reports 4.
                holder.Selected.Subscribe(position => optionPicked(viewModel.Options[position]));
                return holder;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var hours = viewModel.Options[position];
                var optionHolder = (OptionViewHolder)holder;
                // The text is the count followed by the singular or plural unit word; which counts
                // take the singular is up to Pluralize.
                optionHolder.TitleTextView.Text = $"{hours} {hours.Pluralize("AutoCancelInfoModal_ExpirationSingular".Translate(), "AutoCancelInfoModal_ExpirationPlural".Translate())}";
                // With Expiration 4 and options [1, 2, 4], only the third box is checked; a value
                // that is not among the options checks none.
                optionHolder.SelectedCheckBox.Checked = hours == viewModel.Expiration;
            }
        }

        class OptionViewHolder : ReactiveRecyclerViewViewHolder<ReactiveObject>
        {
            public TextView TitleTextView { get; set; }
            public CheckBox SelectedCheckBox { get; set; }

            public OptionViewHolder(View itemView) : base(itemView)
            {
                // This binds TitleTextView and SelectedCheckBox to the row layout's views with
                // matching ids.
                this.WireUpControls();
            }
        }
    }
}
