// Stand-in for the Android platform: the parts of Android.Views views and view groups that lists, pagers and the
// widgets in them use (inflating, children at a position, click listeners, background resource, alpha, outline and
// child clipping, translation, scrolling). Views keep what is set on them.
using System;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public partial class View
    {
        public bool HasOnClickListeners => Click != null || clickListener != null;

        /// <summary>Inflates the layout into root (attached to it when there is one).</summary>
        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);

        public void SetBackgroundResource(int resid) => Background = resid == 0 ? null : new Drawable { ResourceId = resid };

        public float Alpha { get; set; } = 1f;

        public bool ClipToOutline { get; set; }

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public int ScrollX { get; private set; }

        public int ScrollY { get; private set; }

        /// <summary>Moves the scrolled position and tells OnScrollChanged when it changed.</summary>
        public void ScrollTo(int x, int y)
        {
            if (x == ScrollX && y == ScrollY)
                return;
            var (oldX, oldY) = (ScrollX, ScrollY);
            (ScrollX, ScrollY) = (x, y);
            OnScrollChanged(x, y, oldX, oldY);
        }

        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
        }
    }

    public partial class ViewGroup
    {
        public bool ClipToPadding { get; private set; } = true;

        public bool ClipChildren { get; private set; } = true;

        public void AddView(View child, int index)
        {
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent.");
            children.Insert(index < 0 ? children.Count : index, child);
            child.Parent = this;
        }

        public void SetClipToPadding(bool clipToPadding) => ClipToPadding = clipToPadding;

        public void SetClipChildren(bool clipChildren) => ClipChildren = clipChildren;
    }
}
