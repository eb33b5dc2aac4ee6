/*
 * Extension methods that normalize, validate and format user-entered strings such as payout
 * numbers, IBANs, phone numbers, postal codes, URLs and job description HTML. National identity
 * and VAT checks are handed to CountryValidator, with any exception logged through Splat's LogHost
 * and reported as false. IsValidWebsiteUrl validates the output of NormalizeWebsiteUrl, and the
 * Netherlands postal code branch uses RemoveAllWhitespace. Some methods return null input
 * unchanged, while others throw on it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using CountryValidation;
using PhoneNumbers;
using Splat;

namespace GarteBex.Mobile
{
    public static class StringExtensions
    {
        /// <summary>
        /// Matches runs of whitespace, so "nl91 abna 0417" becomes "NL91ABNA0417" once upper-cased.
        /// </summary>
        static readonly Regex normalizeRegex = new Regex(@"\s+", RegexOptions.CultureInvariant);
        /// <summary>
        /// Kept as a pattern string rather than a compiled Regex; it matches every character other
        /// than a digit or a dot.
        /// </summary>
        static readonly string extractNumericRegex = "[^0-9.]";

        public static string NormalizePayoutNumber(this string str)
        {
            // Whitespace-only input such as "  " is returned unchanged rather than collapsed to
            // empty; NormalizeIban has no such guard.
            if (string.IsNullOrWhiteSpace(str))
            {
                return str;
            }
            return normalizeRegex.Replace(str, string.Empty).ToUpper();

        }

        public static string NormalizeIban(this string str)
        {
            return normalizeRegex.Replace(str, string.Empty).ToUpper();
        }

        public static int ExtractNumericCharacters(this string str)
        {
            // Dots are kept, so "€12.50" becomes "12.50", which integer parsing rejects, giving
            // -1; "abc" becomes "" and also gives -1, as does a digit run too large for int.
            return int.TryParse(Regex.Replace(str, extractNumericRegex, ""), out var value) ? value : -1;
        }

        public static string RemoveAllWhitespace(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            // A null separator splits on every whitespace character, and RemoveEmptyEntries drops
            // the gaps, so joining leaves no whitespace at all.
            return String.Join("", str.Split((string[])null, StringSplitOptions.RemoveEmptyEntries));
        }

        public static string Truncate(this string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value)) return value;
            // A negative maxLength makes Substring throw ArgumentOutOfRangeException.
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        public static bool IsValidEmailAddress(this string str)
        {
            // The pattern is upper case only, but IgnoreCase lets lower-case addresses match; the
            // final label needs at least two letters.
            var emailAddressRegex = @"^[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,}$";
            return !string.IsNullOrWhiteSpace(str) && Regex.Match(str, emailAddressRegex, RegexOptions.IgnoreCase).Success;
        }

        public static bool IsValidBsn(this string str, Country country)
        {
            try
            {
                var countryValidator = new CountryValidator();
                // Any exception from the validator is caught, logged and reported as invalid.
                return countryValidator.ValidateNationalIdentityCode(str, country).IsValid;
            }
            catch (Exception exception)
            {
                LogHost.Default.Error(exception, $"Error while validating Bsn: {exception}", nameof(IsValidBsn));
                return false;
            }
        }

        public static bool IsValidVatRegistrationNumber(this string str, Country country)
        {
            try
            {
                var countryValidator = new CountryValidator();
                return countryValidator.ValidateVAT(str, country).IsValid;
            }
            catch (Exception exception)
            {
                LogHost.Default.Error(exception, $"Error while validating Vat Registration Number: {exception}", nameof(IsValidVatRegistrationNumber));
                return false;
            }
        }

        /// <summary>
        /// Converts the first letter of a string to upper case.
        /// </summary>
        /// <param name="input">The string to convert.</param>
        /// <returns>A new string with an upper case first letter.</returns>
        public static string Capitalize(this string input)
        {
            switch (input)
            {
                case null: throw new ArgumentNullException(nameof(input));
                case "": throw new ArgumentException($"{nameof(input)} cannot be empty", nameof(input));
                // Only the first character is upper-cased, using the current culture; the rest is
                // kept as is.
                default: return input.First().ToString().ToUpper() + input.Substring(1);
            }
        }

        public static string NormalizePhoneNumber(this string str)
        {
            // "+" is turned into "00" before non-digits are stripped, so "+31 6-12" becomes
            // "0031612" instead of losing the prefix.
            return Regex.Replace(str.Replace("+", "00"), @"\D+", String.Empty);
        }

        public static bool IsValidWebsiteUrl(this string str)
        {
            // Only absolute URIs pass, so "example.com" without a scheme is rejected.
            return !string.IsNullOrWhiteSpace(str) && Uri.IsWellFormedUriString(str.NormalizeWebsiteUrl(), UriKind.Absolute);
        }

        public static string NormalizeWebsiteUrl(this string str)
        {
            return str.Replace(" ", string.Empty).ToLower();
        }

        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            // With a null source the lifted comparison is null >= 0, which is false, so the method
            // returns false instead of throwing.
            return source?.IndexOf(toCheck, comp) >= 0;
        }

        public static string FormatAppResource(this string str)
        {
            // Replaces the two-character sequence backslash-n, not an actual newline.
            return str.Replace("\\n", Environment.NewLine);
        }

        public static string Join(this string[] @this)
        {
            return string.Join(" ", @this);
        }

        public static string NormalizePostalCodeForAppCountry(this string str, CountryIdentifier countryIdentifier)
        {
            // "1234 ab" gives "1234AB" for the Netherlands; for the United Kingdom, " sw1a 1aa"
            // gives "SW1A 1AA"; other countries are only trimmed, keeping case.
            return countryIdentifier switch
            {
                CountryIdentifier.Netherlands => RemoveAllWhitespace(str).ToUpper(),
                CountryIdentifier.UnitedKingdom => str.TrimStart().ToUpper(),
                _ => str.Trim(),
            };
        }

        public static string FormatJobDescription(this string description)
        {
            // Empty paragraphs are removed first, in both br spellings, before newlines become br
            // tags.
            description = description.Replace("<p><br></p>", string.Empty);
            description = description.Replace("<p><br /></p>", string.Empty);
            description = description.Replace("\n", "<br>");
            description = description.Replace("&nbsp;", " ");
            description = description.Replace("&amp;", "&");
            description = description.Replace("&gt;", ">");

            return description;
        }
    }
}
