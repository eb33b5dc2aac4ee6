/*
 * A text input whose border switches between a grey and a purple drawable, and whose text color
 * follows its enabled state. Validation is armed when the field loses focus or its text becomes
 * non-empty, and nothing here disarms it. The purple border shows only once validation is armed
 * and a non-empty ValidationText is set. Changing either value immediately re-runs
 * UpdateVisualState.
 */
using Android.Content;
using Android;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Google.Android.Material.TextField;
using AndroidX.Core.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using System;
using Java.Lang;

namespace GarteBex.Droid
{
    public class DefaultEditText : DefaultTextInputEditText
    {
        /// <summary>
        /// The purple border needs this to be non-null and non-empty, as well as validation being
        /// armed.
        /// </summary>
        private string validationText;

        /// <summary>
        /// Set to true on focus loss or non-empty text, and never reset to false.
        /// </summary>
        private bool shouldValidate;

        public string ValidationText
        {
            get
            {
                return validationText;
            }

            set
            {
                validationText = value;

                UpdateVisualState();
            }
        }

        private bool ShouldValidate
        {
            get
            {
                return shouldValidate;
            }
            set
            {
                shouldValidate = value;

                UpdateVisualState();
            }
        }

        /// <summary>
        /// The JNI constructor the Android runtime uses when wrapping an existing Java object.
        /// </summary>
        protected DefaultEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DefaultEditText(Context context) : base(context)
        {
        }

        public DefaultEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DefaultEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected override void OnFocusChanged(bool gainFocus, [GeneratedEnum] FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);

            if (!gainFocus)
            {
                // Lost focus
                ShouldValidate = true;
            }
        }

        protected override void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            base.OnTextChanged(text, start, lengthBefore, lengthAfter);

            if (this.Text.Length > 0)
            {
                ShouldValidate = true;
            }

            // Runs even when the text is empty, so the text color tracks Enabled after every edit.
            UpdateVisualState();
        }

        private void UpdateVisualState()
        {
            // For example, an empty field that loses focus turns purple if ValidationText is "x"
            // and stays grey if it is null.
            int resId = (ShouldValidate && !string.IsNullOrEmpty(ValidationText))
                ? Resource.Drawable.Rounded2pxpurpleBorderCustorm
                : Resource.Drawable.Rounded2pxgreyBorderCustorm;

            Background = ContextCompat.GetDrawable(this.Context, resId);
            // The text color is refreshed only when this method runs, so toggling Enabled alone
            // leaves the old color.
            this.SetTextColor(ColorStateList.ValueOf(new Color(ContextCompat.GetColor(this.Context, Enabled ? Resource.Color.whiteText : Resource.Color.inactiveText))));
        }
    }
}
