/*
 * Names a calendar month by its number and year, and renders that month as a capitalized display
 * label.
 */
using System;

using ReactiveUI;

namespace GarteBex.Mobile
{

    public class CalendarMonth : ReactiveObject
    {

        public int Month { get; set; }
        public int Year { get; set; }

        public CalendarMonth(int month, int year)
        {
            Month = month;
            Year = year;
        }

        /// <summary>
        /// The year is appended only for years after the current one. A month next year shows as
        /// name and year; a month this year or earlier shows as the name alone.
        /// </summary>
        public override string ToString()
        {
            var now = DateTime.Now;
            return new DateTime(Year, Month, 1).ToString(
                Year > now.Year ? "MMMM yyyy" : "MMMM"
            ).Capitalize();
        }

    }

}
