/*
 * Checks by example how digits are pulled from strings and how phone and payout numbers are
 * normalized.
 */
using GarteBex.Mobile;
using Xunit;

namespace GarteBex.Tests
{
    public class StringExtensionsTests
    {
        /// <summary>
        /// -1 covers a decimal point, no digits at all, and 99999999999, which is larger than the
        /// int maximum 2147483647.
        /// </summary>
        [Theory]
        [InlineData("ab12x3", 123)]
        [InlineData("1.5", -1)]
        [InlineData("abc", -1)]
        [InlineData("99999999999", -1)]
        public void ExtractNumericCharacters_KeepsDigits_OrGivesMinusOne(string input, int expected)
        {
            Assert.Equal(expected, input.ExtractNumericCharacters());
        }

        /// <summary>
        /// "+31 6-12" gives "0031612": the plus becomes 00 and the space and dash are dropped.
        /// </summary>
        [Theory]
        [InlineData("+31 6-12", "0031612")]
        [InlineData("06 1234 5678", "0612345678")]
        public void NormalizePhoneNumber_TurnsPlusIntoZeros_AndDropsTheRest(string input, string expected)
        {
            Assert.Equal(expected, input.NormalizePhoneNumber());
        }

        /// <summary>
        /// A string of only spaces is returned unchanged, and null stays null.
        /// </summary>
        [Theory]
        [InlineData(" nl91 abna 0417 1643 00 ", "NL91ABNA0417164300")]
        [InlineData("  ", "  ")]
        [InlineData(null, null)]
        public void NormalizePayoutNumber_DropsWhitespace_AndUpperCases(string input, string expected)
        {
            Assert.Equal(expected, input.NormalizePayoutNumber());
        }
    }
}
