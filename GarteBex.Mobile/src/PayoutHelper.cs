/*
 * Validates payout details according to the chosen payout method and lists Dutch bank names. IBANs
 * go to IbanNet, card numbers to CreditCardValidator, and a sort code plus account number to
 * ModulusChecking. Blank input returns false before any library is called. ArgumentExceptions from
 * the card and BBAN checks are logged at debug level and reported as invalid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModulusChecking;
using CreditCardValidator;
using IbanNet;
using Splat;

namespace GarteBex.Mobile
{
    public static class PayoutHelper
    {
        /// <summary>
        /// The dictionary is built anew on each read, so each caller gets its own copy mapping
        /// four-letter codes to display names.
        /// </summary>
        public static Dictionary<string, string> NLBanks => new Dictionary<string, string>
        {
            { "ABNA", "ABN AMRO" },
            { "ASNB", "ASN Bank" },
            { "BUNQ", "bunq" },
            { "INGB", "ING" },
            { "KNAB", "Knab" },
            { "MOYO", "Moneyou" },
            { "RABO", "Rabobank" },
            { "RBRB", "RegioBank" },
            { "SNSB", "SNS Bank" },
            { "TRIO", "Triodos Bank" },
            { "FVLB", "Van Lanschot" },
        };

        public static bool ValidateContractorPayoutNumber(PayoutMethodIdentifier? payoutMethodIdentifier, string payoutNumber, string sortCode, string accountNumber)
        {
            // A missing method counts as invalid instead of reaching the default branch, which
            // throws.
            if (!payoutMethodIdentifier.HasValue)
                return false;

            switch (payoutMethodIdentifier)
            {
                case PayoutMethodIdentifier.IBAN:
                    return ValidateIBAN(payoutNumber);
                case PayoutMethodIdentifier.CreditCard:
                    {
                        if (string.IsNullOrWhiteSpace(payoutNumber))
                        {
                            return false;
                        }
                        
                        bool isValid = false;

                        try
                        {
                            // Only ArgumentException is caught; any other exception from the
                            // detector reaches the caller.
                            isValid = new CreditCardDetector(payoutNumber).IsValid();
                        }
                        catch (ArgumentException e)
                        {
                            //Sometimes a non null payoutnumber crashes the app because it is not 13 characters
                            LogHost.Default.Debug(e, $"Error while validating credit card number");
                        }

                        return isValid;
                    }
                case PayoutMethodIdentifier.BBAN:
                    {
                        if (string.IsNullOrWhiteSpace(sortCode) || string.IsNullOrWhiteSpace(accountNumber))
                        {
                            return false;
                        }

                        // Stays false if the checker throws, and the null-coalesce below turns any
                        // null result into false.
                        bool? isValid = false;

                        try
                        {
                            isValid = new ModulusChecker().CheckBankAccount(sortCode, accountNumber);
                        }
                        catch (ArgumentException e)
                        {
                            LogHost.Default.Debug(e, $"Error while validating BBAN");
                        }

                        return isValid ?? false;
                    }
                default:
                    // Reached for enum values that have no case; the message lists every
                    // PayoutMethodIdentifier name.
                    throw new ArgumentOutOfRangeException("payoutMethodIdentifier", payoutMethodIdentifier, "Use " + StringExtensions.Join(Enum.GetNames(typeof(PayoutMethodIdentifier))));
            }
        }

        /// <summary>
        /// A string extension, also used by the IBAN case; blank input returns false without
        /// calling the validator.
        /// </summary>
        public static bool ValidateIBAN(this string payoutNumber)
        {
            if (string.IsNullOrWhiteSpace(payoutNumber))
            {
                return false;
            }

            return new IbanValidator().Validate(payoutNumber).IsValid;
        }
    }
}
