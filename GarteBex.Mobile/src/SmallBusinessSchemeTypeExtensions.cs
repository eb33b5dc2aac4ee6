using System;
using System.Collections.Generic;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Contains extension methods for the <see cref="SmallBusinessSchemeType"/> enum.
    /// </summary>
    public static class SmallBusinessSchemeTypeExtensions
    {
        /// <summary>
        /// Gets the min date of the small business scheme.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The min date of the small business scheme.</returns>
        public static DateTime GetSmallBusinessSchemeMinDate(this SmallBusinessSchemeType? type)
        {
            // Unlike the label getters, this method throws for null or unlisted types instead of
            // returning a default, so every supported scheme must have a case here.
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    // NL starts on the first of January 2020, UTC. Only the year is compared by
                    // ValidSmallBusinessSchemeStartingDate.
                    return new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                case SmallBusinessSchemeType.BE:
                    // BE starts on the first of January 2022, UTC.
                    return new DateTime(2022, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            }

            // The message lists every enum name, for example "Use NL, BE", using the Join
            // extension.
            throw new ArgumentOutOfRangeException(nameof(type), type, $"Use {Enum.GetNames(typeof(SmallBusinessSchemeType)).Join()}");
        }

        /// <summary>
        /// Checks if the given <paramref name="date"/> is a valid smallbusinessscheme starting date.
        /// NL - 1, 4, 7 and 10
        /// BE - 1 and 7
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <param name="date">The smallbusinessscheme starting date.</param>
        /// <returns>True if the date is valid, false otherwise.</returns>
        public static bool ValidSmallBusinessSchemeStartingDate(this SmallBusinessSchemeType? type, DateTime date)
        {
            // Only the first day of a month can be a starting date.
            if (date.Day != 1)
            {
                return false;
            }

            // The allowed start months are quarterly for NL and half-yearly for BE. Any other type
            // gets an empty list, so every date is rejected.
            var validMonths = type switch
            {
                SmallBusinessSchemeType.NL => new List<int> { 1, 4, 7, 10 },
                SmallBusinessSchemeType.BE => new List<int> { 1, 7 },
                _ => new List<int>(),
            };

            // This check comes before the year check. For a null or unlisted type the empty month
            // list returns false here, so GetSmallBusinessSchemeMinDate is never reached and never
            // throws.
            if (!validMonths.Contains(date.Month))
            {
                return false;
            }

            // Only the year is compared, so the date's Kind and time of day do not matter. For
            // example, 1 April 2020 is valid for NL, while 1 July 2021 fails for BE because 2021
            // is before 2022.
            if (date.Year < type.GetSmallBusinessSchemeMinDate().Year)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the title label of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The title label of the corresponding small business scheme value.</returns>
        public static string GetTitleLabel(this SmallBusinessSchemeType? type)
        {
            // As with the other text getters below, null or unlisted types return an empty string.
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_TitleLabel.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_TitleLabel.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the date picker title label of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The date picker title label of the corresponding small business scheme value.</returns>
        public static string GetDatePickerTitleLabel(this SmallBusinessSchemeType? type)
        {
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_DatePickerTitle.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_DatePickerTitle.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the small business scheme intro text of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The small business scheme intro text of the corresponding small business scheme value.</returns>
        public static string GetIntroText(this SmallBusinessSchemeType? type)
        {
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_IntroText.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_IntroText.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the small business scheme intro text link of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The small business scheme intro text link of the corresponding small business scheme value.</returns>
        public static string GetIntroTextLink(this SmallBusinessSchemeType? type)
        {
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_IntroTextLink.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_IntroTextLink.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the small business scheme end date text of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <param name="date">The end data text.</param>
        /// <returns>The small business scheme end date text of the corresponding small business scheme value.</returns>
        public static string GetEndDateText(this SmallBusinessSchemeType? type, string date)
        {
            // The given date text is inserted into the translated message as a format argument.
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return "SmallBusinessScheme_NL_EndDateText".Translate(date);
                case SmallBusinessSchemeType.BE:
                    return "SmallBusinessScheme_BE_EndDateText".Translate(date);
            }

            // An unsupported type returns empty text and ignores the date.
            return string.Empty;
        }

        /// <summary>
        /// Gets the small business scheme incorrect date alert message of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The small business scheme incorrect date alert message of the corresponding small business scheme value.</returns>
        public static string GetIncorrectSBSDateAlertMessage(this SmallBusinessSchemeType? type)
        {
            // Each scheme has its own alert message for a date that fails
            // ValidSmallBusinessSchemeStartingDate.
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_IncorrectDateAlertMessage.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_IncorrectDateAlertMessage.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the small business scheme on text of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The small business scheme on text of the corresponding small business scheme value.</returns>
        public static string GetSmallBusinessSchemeOnText(this SmallBusinessSchemeType? type)
        {
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_OnText.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_OnText.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the small business scheme off text of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The small business scheme off text of the corresponding small business scheme value.</returns>
        public static string GetSmallBusinessSchemeOffText(this SmallBusinessSchemeType? type)
        {
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_OffText.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_OffText.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the small business scheme checkbox text link of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The small business scheme checkbox text link of the corresponding small business scheme value.</returns>
        public static string GetSmallBusinessSchemeCheckboxTextLink(this SmallBusinessSchemeType? type)
        {
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_CheckboxTextLink.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_CheckboxTextLink.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the checkbox official text of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The checkbox official text of the corresponding small business scheme value.</returns>
        public static string GetCheckBoxOfficialText(this SmallBusinessSchemeType? type)
        {
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_CheckBoxOfficialText.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_CheckBoxOfficialText.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the checkbox no vat text of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The checkbox no vat text of the corresponding small business scheme value.</returns>
        public static string GetCheckBoxNoVatText(this SmallBusinessSchemeType? type)
        {
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_CheckBoxNoVatText.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_CheckBoxNoVatText.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the checkbox 3 years no change text of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The checkbox 3 years no change text of the corresponding small business scheme value.</returns>
        public static string GetCheckBoxThreeYearsNoChangeText(this SmallBusinessSchemeType? type)
        {
            // A new scheme needs a case in every getter in this class, including the min date and
            // the month list, or it gets empty text and all of its dates are rejected.
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_CheckBoxThreeYearsNoChangeText.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_CheckBoxThreeYearsNoChangeText.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the small business scheme on button text of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The small business scheme on button text of the corresponding small business scheme value.</returns>
        public static string GetSmallBusinessSchemeOnButtonText(this SmallBusinessSchemeType? type)
        {
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_OnButtonText.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_OnButtonText.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the small business scheme off button text of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The small business scheme off button text of the corresponding small business scheme value.</returns>
        public static string GetSmallBusinessSchemeOffButtonText(this SmallBusinessSchemeType? type)
        {
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_OffButtonText.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_OffButtonText.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the small business scheme delete text of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The small business scheme delete text of the corresponding small business scheme value.</returns>
        public static string GetDeleteButtonText(this SmallBusinessSchemeType? type)
        {
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_DeleteButtonText.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_DeleteButtonText.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the small business scheme delete confirmation text of the corresponding small business scheme value.
        /// </summary>
        /// <param name="type">The small business scheme value.</param>
        /// <returns>The small business scheme delete confirmation text of the corresponding small business scheme value.</returns>
        public static string GetDeleteConfirmationText(this SmallBusinessSchemeType? type)
        {
            switch (type)
            {
                case SmallBusinessSchemeType.NL:
                    return AppResources.SmallBusinessScheme_NL_DeleteConfirmationText.FormatAppResource();
                case SmallBusinessSchemeType.BE:
                    return AppResources.SmallBusinessScheme_BE_DeleteConfirmationText.FormatAppResource();
            }

            return string.Empty;
        }
    }
}
