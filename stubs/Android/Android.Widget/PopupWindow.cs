// Stand-in for the Android platform: Android.Widget.PopupWindow. Showing popups are listed so a caller (a test, later the host) can find and touch them.
// A popup shows in the window of its parent view's activity; a finished activity has none, so a popup shown for it does not show.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class PopupWindow : Java.Lang.Object
    {
        private static readonly List<PopupWindow> showing = new List<PopupWindow>();

        public PopupWindow(View contentView, int width, int height, bool focusable)
        {
            ContentView = contentView;
            Width = width;
            Height = height;
            Focusable = focusable;
        }

        /// <summary>Stand-in hook: the popups showing now, oldest first.</summary>
        public static IReadOnlyList<PopupWindow> ShowingPopups
        {
            get { lock (showing) return showing.ToArray(); }
        }

        public View ContentView { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Focusable { get; set; }
        public int AnimationStyle { get; set; } = -1;
        public bool IsShowing { get; private set; }

        /// <summary>Stand-in hook: the edge it was shown at.</summary>
        public GravityFlags Gravity { get; private set; }

        /// <summary>Stand-in hook: the activity whose window it shows in (its parent view's), or null.</summary>
        public Activity Activity { get; private set; }

        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y)
        {
            for (var context = parent?.Context; context != null && Activity == null; context = (context as ContextWrapper)?.BaseContext)
                Activity = context as Activity;
            if (IsShowing || ContentView == null || Activity?.IsFinishing == true)
                return;
            Gravity = gravity;
            IsShowing = true;
            lock (showing) showing.Add(this);
        }

        public void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            lock (showing) showing.Remove(this);
        }
    }
}
