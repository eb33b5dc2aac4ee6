using System.Text.RegularExpressions;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Contains extension methods for the <see cref="CocNumberType"/> enum.
    /// </summary>
    public static class CocNumberTypeExtensions
    {
        /// <summary>
        /// Exactly eight digits with nothing else; the anchors reject leading or trailing
        /// characters.
        /// </summary>
        private static readonly string kvkRegex = "^[0-9]{8}$";
        /// <summary>
        /// Accepts one of three forms: eight digits, "R" plus seven digits, or one of the listed
        /// two-letter prefixes plus six digits. For example "12345678", "R1234567" and "SC123456"
        /// all match. Letters must be upper case.
        /// </summary>
        private static readonly string crnRegex = "^(([0-9]{8})|(R[0-9]{7})|((AC|FC|GE|GN|GS|IC|IP|LP|NA|NF|NI|NL|NO|NP|NR|NZ|OC|RC|SA|SC|SF|SI|SL|SO|SP|SR)[0-9]{6}))$";
        /// <summary>
        /// Ten digits that start with 0 or 1, with optional dots after the fourth and seventh
        /// digit. Both "0123.456.789" and "0123456789" match.
        /// </summary>
        private static readonly string onRegex = "^(0|1)[0-9]{3}[.]?[0-9]{3}[.]?[0-9]{3}$";

        /// <summary>
        /// Get information whether the coc number matches the criteria.
        /// </summary>
        /// <param name="cocNumberType">The type of coc number.</param>
        /// <param name="cocNumber">The coc number.</param>
        public static bool IsValidCocNumber(this CocNumberType cocNumberType, string cocNumber)
        {
            // The whitespace check runs first, so a null number returns false instead of reaching
            // Regex.Match, which would throw on null.
            switch (cocNumberType)
            {
                case CocNumberType.KVK:
                    return !string.IsNullOrWhiteSpace(cocNumber) && Regex.Match(cocNumber, kvkRegex).Success;
                case CocNumberType.CRN:
                    return !string.IsNullOrWhiteSpace(cocNumber) && Regex.Match(cocNumber, crnRegex).Success;
                case CocNumberType.ON:
                    return !string.IsNullOrWhiteSpace(cocNumber) && Regex.Match(cocNumber, onRegex).Success;
                // Any type without a pattern is always treated as invalid.
                default:
                    return false;
            };
        }

        /// <summary>
        /// Gets the label of the corresponding coc number type.
        /// </summary>
        /// <param name="type">The coc number type.</param>
        /// <returns>The label of the corresponding coc number type.</returns>
        public static string GetLabel(this CocNumberType type)
        {
            // Each CocNumberType maps to its own resource; an unlisted value returns an empty
            // string.
            switch (type)
            {
                case CocNumberType.KVK:
                    return AppResources.CocNumberType_NL_Label.FormatAppResource();
                case CocNumberType.CRN:
                    return AppResources.CocNumberType_UK_Label.FormatAppResource();
                case CocNumberType.ON:
                    return AppResources.CocNumberType_BE_Label.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the title label of the corresponding coc number type.
        /// </summary>
        /// <param name="type">The coc number type.</param>
        /// <returns>The title label of the corresponding coc number type.</returns>
        public static string GetTitleLabel(this CocNumberType type)
        {
            switch (type)
            {
                case CocNumberType.KVK:
                    return AppResources.CocNumberType_NL_TitleLabel.FormatAppResource();
                case CocNumberType.CRN:
                    return AppResources.CocNumberType_UK_TitleLabel.FormatAppResource();
                case CocNumberType.ON:
                    return AppResources.CocNumberType_BE_TitleLabel.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the skip button text of the corresponding coc number type.
        /// </summary>
        /// <param name="type">The coc number type.</param>
        /// <returns>The skip button text of the corresponding coc number type.</returns>
        public static string GetSkipButtonText(this CocNumberType type)
        {
            // A new CocNumberType needs cases here, in the other getters and in IsValidCocNumber,
            // or it falls back to empty text and is never valid.
            switch (type)
            {
                case CocNumberType.KVK:
                    return AppResources.CocNumberType_NL_SkipButton.FormatAppResource();
                case CocNumberType.CRN:
                    return AppResources.CocNumberType_UK_SkipButton.FormatAppResource();
                case CocNumberType.ON:
                    return AppResources.CocNumberType_BE_SkipButton.FormatAppResource();
            }

            return string.Empty;
        }
    }
}
