// Stand-in for the Android platform: Android.Widget text views, buttons and image views. They keep what is set on them.
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public partial class TextView : View
    {
        private ICharSequence text = new Java.Lang.String(string.Empty);
        private float textSize;

        public TextView(Context context) : this(context, null)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            TextSize = 14f;
        }

        public string Text
        {
            get => text.ToString();
            set => SetText(new Java.Lang.String(value), BufferType.Normal);
        }

        public ICharSequence TextFormatted
        {
            get => text;
            set => SetText(value, BufferType.Normal);
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>Set in sp, read in px, as on Android.</summary>
        public float TextSize
        {
            get => textSize;
            set => textSize = TypedValue.ApplyDimension(ComplexUnitType.Sp, value, Context.Resources.DisplayMetrics);
        }

        public Typeface Typeface { get; set; } = Typeface.Default;
        public float LineSpacingExtra { get; private set; }
        public float LineSpacingMultiplier { get; private set; } = 1f;
        public int CurrentTextColor { get; private set; } = Color.Black;
        public IMovementMethod MovementMethod { get; set; }

        /// <summary>Keeps the text as given (spans and all); a null text becomes empty.</summary>
        public void SetText(ICharSequence text, BufferType type)
        {
            // The buffer type is ignored and the text is kept as given, unlike Android, which
            // stores a spannable or editable copy when asked for those types.
            var before = this.text.Length();
            this.text = Filter(text ?? new Java.Lang.String(string.Empty));
            TextChanged?.Invoke(this, new TextChangedEventArgs(this.text, 0, before, this.text.Length()));
            OnTextChanged(this.text, 0, before, this.text.Length());
        }

        protected virtual void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
        }

        public void SetLineSpacing(float add, float mult)
        {
            LineSpacingExtra = add;
            LineSpacingMultiplier = mult;
        }

        public void SetTextColor(Color color) => CurrentTextColor = color;

        public enum BufferType
        {
            Normal,
            Spannable,
            Editable
        }
    }

    public partial class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>Stand-in hook: the drawable resource set last (0 for none).</summary>
        public int ImageResource { get; private set; }

        public void SetImageResource(int resId) => (ImageResource, source) = (resId, null);
    }
}
