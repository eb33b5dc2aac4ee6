// Stand-in for the ModulusChecking package (not served here): UK sort code and account number check. The real
// check picks a weighting per sort-code range from Vocalink's tables, which are not in the tree; without them no
// weighting can be chosen correctly, so this checks the format only (a 6-digit sort code, an 8-digit account
// number; spaces and dashes ignored). That is also what Vocalink's rules say for a sort code the tables do not
// list: the account number is taken as valid.
using System.Linq;

namespace ModulusChecking
{
    public class ModulusChecker
    {
        public bool CheckBankAccount(string sortCode, string accountNumber) =>
            HasDigits(sortCode, 6) && HasDigits(accountNumber, 8);

        private static bool HasDigits(string value, int count)
        {
            var digits = (value ?? string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty);
            return digits.Length == count && digits.All(c => c >= '0' && c <= '9');
        }
    }
}
