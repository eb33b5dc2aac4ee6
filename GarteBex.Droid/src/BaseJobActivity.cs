/*
 * Base activity for job screens that adds an actions menu. While the activity is active, the menu
 * button's visibility follows ShowActionsMenu. Each tap on the button builds a bottom sheet whose
 * entries are shown according to ActionsMenuOptions. Taps inside the sheet come back to this
 * activity's OnClick, which runs the chosen action and then dismisses the sheet.
 */
using GarteBex.Mobile;
using Android.OS;
using Android.Views;
using Android.Widget;
using ReactiveUI;
using System;
using Google.Android.Material.BottomSheet;
using System.Reactive;
using System.Reactive.Disposables;
using AndroidX.AppCompat.App;
using System.Reactive.Linq;

namespace GarteBex.Droid
{
    public class BaseJobActivity<TViewModel> : BaseActivity<TViewModel>, View.IOnClickListener
        where TViewModel : BaseJobViewModel
    {
        /// <summary>
        /// Holds the most recently built sheet so OnClick can dismiss it; each tap on the menu
        /// button replaces it with a new dialog.
        /// </summary>
        BottomSheetDialog actionsMenuBottomSheetDialog;
        /// <summary>
        /// Must be assigned before activation runs, because both the visibility binding and the
        /// click subscription dereference it.
        /// </summary>
        protected ImageButton ActionsMenuButton { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Everything registered here is disposed through d when the activity deactivates,
            // which also detaches the click handler.
            this.WhenActivated(d =>
            {
                this.OneWayBind(ViewModel, vm => vm.ShowActionsMenu, v => v.ActionsMenuButton.Visibility,
                                   (bool show) => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                Observable.FromEventPattern(h => ActionsMenuButton.Click += h,h => ActionsMenuButton.Click -= h)
                    .Subscribe(_ =>
                    {
                        HandleActionsMenuButton();
                    })
                    .DisposeWith(d);
            });
        }

        void HandleActionsMenuButton()
        {
            actionsMenuBottomSheetDialog = new BottomSheetDialog(this);
            actionsMenuBottomSheetDialog.SetContentView(Resource.Layout.actions_menu_bottom_sheet);
            // A missing option is set to Gone rather than Invisible, so its row takes no space in
            // the sheet; the close entry gets a listener but no visibility rule.
            actionsMenuBottomSheetDialog.FindViewById(Resource.Id.action_report_customer).Visibility = ViewModel.ActionsMenuOptions.Contains(ActionsMenuItemType.ClientReporting) ? ViewStates.Visible : ViewStates.Gone;
            actionsMenuBottomSheetDialog.FindViewById(Resource.Id.action_report_customer).SetOnClickListener(this);
            actionsMenuBottomSheetDialog.FindViewById(Resource.Id.action_share_job).Visibility = ViewModel.ActionsMenuOptions.Contains(ActionsMenuItemType.ShareJob) ? ViewStates.Visible : ViewStates.Gone;
            actionsMenuBottomSheetDialog.FindViewById(Resource.Id.action_share_job).SetOnClickListener(this);
            actionsMenuBottomSheetDialog.FindViewById(Resource.Id.action_close).SetOnClickListener(this);
            actionsMenuBottomSheetDialog.Show();
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                // Reporting opens a dialog fragment for the current job, passing this activity
                // along and shown through the support fragment manager.
                case Resource.Id.action_report_customer:
                    var dialogFragment1 = new ReportClientFragment(ViewModel.Job, this, null);
                    dialogFragment1.Show(SupportFragmentManager, dialogFragment1.Tag);
                    break;
                case Resource.Id.action_share_job:
                    ViewModel.InvokeCommand(ViewModel.ShareJob, Unit.Default);
                    break;
            }
            // Runs after every id, so action_close, which has no case of its own, only dismisses
            // the sheet.
            actionsMenuBottomSheetDialog.Dismiss();
        }
    }
}
