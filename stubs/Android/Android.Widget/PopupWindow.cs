// Stand-in for the Android platform: Android.Widget.PopupWindow. Showing popups are listed so a caller (a test, later the host) can find and touch them.
using System.Collections.Generic;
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

        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y)
        {
            if (IsShowing || ContentView == null)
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
