// Stand-in for the Android platform: Android.Views focus, background, window token and soft input modes of views.
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Views
{
    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130
    }

    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        AdjustResize = 0x10,
        AdjustPan = 0x20,
        AdjustNothing = 0x30
    }

    public partial class View
    {
        private static readonly IBinder windowToken = new WindowTokenImpl();
        private bool focused;

        public Drawable Background { get; set; }

        public bool IsFocused => focused;

        /// <summary>Every view here is in the one window, so all share one token.</summary>
        public IBinder WindowToken => windowToken;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        /// <summary>Takes the focus from whichever view in the same tree had it.</summary>
        public bool RequestFocus()
        {
            if (focused)
                return true;
            var root = this;
            while (root.Parent is View parent)
                root = parent;
            root.FindFocus()?.ClearFocus();
            focused = true;
            OnFocusChanged(true, FocusSearchDirection.Down, null);
            return true;
        }

        public void ClearFocus()
        {
            if (!focused)
                return;
            focused = false;
            OnFocusChanged(false, FocusSearchDirection.Down, null);
        }

        /// <summary>The focused view in this view's tree, or null.</summary>
        public virtual View FindFocus() => focused ? this : null;

        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect) =>
            FocusChange?.Invoke(this, new FocusChangeEventArgs(gainFocus));

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        private sealed class WindowTokenImpl : Java.Lang.Object, IBinder
        {
        }
    }

    public partial class ViewGroup
    {
        public override View FindFocus()
        {
            if (IsFocused)
                return this;
            for (var i = 0; i < ChildCount; i++)
            {
                var found = GetChildAt(i).FindFocus();
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
