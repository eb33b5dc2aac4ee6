/*
 * Shows a bottom-sheet prompt to update the app, with a button that opens its Play Store listing.
 * The status given to the constructor decides whether the user may back out. For Upgrade the sheet
 * can't be cancelled and the cancel button is hidden. Click handlers are wired inside
 * WhenActivated, so they are detached on deactivation.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using Android.Runtime;
using GarteBex.Mobile;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;

namespace GarteBex.Droid
{
    public class AppUpdateModalFragment : BaseBottomSheetDialogFragment<DummyViewModel>
    {
        /// <summary>
        /// Returning false for Upgrade keeps back presses and outside taps from dismissing the
        /// sheet, matching the hidden cancel button.
        /// </summary>
        public override bool IsCancelable => UserAgentStatus != UserAgentStatus.Upgrade;
        TextView TitleTextView { get; set; }
        TextView TextTextView { get; set; }
        Button AppStoreButton { get; set; }
        DefaultButton CancelButton { get; set; }
        /// <summary>
        /// Only the three-argument constructor sets this; the parameterless one leaves the enum's
        /// default value.
        /// </summary>
        UserAgentStatus UserAgentStatus { get; set; }

        public AppUpdateModalFragment() : base() { }
        public AppUpdateModalFragment(FragmentActivity activity, ViewGroup viewGroup, UserAgentStatus userAgentStatus) : base(activity, viewGroup)
        {
            UserAgentStatus = userAgentStatus;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.lo_app_update_modal_fragment, container, false);

        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            ViewModel = new DummyViewModel();

            CancelButton.Visibility = UserAgentStatus == UserAgentStatus.Upgrade ? ViewStates.Gone : ViewStates.Visible;

            var appStoreName = "AppUpdateModal_PlayStore".Translate();
            // The store name is translated on its own and passed as the argument of the button's
            // format text.
            AppStoreButton.Text = "AppUpdateModal_Button".Translate(appStoreName);

            this.WhenActivated(d =>
            {
                Observable.FromEventPattern(h => AppStoreButton.Click += h, h => AppStoreButton.Click -= h)
                    .Subscribe(_ => OpenAppStore())
                    .DisposeWith(d);
                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }

        void OpenAppStore()
        {
            try
            {
                // The market scheme targets the Play Store app; if no activity handles it,
                // StartActivity throws and the catch opens the web listing for the same package
                // id.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + FragmentActivity.PackageName)));
            }
            catch (Exception)
            {
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=" + FragmentActivity.PackageName)));
            }
        }

    }
}
