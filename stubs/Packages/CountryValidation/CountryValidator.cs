// Stand-in for the CountryValidation package (not served here): national identity numbers, VAT numbers and postal
// codes of the four countries the app serves, checked by their public rules:
// - national id: NL BSN (11-proof), GB National Insurance number (format), BE national number (mod 97, also for
//   births from 2000), FR INSEE number (mod 97 key, Corsica 2A/2B counted as 19/18);
// - VAT: NL NL#########B## (BSN 11-proof or ISO 7064 mod 97-10), GB 9 or 12 digits (HMRC mod 97, old and new
//   schemes), BE 0/1 + 9 digits (mod 97), FR 2-digit key + SIREN (Luhn, key = (12 + 3 x SIREN) mod 97; the newer
//   letter keys are not covered);
// - postal code: NL 1234 AB, GB postcode, BE 4 digits, FR 5 digits.
// Spaces, dots and dashes are ignored, and a VAT number may start with its country code.
using System.Linq;
using System.Text.RegularExpressions;

namespace CountryValidation
{
    public enum Country
    {
        BE,
        FR,
        GB,
        NL
    }

    public class ValidationResult
    {
        public ValidationResult(bool isValid)
        {
            IsValid = isValid;
        }

        public bool IsValid { get; }
    }

    public class CountryValidator
    {
        public ValidationResult ValidateNationalIdentityCode(string id, Country country)
        {
            var code = Compact(id);
            switch (country)
            {
                case Country.NL:
                    return new ValidationResult(IsDigits(code) && (code.Length == 8 || code.Length == 9) && IsElevenProof(code.PadLeft(9, '0')));
                case Country.GB:
                    return new ValidationResult(Regex.IsMatch(code, "^(?!BG|GB|KN|NK|NT|TN|ZZ)[A-CEGHJ-PR-TW-Z][A-CEGHJ-NPR-TW-Z][0-9]{6}[A-D]$"));
                case Country.BE:
                    {
                        if (!IsDigits(code) || code.Length != 11)
                            return new ValidationResult(false);
                        var number = long.Parse(code.Substring(0, 9));
                        var check = int.Parse(code.Substring(9));
                        return new ValidationResult(97 - number % 97 == check || 97 - (2000000000L + number) % 97 == check);
                    }
                case Country.FR:
                    {
                        if (!Regex.IsMatch(code, "^[1-478][0-9]{4}([0-9]{2}|2A|2B)[0-9]{8}$"))
                            return new ValidationResult(false);
                        var number = long.Parse(code.Substring(0, 13).Replace("2A", "19").Replace("2B", "18"));
                        return new ValidationResult(97 - number % 97 == int.Parse(code.Substring(13)));
                    }
                default:
                    return new ValidationResult(false);
            }
        }

        public ValidationResult ValidateVAT(string vat, Country country)
        {
            var code = Compact(vat);
            if (code.StartsWith(country.ToString()))
                code = code.Substring(2);
            switch (country)
            {
                case Country.NL:
                    return new ValidationResult(Regex.IsMatch(code, "^[0-9]{9}B[0-9]{2}$")
                        && long.Parse(code.Substring(0, 9)) > 0 && int.Parse(code.Substring(10)) > 0
                        && (IsElevenProof(code.Substring(0, 9)) || Mod97("NL" + code) == 1));
                case Country.GB:
                    {
                        if (!IsDigits(code) || (code.Length != 9 && code.Length != 12))
                            return new ValidationResult(false);
                        var weights = new[] { 8, 7, 6, 5, 4, 3, 2, 10, 1 };
                        var checksum = weights.Select((weight, i) => weight * (code[i] - '0')).Sum() % 97;
                        return new ValidationResult(int.Parse(code.Substring(0, 3)) >= 100 ? checksum == 0 || checksum == 42 || checksum == 55 : checksum == 0);
                    }
                case Country.BE:
                    {
                        if (code.Length == 9)
                            code = "0" + code;
                        return new ValidationResult(IsDigits(code) && code.Length == 10 && (code[0] == '0' || code[0] == '1')
                            && (long.Parse(code.Substring(0, 8)) + int.Parse(code.Substring(8))) % 97 == 0);
                    }
                case Country.FR:
                    {
                        if (!IsDigits(code) || code.Length != 11)
                            return new ValidationResult(false);
                        var siren = code.Substring(2);
                        return new ValidationResult((siren.StartsWith("000") || CreditCardValidator.CreditCardDetector.IsLuhnValid(siren))
                            && int.Parse(code.Substring(0, 2)) == (long.Parse(siren) * 100 + 12) % 97);
                    }
                default:
                    return new ValidationResult(false);
            }
        }

        public ValidationResult ValidateZIPCode(string zip, Country country)
        {
            var code = zip?.Trim() ?? string.Empty;
            switch (country)
            {
                case Country.NL:
                    return new ValidationResult(Regex.IsMatch(code, "^[1-9][0-9]{3} ?(?!SA|SD|SS)[A-Z]{2}$", RegexOptions.IgnoreCase));
                case Country.GB:
                    return new ValidationResult(Regex.IsMatch(code, "^(GIR ?0AA|[A-Z]{1,2}[0-9][A-Z0-9]? ?[0-9][A-Z]{2})$", RegexOptions.IgnoreCase));
                case Country.BE:
                    return new ValidationResult(Regex.IsMatch(code, "^[1-9][0-9]{3}$"));
                case Country.FR:
                    return new ValidationResult(Regex.IsMatch(code, "^[0-9]{5}$"));
                default:
                    return new ValidationResult(false);
            }
        }

        private static string Compact(string value) =>
            new string((value ?? string.Empty).Where(c => c != ' ' && c != '.' && c != '-').ToArray()).ToUpperInvariant();

        private static bool IsDigits(string value) => value.Length > 0 && value.All(c => c >= '0' && c <= '9');

        /// <summary>
        /// 9 digits: 9 x d1 + 8 x d2 + ... + 2 x d8 - d9 is a multiple of 11, and not all zero.
        /// </summary>
        private static bool IsElevenProof(string digits)
        {
            var sum = Enumerable.Range(0, 8).Sum(i => (9 - i) * (digits[i] - '0')) - (digits[8] - '0');
            return sum % 11 == 0 && digits.Any(c => c != '0');
        }

        /// <summary>
        /// ISO 7064 mod 97-10 remainder, letters counted as 10 (A) to 35 (Z).
        /// </summary>
        private static int Mod97(string value)
        {
            var remainder = 0;
            foreach (var c in value)
                remainder = char.IsDigit(c) ? (remainder * 10 + (c - '0')) % 97 : (remainder * 100 + (c - 'A' + 10)) % 97;
            return remainder;
        }
    }
}
