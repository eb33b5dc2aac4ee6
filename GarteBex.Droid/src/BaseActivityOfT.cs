using System;
using global::Android.Content;
using global::Android.OS;
using global::Android.Util;
using global::Android.Views.InputMethods;
using ReactiveUI;
using ReactiveUI.AndroidX;
using Splat;

namespace GarteBex.Droid
{
    /// <summary>
    /// Base of every screen: a reactive activity bound to its view model, with the keyboard, result
    /// forwarding and unit helpers the screens share.
    /// </summary>
    public class BaseActivity<TViewModel> : ReactiveAppCompatActivity<TViewModel>, IReactiveObject, IEnableLogger where TViewModel : class
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public void HideKeyboard()
        {
            // With nothing focused, this does nothing.
            if (this.CurrentFocus != null)
            {
                var im = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                im.HideSoftInputFromWindow(this.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// Starts the screen so that its result goes to whoever started this one; the caller
        /// finishes this screen right after.
        /// </summary>
        public void StartActivityAndForwardResult(Type activityType)
        {
            var intent = new Intent(this, activityType);
            intent.AddFlags(ActivityFlags.ForwardResult);
            StartActivity(intent);
        }

        public int ConvertDpToPixels(int dp)
        {
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, this.Resources.DisplayMetrics);
        }
    }
}
