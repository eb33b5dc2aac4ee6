
namespace GarteBex.Mobile
{
    /// <summary>
    /// Contains extension methods for the <see cref="BsnNumberType"/> enum.
    /// </summary>
    public static class BsnNumberTypeExtensions
    {
        /// <summary>
        /// Gets the label of the corresponding bsn number type.
        /// </summary>
        /// <param name="type">The bsn number type value.</param>
        /// <returns>The label of the corresponding bsn number type.</returns>
        public static string GetLabel(this BsnNumberType? type)
        {
            // A null type falls through to the empty string, the same as any value not listed
            // here, so callers get "" rather than an exception.
            switch (type)
            {
                case BsnNumberType.BSN:
                    return AppResources.BsnNumberType_NL_Label.FormatAppResource();
                case BsnNumberType.NINO:
                    return AppResources.BsnNumberType_UK_Label.FormatAppResource();
            }

            // An empty result means there is no label for this type; callers that show it will
            // display nothing.
            return string.Empty;
        }

        /// <summary>
        /// Gets the title label of the corresponding bsn number type.
        /// </summary>
        /// <param name="type">The bsn number type value.</param>
        /// <returns>The title label of the corresponding bsn number type.</returns>
        public static string GetTitleLabel(this BsnNumberType? type)
        {
            // Null and unlisted types give an empty title, matching the other getters in this
            // class.
            switch (type)
            {
                case BsnNumberType.BSN:
                    return AppResources.BsnNumberType_NL_TitleLabel.FormatAppResource();
                case BsnNumberType.NINO:
                    return AppResources.BsnNumberType_UK_TitleLabel.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the text label of the corresponding bsn number type.
        /// </summary>
        /// <param name="type">The bsn number type value.</param>
        /// <returns>The text label of the corresponding bsn number type.</returns>
        public static string GetTextLabel(this BsnNumberType? type)
        {
            // Only BSN and NINO have text; every other value, including null, yields an empty
            // string.
            switch (type)
            {
                case BsnNumberType.BSN:
                    return AppResources.BsnNumberType_NL_TextLabel.FormatAppResource();
                case BsnNumberType.NINO:
                    return AppResources.BsnNumberType_UK_TextLabel.FormatAppResource();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the bsn number already taken exception message for the corresponding bsn number type.
        /// </summary>
        /// <param name="type">The bsn number type value.</param>
        /// <returns>The bsn number already taken exception message for the corresponding bsn number type.</returns>
        public static string GetExceptionMessage(this BsnNumberType? type)
        {
            // The active country's support email address is passed as the format argument, so the
            // translated message can include it.
            switch (type)
            {
                case BsnNumberType.BSN:
                    // This reads LocalizationManager.Instance.ActiveCountry when the method is
                    // called, so the active country must already be set.
                    return "BsnNumberType_NL_AlreadyExistsException".Translate(LocalizationManager.Instance.ActiveCountry.SupportEmailAddress);
                case BsnNumberType.NINO:
                    return "BsnNumberType_UK_AlreadyExistsException".Translate(LocalizationManager.Instance.ActiveCountry.SupportEmailAddress);
            }

            // Null or unlisted types return an empty message instead of throwing.
            return string.Empty;
        }

        /// <summary>
        /// Gets the agreement text label of the corresponding bsn number type.
        /// </summary>
        /// <param name="type">The bsn number type value.</param>
        /// <returns>The agreement text label of the corresponding bsn number type.</returns>
        public static string GetAgreementTextLabel(this BsnNumberType? type)
        {
            // A new BsnNumberType member needs a case here and in each getter above, otherwise it
            // silently gets empty text.
            switch (type)
            {
                case BsnNumberType.BSN:
                    return AppResources.BsnNumberType_NL_AgreementTextLabel.FormatAppResource();
                case BsnNumberType.NINO:
                    return AppResources.BsnNumberType_UK_AgreementTextLabel.FormatAppResource();
            }

            return string.Empty;
        }
    }
}
