/*
 * Animates a view's height from one value to another over 250 ms on an ease-in-out curve.
 */
using Android.Animation;
using Android.Views;
using Android.Views.Animations;

namespace GarteBex.Droid
{
	public static class ViewExtensions
	{
		public static void SlideView(this View view,
									 int currentHeight,
									 int newHeight)
		{

			var slideAnimator = ValueAnimator.OfInt(currentHeight, newHeight);
			slideAnimator.SetDuration(250);
			slideAnimator.SetInterpolator(new AccelerateDecelerateInterpolator());
			slideAnimator.Update += (sender, e) =>
			{
				int value = (int)e.Animation.AnimatedValue;
				// Each frame sets the height and then requests layout, because changing the params
				// alone does not re-measure the view.
				view.LayoutParameters.Height = value;
				view.RequestLayout();
			};


			slideAnimator.Start();
		}
	}
}
