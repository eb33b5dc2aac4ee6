using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Builds the month grid and the day-name header of the filter calendar (7 columns).
    /// </summary>
    public static class CalendarExtensions
    {
        /// <summary>
        /// Whole weeks from the week of the month's first day to the week of its last day. Days
        /// before today or outside the month are disabled; the given dates are selected.
        /// </summary>
        public static List<CalendarDay> GenerateDaysInMonth(this DateTime month, DayOfWeek firstDayOfWeek, List<DateTime> selectedDays)
        {
            var first = new DateTime(month.Year, month.Month, 1);
            var last = first.AddMonths(1).AddDays(-1);
            var start = first.AddDays(-(((int)first.DayOfWeek - (int)firstDayOfWeek + 7) % 7));
            var end = last.AddDays((((int)firstDayOfWeek + 6 - (int)last.DayOfWeek) + 7) % 7);
            var days = new List<CalendarDay>();
            for (var date = start; date <= end; date = date.AddDays(1))
            {
                var withinMonth = date.Month == first.Month;
                days.Add(new CalendarDay
                {
                    Date = date,
                    IsWithinDisplayedMonth = withinMonth,
                    IsEnabled = withinMonth && date >= DateTime.Today,
                    Selected = selectedDays.Any(d => d.Date == date),
                });
            }
            return days;
        }

        /// <summary>
        /// The abbreviated day names, starting at the culture's first day of the week.
        /// </summary>
        public static List<string> GenerateAbbreviatedDayNames(this DateTimeFormatInfo format)
        {
            var first = (int)format.FirstDayOfWeek;
            return Enumerable.Range(0, 7).Select(i => format.AbbreviatedDayNames[(first + i) % 7]).ToList();
        }
    }
}
