/*
 * An EditText that switches its text between masked and plain display each time ToggleInputType is
 * called.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace GarteBex.Droid
{
    public class PasswordEditText : DefaultEditText
    {
        protected PasswordEditText(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public PasswordEditText(Context context)
            : base(context)
        {
        }

        public PasswordEditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public PasswordEditText(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        /// <summary>
        /// Starts false, so the first toggle shows the plain text.
        /// </summary>
        private bool passwordVisible;

        public void ToggleInputType()
        {
            this.passwordVisible = !this.passwordVisible;

            // A null transformation shows the real characters, and a new
            // PasswordTransformationMethod masks them again.
            this.TransformationMethod = this.passwordVisible ? null : new PasswordTransformationMethod();
            // Puts the cursor after the last character, for example at position 8 for an
            // 8-character entry.
            this.SetSelection(this.Length());
        }
    }
}
