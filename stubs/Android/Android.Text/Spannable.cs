// Stand-in for the Android platform: Android.Text spannable text, which keeps its text and its spans with their ranges and flags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Graphics;
using Java.Lang;

namespace Android.Text
{
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34
    }

    public interface ISpanned : ICharSequence
    {
        int GetSpanStart(Java.Lang.Object tag);
        int GetSpanEnd(Java.Lang.Object tag);
        SpanTypes GetSpanFlags(Java.Lang.Object tag);
        Java.Lang.Object[] GetSpans(int start, int end, Class type);
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
        void RemoveSpan(Java.Lang.Object what);
    }

    public abstract class SpannableStringInternal : Java.Lang.Object, ISpannable
    {
        private readonly List<(Java.Lang.Object Span, int Start, int End, SpanTypes Flags)> spans = new List<(Java.Lang.Object, int, int, SpanTypes)>();
        protected readonly StringBuilder text;

        protected SpannableStringInternal(string text)
        {
            this.text = new StringBuilder(text ?? string.Empty);
        }

        public char CharAt(int index) => text[index];

        public int Length() => text.Length;

        public IEnumerator<char> GetEnumerator() => text.ToString().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => text.ToString();

        /// <summary>Setting a span that is already there moves it to the new range.</summary>
        public virtual void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            // One message and IndexOutOfRangeException cover every bad range here; Android throws
            // IndexOutOfBoundsException and words a negative start or an end before the start
            // differently.
            if (start < 0 || end > text.Length || start > end)
                throw new IndexOutOfRangeException($"setSpan ({start} ... {end}) ends beyond length {text.Length}");
            var index = spans.FindIndex(s => s.Span == what);
            if (index >= 0)
                spans[index] = (what, start, end, flags);
            else
                spans.Add((what, start, end, flags));
        }

        public void RemoveSpan(Java.Lang.Object what) => spans.RemoveAll(s => s.Span == what);

        public int GetSpanStart(Java.Lang.Object tag) => spans.FirstOrDefault(s => s.Span == tag, (null, -1, -1, 0)).Start;

        public int GetSpanEnd(Java.Lang.Object tag) => spans.FirstOrDefault(s => s.Span == tag, (null, -1, -1, 0)).End;

        public SpanTypes GetSpanFlags(Java.Lang.Object tag) => spans.FirstOrDefault(s => s.Span == tag).Flags;

        /// <summary>The spans of the type that touch the range, in the order they were set (a null type gives none, as on Android).</summary>
        public Java.Lang.Object[] GetSpans(int start, int end, Class type) =>
            spans.Where(s => type != null && type.Type.IsInstanceOfType(s.Span) && s.Start <= end && s.End >= start
                             && (s.Start == s.End || start == end || (s.Start != end && s.End != start)))
                .Select(s => s.Span).ToArray();

        protected void CopySpansFrom(ICharSequence source, int offset)
        {
            if (source is ISpanned spanned)
            {
                foreach (var span in spanned.GetSpans(0, spanned.Length(), Class.FromType(typeof(Java.Lang.Object))))
                    SetSpan(span, spanned.GetSpanStart(span) + offset, spanned.GetSpanEnd(span) + offset, spanned.GetSpanFlags(span));
            }
        }
    }

    public class SpannableString : SpannableStringInternal
    {
        public SpannableString(string source) : base(source)
        {
        }

        public SpannableString(ICharSequence source) : base(source?.ToString())
        {
            CopySpansFrom(source, 0);
        }
    }

    public class SpannableStringBuilder : SpannableStringInternal
    {
        public SpannableStringBuilder() : base(string.Empty)
        {
        }

        public SpannableStringBuilder Append(ICharSequence text)
        {
            // Spans already here keep their ranges; on Android, a span with an inclusive end that
            // reaches the old end grows over the appended text.
            var offset = this.text.Length;
            this.text.Append(text?.ToString());
            CopySpansFrom(text, offset);
            return this;
        }

        /// <summary>As on Android, an empty exclusive-exclusive span is not kept.</summary>
        public override void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start == end && flags == SpanTypes.ExclusiveExclusive)
                return;
            base.SetSpan(what, start, end, flags);
        }
    }

    public class TextPaint : Paint
    {
    }

    public abstract class Layout : Java.Lang.Object
    {
        public enum Alignment
        {
            AlignNormal,
            AlignOpposite,
            AlignCenter
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }
}
