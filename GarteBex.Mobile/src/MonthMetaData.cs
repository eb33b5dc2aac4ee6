/*
 * Holds a month's day count, its first date and the weekday that date falls on. Nothing here keeps
 * the three values consistent with one another.
 */
using System;

namespace GarteBex.Mobile
{

    public class MonthMetaData
    {
        public int NumberOfDays { get; set; }
        public DateTime FirstDay { get; set; }
        public DayOfWeek FirstDayWeekday { get; set; }
    }

}
