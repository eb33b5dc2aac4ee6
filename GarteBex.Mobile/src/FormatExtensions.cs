using System;
using System.Collections.Generic;
using System.Globalization;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Display texts for durations (in minutes or hours) and amounts (in cents, as Money keeps
    /// them), and the date form the jobs request sends.
    /// </summary>
    public static class FormatExtensions
    {
        /// <summary>
        /// E.g. 90 gives "1 hour and 30 minutes"; abbreviated uses the short minute text.
        /// </summary>
        public static string ToFormattedHoursMinutesString(this int minutes, bool abbreviated = false)
        {
            var hours = minutes / 60;
            var rest = minutes % 60;
            var parts = new List<string>();
            if (hours > 0)
            {
                parts.Add($"{hours} {hours.Pluralize(AppResources.Global_hour, AppResources.Global_hours)}");
            }
            if (rest > 0 || hours == 0)
            {
                parts.Add($"{rest} {(abbreviated ? AppResources.Global_min : rest.Pluralize(AppResources.Global_minute, AppResources.Global_minutes))}");
            }
            return string.Join($" {AppResources.Global_and} ", parts);
        }

        public static string ToFormattedBreakTime(this int minutes)
        {
            if (minutes <= 0)
            {
                return AppResources.Global_BreakTimeNoBreak.FormatAppResource();
            }
            if (minutes < 60)
            {
                return "Global_BreakTimeMinutes".Translate(minutes);
            }
            if (minutes % 60 == 0)
            {
                return "Global_BreakTimeHours".Translate(minutes / 60);
            }
            return "Global_BreakTimeFull".Translate(minutes / 60, minutes % 60);
        }

        public static double ToBreakTimeInHours(this int minutes)
        {
            return minutes / 60d;
        }

        /// <summary>
        /// Whole hours, rounded up and at least 1, e.g. 61 minutes gives "2 hours".
        /// </summary>
        public static string ToFormattedResponseTimeInHours(this int minutes)
        {
            var hours = Math.Max(1, (int)Math.Ceiling(minutes / 60d));
            return $"{hours} {hours.Pluralize(AppResources.Global_hour, AppResources.Global_hours)}";
        }

        /// <summary>
        /// Whole days, rounded up and at least 1, e.g. 1441 minutes gives "2 days".
        /// </summary>
        public static string ToFormattedResponseTimeInDays(this int minutes)
        {
            var days = Math.Max(1, (int)Math.Ceiling(minutes / 1440d));
            return $"{days} {days.Pluralize(AppResources.Global_day, AppResources.Global_days)}";
        }

        /// <summary>
        /// Hours as hours and minutes, e.g. 7.5 gives "7 hours and 30 minutes".
        /// </summary>
        public static string ToFormattedTime(this double hours, bool abbreviated = false)
        {
            return ((int)Math.Round(hours * 60)).ToFormattedHoursMinutesString(abbreviated);
        }

        /// <summary>
        /// An amount in cents with the active country's currency, as Money.ToFormattedPrice.
        /// </summary>
        public static string ToFormattedPrice(this double cents)
        {
            return (cents / 100d).ToString("C", LocalizationManager.Instance.ActiveCountry.CultureInfo);
        }

        public static string ToFormattedString(this DateTime date)
        {
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
