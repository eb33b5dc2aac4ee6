/*
 * A FrameLayout that clips itself and its children to a rounded rectangle. Each size change
 * rebuilds the clip path to the new bounds. Draw and DispatchDraw both clip the canvas to that
 * path between Save and RestoreToCount, so the clip does not outlast the call.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Xamarin.Essentials;

namespace GarteBex.Droid
{
    public class MapFrameLayout : FrameLayout
    {
        RectF rectF;
        readonly Path path = new Path();
        /// <summary>
        /// Ten density-independent units converted to pixels: at density 2.0 the radius is 20 px.
        /// </summary>
        private readonly float cornerRadius = (float)(10f * DeviceDisplay.MainDisplayInfo.Density);

        public MapFrameLayout(Context context) : base(context)
        {
        }

        public MapFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MapFrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public MapFrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected MapFrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        
        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            base.OnSizeChanged(width, height, oldWidth, oldHeight);

            // The path covers the full new size, and it stays empty until the first size change.
            rectF = new RectF(0f, 0f, width, height);
            ResetPath();
        }

        public override void Draw(Canvas canvas)
        {
            int save = canvas.Save();
            canvas.ClipPath(path);
            base.Draw(canvas);
            canvas.RestoreToCount(save);
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            int save = canvas.Save();
            // Clipping here as well covers the children, which are drawn through DispatchDraw.
            canvas.ClipPath(path);
            base.DispatchDraw(canvas);
            canvas.RestoreToCount(save);
        }

        private void ResetPath()
        {
            // Eight values give an x and a y radius for each of the four corners, all set equal
            // here.
            var corners = new float[8];

            for(int i = 0; i < corners.Length; i++)
            {
                corners[i] = cornerRadius;
            }

            path.Reset();
            path.AddRoundRect(rectF, corners, Path.Direction.Cw);
            path.Close();
        }
    }
}
