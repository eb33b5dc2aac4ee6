/*
 * Per-country settings the app reads: identity and culture, API address and domain, support email,
 * payout methods and banks, IBAN and address form rules, business number types, map centre,
 * onboarding flow and feature switches.
 */
using System.Collections.Generic;
using System.Globalization;

using CountryValidation;

using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public interface IAppCountry
    {
        CountryIdentifier Identifier { get; }
        Country CountryCode { get; }
        CultureInfo CultureInfo { get; }
        string ApiURL { get; }
        string Domain { get; }
        string SupportEmailAddress { get; }
        List<PayoutMethodIdentifier> PayoutMethods { get; }
        Dictionary<string, string> Banks { get; }
        string DefaultIbanCountryCode { get; }
        bool IbanCountryCodeIsEditable { get; }
        bool AddressHasHouseName { get; }
        bool AddressHasLocalityName { get; }
        CocNumberType CocNumberType { get; }
        /// <summary>
        /// Nullable, unlike CocNumberType and VatNumberType, so a country may have no BSN number
        /// type.
        /// </summary>
        BsnNumberType? BsnNumberType { get; }
        VatNumberType VatNumberType { get; }
        SmallBusinessSchemeType? SmallBusinessSchemeType { get; }
        bool HasVatInvoiceNumber { get; }
        /// <summary>
        /// The only member here with a setter, so callers may replace the centre at run time.
        /// </summary>
        Location CenterCoordinates { get; set; }
        bool UseAddressLookup { get; }
        IOnboardingManager OnboardingManager { get; }
        bool ShowKlusCV { get; }
        bool SimilarJobsEnabled { get; }
    }
}
