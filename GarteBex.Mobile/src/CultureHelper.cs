/*
 * Supplies date and number format strings for display. The three date patterns follow the device's
 * installed UI culture: only en-GB adds a comma after the weekday, and every other culture shares
 * the nl-NL form. The currency symbol and decimal separator come from the active country in
 * LocalizationManager instead, so they can differ from the device culture.
 */
using System;
using System.Globalization;

namespace GarteBex.Mobile
{
    public static class CultureHelper
    {
        /// <summary>
        ///     Simple date format
        ///     e.g. 'ma 12 okt'
        /// </summary>
        public static string DateFormatSimple
        {
            get
            {
                // InstalledUICulture is the culture of the operating system install, so changing
                // the thread's current culture does not change which branch is taken.
                switch (CultureInfo.InstalledUICulture.Name)
                {
                    case "en-GB":
                        // Example: 12 October 2020 renders as Mon, 12 Oct under an English
                        // culture; the pattern alone does not fix the language of the day and
                        // month names.
                        return "ddd, d MMM";
                    case "nl-NL":
                        return "ddd d MMM";
                    default:
                        // The pattern matches nl-NL, so every culture other than en-GB gets the
                        // form without a comma.
                        return "ddd d MMM";
                }
            }
        }

        /// <summary>
        ///     Date format with year
        ///     e.g. 'ma 12 okt 2020'
        /// </summary>
        public static string DateFormatWithYear
        {
            get
            {
                switch (CultureInfo.InstalledUICulture.Name)
                {
                    case "en-GB":
                        // Only this branch differs from the default, again by the comma after the
                        // weekday.
                        return "ddd, d MMM yyyy";
                    case "nl-NL":
                        return "ddd d MMM yyyy";
                    default:
                        return "ddd d MMM yyyy";
                }
            }
        }

        /// <summary>
        ///     DateTime in simple format
        ///     e.g. 'ma 12 okt 10:00'
        /// </summary>
        public static string DateTimeFormatSimple
        {
            get
            {
                switch (CultureInfo.InstalledUICulture.Name)
                {
                    case "en-GB":
                        // Time is 24-hour with two-digit hours, e.g. 09:05, for every culture.
                        return "ddd, d MMM HH:mm";
                    case "nl-NL":
                        return "ddd d MMM HH:mm";
                    default:
                        return "ddd d MMM HH:mm";
                }
            }
        }

        /// <summary>
        ///     DayMonth
        ///     e.g. '12 okt'
        /// </summary>
        public static string DayMonthFormat => "d MMM";

        /// <summary>
        ///     Date format for datepicker
        ///     e.g. '01-11-2012'
        /// </summary>
        public static string DatePickerDateFormat => "dd-MM-yyyy";

        // https://en.wikipedia.org/wiki/ISO_4217#Currencies
        public static string CurrencySymbol => LocalizationManager.Instance.ActiveCountry.CultureInfo.NumberFormat.CurrencySymbol;

        // https://en.wikipedia.org/wiki/Decimal_separator
        public static string NumberDecimalSeparator => LocalizationManager.Instance.ActiveCountry.CultureInfo.NumberFormat.NumberDecimalSeparator;
    }
}
