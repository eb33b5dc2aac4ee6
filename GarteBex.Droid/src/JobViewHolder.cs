/*
 * Each row binds its labels and action area from the view model when one is assigned, and again
 * whenever Refresh fires, so a changed job can be redrawn without a new view model. The whole
 * action area is hidden when there is no action title, and the button alone when the action is
 * None. A button tap hides the job through the view model's own command. Any other action goes to
 * HandleJobCellAction, so the adapter must register a handler for it, or the interaction fails.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.Views;
using Android.Widget;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// One row of the jobs list: the job, and the action that its status offers.
    /// </summary>
    public class JobViewHolder : ReactiveRecyclerViewViewHolder<JobTableCellViewModel>
    {
        TextView ClientTextView { get; set; }
        TextView TitleTextView { get; set; }
        TextView DateTextView { get; set; }
        TextView TimeTextView { get; set; }
        TextView LocationTextView { get; set; }
        TextView HourlyRateTextView { get; set; }
        LinearLayout ActionLinearLayout { get; set; }
        TextView ActionTitleTextView { get; set; }
        TextView ActionDescriptionTextView { get; set; }
        DefaultButton ActionButton { get; set; }

        /// <summary>
        /// Asks the adapter to carry out the row's action; hiding the job is the row's own command.
        /// </summary>
        public Interaction<JobCellAction, Unit> HandleJobCellAction { get; } = new Interaction<JobCellAction, Unit>();

        /// <summary>
        /// Draws the row again from its view model.
        /// </summary>
        public Subject<Unit> Refresh { get; } = new Subject<Unit>();

        public JobViewHolder(View itemView) : base(itemView)
        {
            this.WireUpControls();

            // Publish shares one upstream among all eleven bindings. Nulls are dropped, so a
            // holder whose view model is cleared keeps its last texts. Refresh re-reads the
            // current ViewModel, so it emits even when the view model object has not changed.
            var vmReady = this.WhenAnyValue(vh => vh.ViewModel).Merge(Refresh.Select(_ => ViewModel)).Where(vm => vm != null).Publish();
            // Client and Address may be null; the label then gets null instead of throwing.
            vmReady.Select(vm => vm.Job.Client?.CompanyName).BindTo(this, vh => vh.ClientTextView.Text);
            vmReady.Select(vm => vm.Job.Title).BindTo(this, vh => vh.TitleTextView.Text);
            vmReady.Select(vm => vm.Job.DateString).BindTo(this, vh => vh.DateTextView.Text);
            vmReady.Select(vm => vm.Job.TimeRangeString).BindTo(this, vh => vh.TimeTextView.Text);
            vmReady.Select(vm => vm.Job.Address?.City).BindTo(this, vh => vh.LocationTextView.Text);
            vmReady.Select(vm => vm.Job.HourlyRateStringShort).BindTo(this, vh => vh.HourlyRateTextView.Text);
            vmReady.Select(vm => vm.ActionTitle).BindTo(this, vh => vh.ActionTitleTextView.Text);
            vmReady.Select(vm => vm.ActionDescription).BindTo(this, vh => vh.ActionDescriptionTextView.Text);
            // A null or empty ActionTitle hides the action area no matter what Action is.
            vmReady.Select(vm => string.IsNullOrEmpty(vm.ActionTitle) ? ViewStates.Gone : ViewStates.Visible).BindTo(this, vh => vh.ActionLinearLayout.Visibility);
            vmReady.Select(vm => vm.Action == JobCellAction.None ? ViewStates.Gone : ViewStates.Visible).BindTo(this, vh => vh.ActionButton.Visibility);
            vmReady.Select(vm => GetActionButtonText(vm.Action)).BindTo(this, vh => vh.ActionButton.Text);
            // Connect is called only after every binding is attached, so none of them misses the
            // first view model.
            vmReady.Connect();

            // This stays subscribed for the holder's whole life. The click reads ViewModel at tap
            // time, so a recycled holder acts on the job it now shows.
            Observable.FromEventPattern(h => ActionButton.Click += h, h => ActionButton.Click -= h)
                .Subscribe(_ => HandleActionButtonClick());
        }

        void HandleActionButtonClick()
        {
            // HideJob stays inside the row's view model; every other action goes out through the
            // interaction.
            if (ViewModel.Action == JobCellAction.HideJob)
            {
                ViewModel.InvokeCommand(ViewModel.HideJob);
                return;
            }

            // Subscribe is what makes Handle run; the Unit result is ignored.
            HandleJobCellAction.Handle(ViewModel.Action).Subscribe();
        }

        string GetActionButtonText(JobCellAction action)
        {
            // SelectSubstitute and ViewSubstituteWorkIntents share one label. None falls to
            // default and gets null, and for None the button is hidden anyway.
            switch (action)
            {
                case JobCellAction.HideJob:
                    return "JobTableCell_ActionHideJob".Translate();
                case JobCellAction.ClaimJob:
                    return "JobTableCell_ActionTextClaim".Translate();
                case JobCellAction.SubmitHours:
                    return "JobTableCell_ActionSubmitHours".Translate();
                case JobCellAction.ViewCounterOffer:
                    return "JobTableCell_ActionViewCounterOffer".Translate();
                case JobCellAction.SelectSubstitute:
                case JobCellAction.ViewSubstituteWorkIntents:
                    return "JobTableCell_ActionSelectSubstitute".Translate();
                default:
                    return null;
            }
        }
    }
}
