/*
 * Wraps a .NET Action as an Android global-layout listener, so the callback runs on each layout
 * pass the view tree reports.
 */
using System;
using Android.Views;

namespace GarteBex.Droid
{
    public class GlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private readonly Action _onGlobalLayout;

        public GlobalLayoutListener(Action onGlobalLayout)
        {
            _onGlobalLayout = onGlobalLayout;
        }

        public void OnGlobalLayout()
        {
            _onGlobalLayout();
        }
    }
}
