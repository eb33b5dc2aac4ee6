/*
 * A RecyclerView LinearLayoutManager that turns off predictive item animations and keeps all other
 * base behavior. Its constructors only forward to the base ones.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using AndroidX.RecyclerView.Widget;

namespace GarteBex.Droid
{
	public class NonPredictiveLayoutManager : LinearLayoutManager
	{
		public NonPredictiveLayoutManager(Context context) : base(context)
		{
		}

		public NonPredictiveLayoutManager(Context context, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
		{
		}

		public NonPredictiveLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		/// <summary>
		/// The runtime uses this constructor when it wraps an existing Java instance.
		/// </summary>
		protected NonPredictiveLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public override bool SupportsPredictiveItemAnimations()
		{
			// Returning false tells RecyclerView to skip the predictive pre-layout pass when
			// adapter contents change.
			return false;
		}
	}
}
