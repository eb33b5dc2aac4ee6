/*
 * Wraps a callback as a clickable span that runs it with the clicked view and then redraws that
 * view.
 */
using System;
using Android.Text;
using Android.Text.Style;
using Android.Views;

namespace Pririrex.Xamarin.Text.Droid
{
	internal class ActionSpan : ClickableSpan
	{
		private readonly Action<View> action;
		private readonly bool useLinkLook;

		public ActionSpan(Action<View> action, bool useLinkLook)
		{
			this.action = action;
			this.useLinkLook = useLinkLook;
		}

		public override void OnClick(View widget)
		{
			action?.Invoke(widget);
			widget.Invalidate();
		}

		public override void UpdateDrawState(TextPaint ds)
		{
			// The base drawing adds the link color and underline, so skipping it leaves the text
			// looking like the text around it.
			if (useLinkLook)
			{
				base.UpdateDrawState(ds);
			}
		}
	}
}
