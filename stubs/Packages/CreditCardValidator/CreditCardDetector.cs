// Stand-in for the CreditCardValidator package (not served here): the card brand from the number's leading digits
// (American Express, Maestro, MasterCard, Visa; any other is Unknown) and the full check: a known brand, one of
// its lengths and the Luhn check digit. Spaces are ignored; any other non-digit throws ArgumentException.
using System;
using System.Linq;

namespace CreditCardValidator
{
    public enum CardIssuer
    {
        Unknown,
        AmericanExpress,
        Maestro,
        MasterCard,
        Visa
    }

    public class CreditCardDetector
    {
        public CreditCardDetector(string ccNumber)
        {
            CardNumber = CreditCardBrands.Digits(ccNumber);
            Brand = CreditCardBrands.FromPrefix(CardNumber);
        }

        public string CardNumber { get; }

        public CardIssuer Brand { get; }

        public bool IsValid() => Brand != CardIssuer.Unknown && CreditCardBrands.HasValidLength(Brand, CardNumber.Length) && IsLuhnValid(CardNumber);

        /// <summary>
        /// From the right, every second digit doubled (less 9 above 9); the sum is a multiple of 10.
        /// </summary>
        internal static bool IsLuhnValid(string digits)
        {
            var sum = 0;
            for (var i = 0; i < digits.Length; i++)
            {
                var digit = digits[digits.Length - 1 - i] - '0';
                if (i % 2 == 1)
                    digit = digit * 2 > 9 ? digit * 2 - 9 : digit * 2;
                sum += digit;
            }
            return sum % 10 == 0;
        }
    }

    public static class CreditCardBrands
    {
        /// <summary>
        /// The brand from the leading digits alone, so a partly typed number already has one.
        /// </summary>
        public static CardIssuer CreditCardBrandIgnoreLength(this string cardNumber) => FromPrefix(Digits(cardNumber));

        internal static string Digits(string cardNumber)
        {
            var digits = (cardNumber ?? string.Empty).Replace(" ", string.Empty);
            if (digits.Length == 0 || !digits.All(c => c >= '0' && c <= '9'))
                throw new ArgumentException("A card number has digits and spaces only.", nameof(cardNumber));
            return digits;
        }

        internal static CardIssuer FromPrefix(string digits)
        {
            if (StartsWithAny(digits, "34", "37"))
                return CardIssuer.AmericanExpress;
            if (StartsWithAny(digits, "5018", "5020", "5038", "5893", "6304", "6759", "6761", "6762", "6763"))
                return CardIssuer.Maestro;
            if (InRange(digits, 2, 51, 55) || InRange(digits, 4, 2221, 2720))
                return CardIssuer.MasterCard;
            if (digits.StartsWith("4"))
                return CardIssuer.Visa;
            return CardIssuer.Unknown;
        }

        internal static bool HasValidLength(CardIssuer brand, int length)
        {
            switch (brand)
            {
                case CardIssuer.AmericanExpress:
                    return length == 15;
                case CardIssuer.Maestro:
                    return length >= 12 && length <= 19;
                case CardIssuer.MasterCard:
                    return length == 16;
                case CardIssuer.Visa:
                    return length == 13 || length == 16 || length == 19;
                default:
                    return false;
            }
        }

        private static bool StartsWithAny(string digits, params string[] prefixes) => prefixes.Any(digits.StartsWith);

        private static bool InRange(string digits, int prefixLength, int low, int high)
        {
            if (digits.Length < prefixLength)
                return false;
            var prefix = int.Parse(digits.Substring(0, prefixLength));
            return prefix >= low && prefix <= high;
        }
    }
}
