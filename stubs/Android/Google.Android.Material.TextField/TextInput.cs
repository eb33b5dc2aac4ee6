// Stand-in for Google's Material Components: the text field (a layout with a floating hint around an edit text).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Google.Android.Material.TextField
{
    public partial class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context)
        {
        }

        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TextInputLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        public string Hint { get; set; }
    }

    public partial class TextInputEditText : EditText
    {
        /// <summary>Made by the Java runtime for an existing peer; there is none here, so it takes the application's context.</summary>
        protected TextInputEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(global::Android.App.Application.Context)
        {
        }

        public TextInputEditText(Context context) : base(context)
        {
        }

        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TextInputEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }
    }
}
