namespace GarteBex.Mobile
{
    /// <summary>
    /// Contains extension methods for the <see cref="PayoutMethodIdentifier"/> enum.
    /// </summary>
    public static class PayoutMethodExtensions
    {
        /// <summary>
        /// Converts the <paramref name="payoutMethodIdentifier"/> value to its respective name.
        /// </summary>
        /// <param name="payoutMethodIdentifier">The payout method value.</param>
        /// <returns>The name of the <paramref name="payoutMethodIdentifier"/>.</returns>
        public static string ToName(this PayoutMethodIdentifier payoutMethodIdentifier)
        {
            // Only IBAN, CreditCard and BBAN have names; any other value returns an empty string.
            switch (payoutMethodIdentifier)
            {
                case PayoutMethodIdentifier.IBAN:
                    return AppResources.PayoutMethod_IBAN.FormatAppResource();

                case PayoutMethodIdentifier.CreditCard:
                    return AppResources.PayoutMethod_CreditCard.FormatAppResource();

                case PayoutMethodIdentifier.BBAN:
                    return AppResources.PayoutMethod_BBAN.FormatAppResource();

                // An unlisted payout method gives empty text instead of throwing, so the UI can
                // still render.
                default:
                    return string.Empty;
            }
        }
    }
}
