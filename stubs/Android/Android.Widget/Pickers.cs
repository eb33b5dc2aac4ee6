// Stand-in for the Android platform: the picker widgets (DatePicker, TimePicker, NumberPicker). They keep the value set
// on them, kept within their bounds as Android does (a date not before MinDate, a number within MinValue..MaxValue).
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public partial class DatePicker : FrameLayout
    {
        private DateTime date = DateTime.Today;
        private long minDate = long.MinValue;

        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int Year => date.Year;

        /// <summary>The month, from 0 (January) as on Android.</summary>
        public int Month => date.Month - 1;

        public int DayOfMonth => date.Day;

        /// <summary>The first day that can be picked, in milliseconds since 1970 (UTC).</summary>
        public long MinDate
        {
            get => minDate;
            set
            {
                minDate = value;
                UpdateDate(Year, Month, DayOfMonth);
            }
        }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            date = new DateTime(year, month + 1, dayOfMonth);
            if (minDate != long.MinValue && date < DateTimeOffset.FromUnixTimeMilliseconds(minDate).LocalDateTime.Date)
                date = DateTimeOffset.FromUnixTimeMilliseconds(minDate).LocalDateTime.Date;
        }
    }

    public partial class TimePicker : FrameLayout
    {
        public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int Hour { get; set; } = DateTime.Now.Hour;

        public int Minute { get; set; } = DateTime.Now.Minute;
    }

    public partial class NumberPicker : LinearLayout
    {
        private int value;

        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public int Value
        {
            get => value;
            set => this.value = Math.Min(Math.Max(value, MinValue), MaxValue);
        }
    }
}
