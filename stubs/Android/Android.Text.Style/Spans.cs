// Stand-in for the Android platform: Android.Text.Style spans. Each keeps what it was made with; drawing and measuring do nothing here.
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Java.Lang;

namespace Android.Text.Style
{
    public interface IParagraphStyle : IJavaObject
    {
    }

    public interface IWrapTogetherSpan : IParagraphStyle
    {
    }

    public interface ILineHeightSpan : IParagraphStyle, IWrapTogetherSpan
    {
        void ChooseHeight(ICharSequence text, int start, int end, int spanstartv, int lineHeight, Paint.FontMetricsInt fm);
    }

    public abstract class CharacterStyle : Java.Lang.Object
    {
        /// <summary>
        /// This is empty and inherited by every span below, so no span changes a TextPaint; Android
        /// declares it abstract, and ForegroundColorSpan, for example, sets the paint's color.
        /// </summary>
        public virtual void UpdateDrawState(TextPaint tp)
        {
        }
    }

    public abstract class MetricAffectingSpan : CharacterStyle
    {
        /// <summary>
        /// This is empty too; on Android it is abstract, and spans such as AbsoluteSizeSpan set the
        /// text size used for measuring.
        /// </summary>
        public virtual void UpdateMeasureState(TextPaint textPaint)
        {
        }
    }

    public abstract class ClickableSpan : CharacterStyle
    {
        public abstract void OnClick(View widget);
    }

    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(Color color) => ForegroundColor = color;
        public int ForegroundColor { get; }
    }

    public class BackgroundColorSpan : CharacterStyle
    {
        public BackgroundColorSpan(Color color) => BackgroundColor = color;
        public int BackgroundColor { get; }
    }

    public class StyleSpan : MetricAffectingSpan
    {
        public StyleSpan(TypefaceStyle style) => Style = style;
        public TypefaceStyle Style { get; }
    }

    public class AbsoluteSizeSpan : MetricAffectingSpan
    {
        public AbsoluteSizeSpan(int size) => Size = size;
        public int Size { get; }
    }

    public class TypefaceSpan : MetricAffectingSpan
    {
        public TypefaceSpan(string family) => Family = family;
        public TypefaceSpan(Typeface typeface) => Typeface = typeface;
        public string Family { get; }
        public Typeface Typeface { get; }
    }

    public class TextAppearanceSpan : MetricAffectingSpan
    {
        public TextAppearanceSpan(string family, TypefaceStyle style, int size, ColorStateList color, ColorStateList linkColor)
        {
            Family = family;
            TextStyle = style;
            TextSize = size;
            TextColor = color;
            LinkTextColor = linkColor;
        }

        public string Family { get; }
        public TypefaceStyle TextStyle { get; }
        public int TextSize { get; }
        public ColorStateList TextColor { get; }
        public ColorStateList LinkTextColor { get; }
    }

    public class UnderlineSpan : CharacterStyle
    {
    }

    public class StrikethroughSpan : CharacterStyle
    {
    }

    public class SubscriptSpan : MetricAffectingSpan
    {
    }

    public class SuperscriptSpan : MetricAffectingSpan
    {
    }

    public class URLSpan : ClickableSpan
    {
        public URLSpan(string url) => URL = url;
        public string URL { get; }

        /// <summary>Opens the URL as a VIEW intent, as Android does.</summary>
        public override void OnClick(View widget) => widget.Context.StartActivity(new Content.Intent(Content.Intent.ActionView, Net.Uri.Parse(URL)));
    }

    public class AlignmentSpanStandard : Java.Lang.Object, IParagraphStyle
    {
        public AlignmentSpanStandard(Layout.Alignment align) => Alignment = align;
        public Layout.Alignment Alignment { get; }
    }

    public class LeadingMarginSpanStandard : Java.Lang.Object, IParagraphStyle
    {
        private readonly int first;
        private readonly int rest;

        public LeadingMarginSpanStandard(int first, int rest)
        {
            this.first = first;
            this.rest = rest;
        }

        public LeadingMarginSpanStandard(int every) : this(every, every)
        {
        }

        /// <summary>
        /// The parcel is ignored, so both margins stay 0, while Android reads them from it.
        /// </summary>
        public LeadingMarginSpanStandard(Parcel src)
        {
        }

        protected LeadingMarginSpanStandard(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual int GetLeadingMargin(bool first) => first ? this.first : rest;

        public virtual void DrawLeadingMargin(Canvas c, Paint p, int x, int dir, int top, int baseline, int bottom,
            ICharSequence text, int start, int end, bool first, Layout layout)
        {
        }
    }
}
