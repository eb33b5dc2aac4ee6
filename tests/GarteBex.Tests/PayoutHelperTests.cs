/*
 * Checks PayoutHelper.ValidateContractorPayoutNumber for each payout method.
 */
using System;
using GarteBex.Mobile;
using Xunit;

namespace GarteBex.Tests
{
    public class PayoutHelperTests
    {
        /// <summary>
        /// IBAN is checked on its checksum, so changing one digit fails. Blank or whitespace values
        /// fail, BBAN needs both the sort code and the account number, and a null method gives
        /// false.
        /// </summary>
        [Theory]
        [InlineData(PayoutMethodIdentifier.IBAN, "NL91ABNA0417164300", null, null, true)]
        [InlineData(PayoutMethodIdentifier.IBAN, "NL91ABNA0417164301", null, null, false)]
        [InlineData(PayoutMethodIdentifier.IBAN, " ", null, null, false)]
        [InlineData(PayoutMethodIdentifier.CreditCard, "", null, null, false)]
        [InlineData(PayoutMethodIdentifier.BBAN, null, "", "12345678", false)]
        [InlineData(PayoutMethodIdentifier.BBAN, null, "123456", " ", false)]
        [InlineData(null, "NL91ABNA0417164300", null, null, false)]
        public void ValidateContractorPayoutNumber_ChecksTheNumberOfTheMethod(PayoutMethodIdentifier? method, string payoutNumber, string sortCode, string accountNumber, bool expected)
        {
            Assert.Equal(expected, PayoutHelper.ValidateContractorPayoutNumber(method, payoutNumber, sortCode, accountNumber));
        }

        [Fact]
        public void ValidateContractorPayoutNumber_ThrowsForAnUnknownMethod()
        {
            // A method value outside the enum throws instead of returning false.
            Assert.Throws<ArgumentOutOfRangeException>(() => PayoutHelper.ValidateContractorPayoutNumber((PayoutMethodIdentifier)99, "1", "1", "1"));
        }
    }
}
