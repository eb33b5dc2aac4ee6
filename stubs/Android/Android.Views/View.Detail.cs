// Stand-in for the Android platform: the drawing and size hooks of views and layouts that draw themselves (the job
// detail's rounded map frame), the constructors the runtime uses, the top edge and the pressed state. Nothing is measured here, so
// sizes change only when a caller says so; drawing a group draws its children in order.
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public partial class View
    {
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The view's top edge in its parent; nothing is laid out here, so it stays 0.</summary>
        public int Top { get; internal set; }

        /// <summary>Whether a finger is on the view; nothing here touches it unless a caller says so.</summary>
        public bool Pressed { get; set; }

        public virtual void Draw(Canvas canvas) => DispatchDraw(canvas);

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }
    }

    public partial class ViewGroup
    {
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            for (var i = 0; i < ChildCount; i++)
                GetChildAt(i).Draw(canvas);
        }
    }
}

namespace Android.Widget
{
    public partial class FrameLayout
    {
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs)
        {
        }

        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
