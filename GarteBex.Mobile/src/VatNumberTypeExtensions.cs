using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Contains extension methods for the <see cref="VatNumberType"/> enum.
    /// </summary>
    public static class VatNumberTypeExtensions
    {
        /// <summary>
        /// "NL", nine digits, "B" and two digits, with no spaces, for example "NL123456789B01".
        /// Letters must be upper case.
        /// </summary>
        private static readonly string btwRegex = "^NL[0-9]{9}B[0-9]{2}$";
        /// <summary>
        /// "BE", an optional single space, then ten digits starting with 0 or 1, with optional
        /// dots. Both "BE 0123.456.789" and "BE0123456789" match.
        /// </summary>
        private static readonly string btwBeRegex = "^BE[ ]?(0|1)[0-9]{3}[.]?[0-9]{3}[.]?[0-9]{3}$";

        /// <summary>
        /// Get information whether the vat number matches the criteria.
        /// </summary>
        /// <param name="vatNumberType">The type of vat number.</param>
        /// <param name="vatNumber">The vat number.</param>
        public static bool IsValidVatNumber(this VatNumberType vatNumberType, string vatNumber)
        {
            // The whitespace check runs first, so null input never reaches Regex.Match or
            // IsValidUtrTaxNumber.
            switch (vatNumberType)
            {
                case VatNumberType.BTW:
                    return !string.IsNullOrWhiteSpace(vatNumber) && Regex.Match(vatNumber, btwRegex).Success;
                case VatNumberType.UTR:
                    // UTR is checked with a checksum instead of a pattern; whitespace inside the
                    // number is allowed because it is removed first.
                    return !string.IsNullOrWhiteSpace(vatNumber) && vatNumber.IsValidUtrTaxNumber();
                case VatNumberType.BTW_BE:
                    return !string.IsNullOrWhiteSpace(vatNumber) && Regex.Match(vatNumber, btwBeRegex).Success;
                // A type with no rule is always invalid.
                default:
                    return false;
            };
        }

        /// <summary>
        /// Gets the label of the corresponding vat number type.
        /// </summary>
        /// <param name="type">The vat number type.</param>
        /// <returns>The label of the corresponding vat number type.</returns>
        public static string GetLabel(this VatNumberType type)
        {
            // Unlisted types return an empty label.
            switch (type)
            {
                case VatNumberType.BTW:
                    return AppResources.VatNumberType_NL.FormatAppResource();
                case VatNumberType.UTR:
                    return AppResources.VatNumberType_UK.FormatAppResource();
                case VatNumberType.BTW_BE:
                    return AppResources.VatNumberType_BE.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the title label of the corresponding vat number type.
        /// </summary>
        /// <param name="type">The vat number type.</param>
        /// <returns>The title label of the corresponding vat number type.</returns>
        public static string GetTitleLabel(this VatNumberType type)
        {
            switch (type)
            {
                case VatNumberType.BTW:
                    return AppResources.VatNumberType_NL_TitleLabel.FormatAppResource();
                case VatNumberType.UTR:
                    return AppResources.VatNumberType_UK_TitleLabel.FormatAppResource();
                case VatNumberType.BTW_BE:
                    return AppResources.VatNumberType_BE_TitleLabel.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the vat information text of the corresponding vat number type.
        /// </summary>
        /// <param name="type">The vat number type.</param>
        /// <returns>The vat information text of the corresponding vat number type.</returns>
        public static string GetVatInfoText(this VatNumberType type)
        {
            switch (type)
            {
                case VatNumberType.BTW:
                    return AppResources.VatNumberType_NL_VatInfoText.FormatAppResource();
                case VatNumberType.UTR:
                    return AppResources.VatNumberType_UK_VatInfoText.FormatAppResource();
                case VatNumberType.BTW_BE:
                    return AppResources.VatNumberType_BE_VatInfoText.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the vat information text link of the corresponding vat number type.
        /// </summary>
        /// <param name="type">The vat number type.</param>
        /// <returns>The vat information text link of the corresponding vat number type.</returns>
        public static string GetVatInfoTextLink(this VatNumberType type)
        {
            switch (type)
            {
                case VatNumberType.BTW:
                    return AppResources.VatNumberType_NL_VatInfoTextLink.FormatAppResource();
                case VatNumberType.UTR:
                    return AppResources.VatNumberType_UK_VatInfoTextLink.FormatAppResource();
                case VatNumberType.BTW_BE:
                    return AppResources.VatNumberType_BE_VatInfoTextLink.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the no vat button text of the corresponding vat number type.
        /// </summary>
        /// <param name="type">The vat number type.</param>
        /// <returns>The no vat button text of the corresponding vat number type.</returns>
        public static string GetNoVatButtonText(this VatNumberType type)
        {
            switch (type)
            {
                case VatNumberType.BTW:
                    return AppResources.VatNumberType_NL_NoVatButton.FormatAppResource();
                case VatNumberType.UTR:
                    return AppResources.VatNumberType_UK_NoVatButton.FormatAppResource();
                case VatNumberType.BTW_BE:
                    return AppResources.VatNumberType_BE_NoVatButton.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the vat verification queued title of the corresponding vat number type.
        /// </summary>
        /// <param name="type">The vat number type.</param>
        /// <returns>The vat verification queued title of the corresponding vat number type.</returns>
        public static string GetVatVerificationQueuedTitle(this VatNumberType type)
        {
            switch (type)
            {
                case VatNumberType.BTW:
                    return AppResources.VatNumberType_NL_ReceivedVatNumber.FormatAppResource();
                case VatNumberType.UTR:
                    return AppResources.VatNumberType_UK_ReceivedVatNumber.FormatAppResource();
                case VatNumberType.BTW_BE:
                    return AppResources.VatNumberType_BE_ReceivedVatNumber.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the vat verification queued description of the corresponding vat number type.
        /// </summary>
        /// <param name="type">The vat number type.</param>
        /// <returns>The vat verification queued description of the corresponding vat number type.</returns>
        public static string GetVatVerificationQueuedDescription(this VatNumberType type)
        {
            switch (type)
            {
                case VatNumberType.BTW:
                    return AppResources.VatNumberType_NL_ReceivedVatNumberDescription.FormatAppResource();
                case VatNumberType.UTR:
                    return AppResources.VatNumberType_UK_ReceivedVatNumberDescription.FormatAppResource();
                case VatNumberType.BTW_BE:
                    return AppResources.VatNumberType_BE_ReceivedVatNumberDescription.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Days may be null; it is passed into the translated message as the format argument.
        /// </summary>
        public static string GetVatNumberRequiredExceptionMessage(this VatNumberType type, int? days)
        {
            // Null days and unlisted types are not rejected; an unlisted type gives an empty
            // string.
            switch (type)
            {
                case VatNumberType.BTW:
                    return "VatNumberType_NL_RequiredExceptionMessage".Translate(days);
                case VatNumberType.UTR:
                    return "VatNumberType_UK_RequiredExceptionMessage".Translate(days);
                case VatNumberType.BTW_BE:
                    return "VatNumberType_BE_RequiredExceptionMessage".Translate(days);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the vat verification queued exception message of the corresponding vat number type.
        /// </summary>
        /// <param name="type">The vat number type.</param>
        /// <returns>The vat verification queued exception message of the corresponding vat number type.</returns>
        public static string GetVatVerificationQueuedExceptionMessage(this VatNumberType type)
        {
            switch (type)
            {
                case VatNumberType.BTW:
                    return AppResources.VatNumberType_NL_VerificationQueuedException.FormatAppResource();
                case VatNumberType.UTR:
                    return AppResources.VatNumberType_UK_VerificationQueuedException.FormatAppResource();
                case VatNumberType.BTW_BE:
                    return AppResources.VatNumberType_BE_VerificationQueuedException.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks whether a UTR number is valid.
        /// </summary>
        /// <param name="utr">The UTR number to validate.</param>
        /// <returns>True if the number is valid, false otherwise.</returns>
        private static bool IsValidUtrTaxNumber(this string utr)
        {
            // Spaces are removed before the length check, so "12345 67890" counts as ten digits.
            utr = utr.RemoveAllWhitespace();
            if (utr.Length != 10)
            {
                return false;
            }

            // char.IsDigit also accepts non-ASCII decimal digits; GetDecimalDigitValue below turns
            // each one into its value from 0 to 9.
            if (!utr.All(char.IsDigit))
            {
                return false;
            }

            // These are the weights for digits two to ten. The first digit is the check digit and
            // carries no weight.
            var weights = new[] { 6, 7, 8, 9, 10, 5, 4, 3, 2 };
            // The remainder, from 0 to 10, indexes this table to give the expected check digit, so
            // every index is in range.
            var validns = new[] { 2, 1, 9, 8, 7, 6, 5, 4, 3, 2, 1 };
            var utrns = utr.Select(x => CharUnicodeInfo.GetDecimalDigitValue(x)).ToArray();
            var c10 = utrns[0];
            // Dropping the check digit leaves nine digits, one for each weight.
            utrns = utrns.Skip(1).ToArray();
            var sum = 0;
            for (var i = 0; i < utrns.Length; i++)
            {
                sum += utrns[i] * weights[i];
            }

            // This is sum modulo 11. For example, a weighted sum of 100 leaves 100 − 9×11 = 1, so
            // the expected first digit is validns[1] = 1.
            sum -= (sum / 11) * 11;

            var c10check = validns[sum];
            return c10check == c10;
        }
    }
}
