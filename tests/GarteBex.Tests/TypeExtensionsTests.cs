/*
 * Checks by example which Chamber of Commerce, VAT and small-business-scheme inputs the type
 * extension methods accept.
 */
using System;
using GarteBex.Mobile;
using Xunit;

namespace GarteBex.Tests
{
    /// <summary>The number and date rules of the CoC, VAT and small-business-scheme types.</summary>
    public class TypeExtensionsTests
    {
        /// <summary>
        /// KVK wants exactly eight digits with nothing around them; CRN takes eight digits or a
        /// prefix in capitals, as in R1234567 and SC123456; ON accepts the dotted form and rejects
        /// a changed first digit.
        /// </summary>
        [Theory]
        [InlineData(CocNumberType.KVK, "12345678", true)]
        [InlineData(CocNumberType.KVK, "1234567", false)]
        [InlineData(CocNumberType.KVK, " 12345678", false)]
        [InlineData(CocNumberType.KVK, null, false)]
        [InlineData(CocNumberType.CRN, "12345678", true)]
        [InlineData(CocNumberType.CRN, "R1234567", true)]
        [InlineData(CocNumberType.CRN, "SC123456", true)]
        [InlineData(CocNumberType.CRN, "sc123456", false)]
        [InlineData(CocNumberType.CRN, "XX123456", false)]
        [InlineData(CocNumberType.ON, "0123.456.789", true)]
        [InlineData(CocNumberType.ON, "1123456789", true)]
        [InlineData(CocNumberType.ON, "2123456789", false)]
        public void IsValidCocNumber(CocNumberType type, string number, bool expected)
        {
            Assert.Equal(expected, type.IsValidCocNumber(number));
        }

        /// <summary>
        /// BTW needs a capital NL and two digits after B; BTW_BE accepts spaces and dots, and like
        /// ON rejects a changed first digit.
        /// </summary>
        [Theory]
        [InlineData(VatNumberType.BTW, "NL123456789B01", true)]
        [InlineData(VatNumberType.BTW, "NL123456789B1", false)]
        [InlineData(VatNumberType.BTW, "nl123456789B01", false)]
        [InlineData(VatNumberType.BTW_BE, "BE 0123.456.789", true)]
        [InlineData(VatNumberType.BTW_BE, "BE0123456789", true)]
        [InlineData(VatNumberType.BTW_BE, "BE2123456789", false)]
        // UTR: the first digit is the check digit of the weighted sum of the other nine.
        [InlineData(VatNumberType.UTR, "1123456789", true)]
        [InlineData(VatNumberType.UTR, "11234 56789", true)]
        [InlineData(VatNumberType.UTR, "2123456789", false)]
        [InlineData(VatNumberType.UTR, "112345678", false)]
        [InlineData(VatNumberType.UTR, "112345678A", false)]
        [InlineData(VatNumberType.UTR, null, false)]
        public void IsValidVatNumber(VatNumberType type, string number, bool expected)
        {
            Assert.Equal(expected, type.IsValidVatNumber(number));
        }

        /// <summary>
        /// Every accepted NL or BE date here is the first of its month; the cases reject other days
        /// and months, dates in earlier years, and a null scheme type.
        /// </summary>
        [Theory]
        [InlineData(SmallBusinessSchemeType.NL, "2020-04-01", true)]
        [InlineData(SmallBusinessSchemeType.NL, "2020-10-01", true)]
        [InlineData(SmallBusinessSchemeType.NL, "2020-04-02", false)]
        [InlineData(SmallBusinessSchemeType.NL, "2020-05-01", false)]
        [InlineData(SmallBusinessSchemeType.NL, "2019-01-01", false)]
        [InlineData(SmallBusinessSchemeType.BE, "2022-07-01", true)]
        [InlineData(SmallBusinessSchemeType.BE, "2022-04-01", false)]
        [InlineData(SmallBusinessSchemeType.BE, "2021-07-01", false)]
        [InlineData(null, "2022-07-01", false)]
        public void ValidSmallBusinessSchemeStartingDate(SmallBusinessSchemeType? type, string date, bool expected)
        {
            // The dates are in ISO form, which DateTime.Parse reads the same under any culture.
            Assert.Equal(expected, type.ValidSmallBusinessSchemeStartingDate(DateTime.Parse(date)));
        }
    }
}
