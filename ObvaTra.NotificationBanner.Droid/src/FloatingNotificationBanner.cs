/*
 * Builds a floating Android banner from an inflated layout and shows it in a PopupWindow at the
 * top or bottom of a root view. The constructor does nearly all the styling; Show adds only margin
 * and elevation, then creates and posts the window. Show and Dismiss are guarded by isDisplaying,
 * so repeated calls to either do nothing. Both report their progress through Rx subjects. Touch
 * handling records down and up positions and times to tell a tap from a swipe, and either one ends
 * in Dismiss.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using Java.Lang;
using Splat;

namespace ObvaTra.NotificationBanner.Droid
{
    public class FloatingNotificationBanner : Java.Lang.Object, View.IOnTouchListener, INotificationBanner
    {
        /// <summary>
        /// Turning AutoDismiss off also clears DismissOnTap and DismissOnSwipe, and turning it back
        /// on does not restore them.
        /// </summary>
        public bool AutoDismiss {
            get => _autoDismiss;
            set
            {
                _autoDismiss = value;
                if (!_autoDismiss)
                {
                    DismissOnTap = false;
                    DismissOnSwipe = false;
                }
            }
        }
        /// <summary>
        /// Delay in milliseconds before the timer calls Dismiss. It is read only in Show, and only
        /// when AutoDismiss is true at that moment.
        /// </summary>
        public int AutoDismissDelay = 5000;
        private bool _autoDismiss = true;

        public Subject<Unit> WillAppear { get; } = new Subject<Unit>();
        public Subject<Unit> DidAppear { get; } = new Subject<Unit>();
        public Subject<Unit> WillDisappear { get; } = new Subject<Unit>();
        public Subject<Unit> DidDisappear { get; } = new Subject<Unit>();

        /// <summary>
        /// Both flags are read in Show, to decide whether to attach the touch listener, and again
        /// in OnTouch for each gesture.
        /// </summary>
        public bool DismissOnTap = true;
        public bool DismissOnSwipe = true;
        
        public Subject<Unit> OnTap { get; } = new Subject<Unit>();
        public Subject<Unit> OnSwipe { get; } = new Subject<Unit>();

        private readonly View rootView;
        private readonly Activity activity;
        private readonly BannerPosition bannerPosition;

        private readonly View popupView;
        private readonly CardView bannerCardView;
        private PopupWindow popupWindow;
        private bool isDisplaying;

        /// <summary>
        /// Position and time of the last touch-down (1) and touch-up (2), compared on release in
        /// OnTouch.
        /// </summary>
        private float x1, x2;
        private float y1, y2;
        private long t1, t2;
        /// <summary>
        /// A tap must be released less than this many milliseconds after the press.
        /// </summary>
        private static readonly int ClickThreshold = 100;

        public FloatingNotificationBanner(View rootView, Activity activity, 
            BannerPosition bannerPosition = BannerPosition.Top,
            BannerStyle bannerStyle = BannerStyle.Info,
            float cornerRadius = 0f,
            string title = null,
            Typeface titleFont = null,
            SplatColor? titleTextColor = null,
            TextAlignment titleTextAlign = TextAlignment.TextStart,
            float titleTextSize = 14f,
            float titleLineSpacing = 0f,
            string subtitle = null,
            Typeface subtitleFont = null,
            SplatColor? subtitleTextColor = null,
            TextAlignment subtitleTextAlign = TextAlignment.TextStart,
            float subtitleTextSize = 12f,
            float subtitleLineSpacing = 0f,
            int? icon = null,
            IconPosition iconPosition = IconPosition.Left,
            float iconSize = 16f,
            float padding = 16f,
            float innerSpacing = 8f,
            IBannerColors colors = null)
        {
            this.rootView = rootView;
            this.activity = activity;
            this.bannerPosition = bannerPosition;
            var inflater = (LayoutInflater)activity.BaseContext.GetSystemService(Context.LayoutInflaterService);
            popupView = inflater.Inflate(Resource.Layout.banner, null);

            bannerCardView = popupView.FindViewById<CardView>(Resource.Id.NotificationBannerCardView);
            // When no colors are given, a new BannerColors chooses the background for the style.
            var color = (colors ?? new BannerColors()).Color(bannerStyle);
            bannerCardView.SetCardBackgroundColor((int)color.ToNative());
            // cornerRadius is given in dp and converted to pixels with the display metrics.
            bannerCardView.Radius = TypedValue.ApplyDimension(ComplexUnitType.Dip, cornerRadius, activity.Resources.DisplayMetrics);

            var pixelPadding = NotificationBannerHelper.ConvertDpToPixels(padding, activity);
            popupView.FindViewById<LinearLayout>(Resource.Id.NotificationBannerInnerLinearLayout).SetPadding(pixelPadding, pixelPadding, pixelPadding, pixelPadding);

            var iconImageView = popupView.FindViewById<ImageView>(Resource.Id.NotificationBannerIconImageView);
            // A null icon hides the image view entirely, so its size and gravity settings are
            // skipped.
            iconImageView.Visibility = icon == null ? ViewStates.Gone : ViewStates.Visible;
            if (icon != null) {
                iconImageView.SetImageResource(icon.Value);
                var pixelIconSize = NotificationBannerHelper.ConvertDpToPixels(iconSize, activity);
                iconImageView.LayoutParameters = new LinearLayout.LayoutParams(pixelIconSize, pixelIconSize)
                {
                    Gravity = iconPosition == IconPosition.Top ? GravityFlags.Top : GravityFlags.CenterVertical
                };
            }

            // The labels get left padding only when an icon is shown, which spaces the text away
            // from the icon.
            popupView.FindViewById<LinearLayout>(Resource.Id.NotificationBannerLabelsLinearLayout).SetPadding(icon != null ? pixelPadding : 0, 0, 0, 0);
            var titleTextView = popupView.FindViewById<TextView>(Resource.Id.NotificationBannerTitleTextview);
            titleTextView.Text = title;
            titleTextView.TextAlignment = titleTextAlign;
            titleTextView.TextSize = titleTextSize;
            titleTextView.Typeface = titleFont;
            // The line spacing value is added as extra pixels, and the multiplier of 1 keeps
            // normal line height.
            titleTextView.SetLineSpacing(
                NotificationBannerHelper.ConvertDpToPixels(titleLineSpacing, activity), 1f);
            titleTextView.SetTextColor((titleTextColor ?? SplatColor.White).ToNative());

            var separatorView = popupView.FindViewById(Resource.Id.NotificationBannerSeperatorView);
            // A null, empty or whitespace subtitle hides both the separator and the subtitle view.
            // The text is still assigned.
            separatorView.Visibility = string.IsNullOrWhiteSpace(subtitle) ? ViewStates.Gone : ViewStates.Visible;
            var subtitleTextView = popupView.FindViewById<TextView>(Resource.Id.NotificationBannerSubtitleTextView);
            subtitleTextView.Visibility = string.IsNullOrWhiteSpace(subtitle) ? ViewStates.Gone : ViewStates.Visible;
            subtitleTextView.Text = subtitle;
            subtitleTextView.TextAlignment = subtitleTextAlign;
            subtitleTextView.TextSize = subtitleTextSize;
            subtitleTextView.Typeface = subtitleFont;
            subtitleTextView.SetLineSpacing(
                NotificationBannerHelper.ConvertDpToPixels(subtitleLineSpacing, activity), 1f);
            subtitleTextView.SetTextColor((subtitleTextColor ?? SplatColor.White).ToNative());
            // The separator's height is innerSpacing converted to pixels, so it sets the gap
            // between title and subtitle.
            separatorView.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                NotificationBannerHelper.ConvertDpToPixels(innerSpacing, activity));
        }

        /// <summary>
        /// Returns at once while a banner is displaying. Otherwise each call builds a new
        /// PopupWindow around the same popupView.
        /// </summary>
        public void Show(float elevation = 4f, int margin = 16) {
            if (isDisplaying)
                return;

            var pixelMargin = NotificationBannerHelper.ConvertDpToPixels(margin, activity);
            popupView.FindViewById<FrameLayout>(Resource.Id.bannerFrameLayout).SetPadding(pixelMargin, pixelMargin, pixelMargin, pixelMargin);
            bannerCardView.Elevation = NotificationBannerHelper.ConvertDpToPixels(elevation, activity);
            // The window is as wide as the screen and as tall as its content, and the final false
            // makes it non-focusable.
            popupWindow = new PopupWindow(popupView, NotificationBannerHelper.GetScreenWidth(activity), LinearLayout.LayoutParams.WrapContent, false)
            {
                AnimationStyle = bannerPosition == BannerPosition.Top ? Resource.Style.BannerNotificationTopAnimation : Resource.Style.BannerNotificationBottomAnimation
            };

            // The listener is attached only here, so enabling tap or swipe after Show has no
            // effect until the next Show.
            if (DismissOnTap || DismissOnSwipe)
                popupView.SetOnTouchListener(this);

            var popupPosition = bannerPosition == BannerPosition.Top ? GravityFlags.Top : GravityFlags.Bottom;
            WillAppear.OnNext(Unit.Default);
            // The flag is set before the posted ShowAtLocation runs, so a second Show in between
            // returns early.
            isDisplaying = true;
            // Showing is queued on rootView's message queue, and DidAppear fires there only after
            // ShowAtLocation.
            rootView.Post(() => {
                popupWindow.ShowAtLocation(rootView, popupPosition, 0, 0);
                DidAppear.OnNext(Unit.Default);
            });

            // The timer calls Dismiss rather than the window directly, so if the banner is already
            // gone it does nothing.
            if (AutoDismiss)
                new Handler().PostDelayed(() => {
                    Dismiss();
                }, AutoDismissDelay);
        }

        public void Dismiss() {
            if (!isDisplaying)
                return;

            // WillDisappear fires before the flag is cleared and the window closes.
            WillDisappear.OnNext(Unit.Default);
            isDisplaying = false;
            // Any exception from closing the window is written to the console and swallowed, so
            // DidDisappear still fires.
            try
            {
                popupWindow.Dismiss();
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
            }
            DidDisappear.OnNext(Unit.Default);
        }

        // Internals

        public bool OnTouch(View v, MotionEvent e) {
            // Returning true for Down is what lets Android deliver the later Up event. Every other
            // action except Up returns false.
            switch (e.Action)
            {
                case MotionEventActions.Down:
                {
                    x1 = e.GetX();
                    y1 = e.GetY();
                    t1 = JavaSystem.CurrentTimeMillis();
                    break;
                }
                case MotionEventActions.Up:
                {
                    x2 = e.GetX();
                    y2 = e.GetY();
                    t2 = JavaSystem.CurrentTimeMillis();

                    // A tap needs the exact same release position and under 100 ms. For example, a
                    // press at (10,20) at t=1000 released at (10,20) at t=1080 is a tap, but at
                    // t=1100 it is not, since 100 is not below 100.
                    if (x1 == x2 && y1 == y2 && (t2 - t1) < ClickThreshold && DismissOnTap)
                    {
                        OnTap.OnNext(Unit.Default);
                        Dismiss();
                    }
                    else if (y1 > y2 && bannerPosition == BannerPosition.Top && DismissOnSwipe)
                    {
                        OnSwipe.OnNext(Unit.Default);
                        Dismiss();
                    }
                    else if (y2 > y1 && bannerPosition == BannerPosition.Bottom && DismissOnSwipe)
                    {
                        OnSwipe.OnNext(Unit.Default);
                        Dismiss();
                    }
                    break;
                }
                default:
                    return false;
            }
            // An Up event is reported as handled even when no tap or swipe matched.
            return true;
        }
    }
}
