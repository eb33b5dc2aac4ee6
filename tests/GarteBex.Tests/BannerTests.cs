using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using ObvaTra.NotificationBanner;
using ObvaTra.NotificationBanner.Droid;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>
    /// In the App collection, so it never runs alongside the other tests that use the static main
    /// looper and list of showing popups.
    /// </summary>
    [Collection("App")]
    public class BannerTests
    {
        private readonly Activity activity = new Activity();

        private FloatingNotificationBanner Show(BannerPosition position, List<string> events = null)
        {
            var banner = new FloatingNotificationBanner(new FrameLayout(activity), activity, position, BannerStyle.Success, title: "Saved", subtitle: "All done");
            banner.DidAppear.Subscribe(_ => events?.Add("appear"));
            banner.OnTap.Subscribe(_ => events?.Add("tap"));
            banner.DidDisappear.Subscribe(_ => events?.Add("disappear"));
            banner.Show();
            // Lets the work Show posted to the main looper run before the caller inspects the
            // popup.
            Looper.MainLooper.RunPending();
            return banner;
        }

        /// <summary>A finger down at y1, held for the given time, lifted at y2.</summary>
        private static void Touch(View view, float y1, float y2, long heldMillis)
        {
            view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 10, y1, 0));
            Looper.MainLooper.AdvanceBy(heldMillis);
            view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 10, y2, 0));
        }

        [Fact]
        public void Show_ShowsTheStyledBanner_AndATapDismissesIt()
        {
            var events = new List<string>();

            Show(BannerPosition.Top, events);

            // Last() is this test's banner, since earlier tests can leave their popups showing.
            var popup = PopupWindow.ShowingPopups.Last();
            var view = popup.ContentView;
            Assert.Equal((1080, GravityFlags.Top), (popup.Width, popup.Gravity));
            Assert.Equal(new BannerColors().Color(BannerStyle.Success).ToArgb(), view.FindViewById<CardView>(Resource.Id.NotificationBannerCardView).CardBackgroundColor.DefaultColor);
            Assert.Equal("Saved", view.FindViewById<TextView>(Resource.Id.NotificationBannerTitleTextview).Text);
            Assert.Equal("All done", view.FindViewById<TextView>(Resource.Id.NotificationBannerSubtitleTextView).Text);
            Assert.Equal(ViewStates.Gone, view.FindViewById<ImageView>(Resource.Id.NotificationBannerIconImageView).Visibility);

            // Lifted where it went down after 50 ms, this counts as a tap, so OnTap fires and the
            // banner then disappears.
            Touch(view, 20, 20, 50);

            Assert.False(popup.IsShowing);
            Assert.Equal(new[] { "appear", "tap", "disappear" }, events);
        }

        /// <summary>
        /// Every touch goes down at y 50. Lifted in place after 150 ms rather than the 50 ms tap
        /// above, the banner stays; moved to y 10 on a Top banner or to y 90 on a Bottom one, it is
        /// dismissed; moved to y 10 on a Bottom one, it stays.
        /// </summary>
        [Theory]
        [InlineData(BannerPosition.Top, 50, 150, true)]
        [InlineData(BannerPosition.Top, 10, 50, false)]
        [InlineData(BannerPosition.Bottom, 10, 50, true)]
        [InlineData(BannerPosition.Bottom, 90, 50, false)]
        public void Touch_DismissesOnATapOrASwipeAwayFromItsEdgeOnly(BannerPosition position, float upY, long heldMillis, bool stillShowing)
        {
            Show(position);
            var popup = PopupWindow.ShowingPopups.Last();

            Touch(popup.ContentView, 50, upY, heldMillis);

            Assert.Equal(stillShowing, popup.IsShowing);
        }

        [Fact]
        public void Show_DismissesItselfAfterTheDelay()
        {
            var banner = Show(BannerPosition.Bottom);
            var popup = PopupWindow.ShowingPopups.Last();

            // One millisecond short of AutoDismissDelay the banner is still up and the next
            // millisecond takes it down, so the timer fires at exactly that delay after Show.
            Looper.MainLooper.AdvanceBy(banner.AutoDismissDelay - 1);
            Assert.True(popup.IsShowing);
            Looper.MainLooper.AdvanceBy(1);
            Assert.False(popup.IsShowing);
        }
    }
}
