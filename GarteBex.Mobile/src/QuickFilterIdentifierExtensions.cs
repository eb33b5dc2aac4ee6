namespace GarteBex.Mobile
{
    /// <summary>
    /// Contains extensions methods for <see cref="QuickFilterIdentifier"/>
    /// </summary>
    public static class QuickFilterIdentifierExtensions
    {
        /// <summary>
        /// Gets the icon of the corresponding quick filter identifier.
        /// </summary>
        /// <param name="identifier">The quick filter identifier.</param>
        /// <returns>The icon of the corresponding quick filter identifier.</returns>
        public static string GetIcon(this QuickFilterIdentifier identifier)
        {
            // The icon is read from a localized resource, so it can vary by language and country.
            switch (identifier)
            {
                case QuickFilterIdentifier.OnlyFavorites:
                    return AppResources.QuickFilterIdentifier_OnlyFavorites_Icon.FormatAppResource();
                case QuickFilterIdentifier.OnlySubstituteJobs:
                    return AppResources.QuickFilterIdentifier_OnlySubstituteJobs_Icon.FormatAppResource();
                // Filters without an icon get an empty string, which callers should treat as "no
                // icon".
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the title of the corresponding quick filter identifier.
        /// </summary>
        /// <param name="identifier">The quick filter identifier.</param>
        /// <returns>The title of the corresponding quick filter identifier.</returns>
        public static string GetTitle(this QuickFilterIdentifier identifier)
        {
            // Only OnlyFavorites and OnlySubstituteJobs have titles; a new filter needs a case
            // here and in GetIcon.
            switch (identifier)
            {
                case QuickFilterIdentifier.OnlyFavorites:
                    return AppResources.QuickFilterIdentifier_OnlyFavorites_Title.FormatAppResource();
                case QuickFilterIdentifier.OnlySubstituteJobs:
                    return AppResources.QuickFilterIdentifier_OnlySubstituteJobs_Title.FormatAppResource();
                // An unlisted filter gets an empty title instead of an exception.
                default:
                    return string.Empty;
            }
        }
    }
}
