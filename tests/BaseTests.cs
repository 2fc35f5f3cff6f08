/*
 * Checks four helpers through their public calls: the last day of a month given as text, AES and
 * DES round trips with long and non-ASCII keys, cutting text with an optional ellipsis, and the
 * decimal check with and without a sign.
 */
using IxtaZo.Base;
using IxtaZo.Extention;
using Xunit;

namespace Tests
{
    public class BaseTests
    {
        [Fact]
        public void GetLastDayReadsTheYearOfFebruaryFromText()
        {
            // Leap-year rule traced: 2024 divides by 4 so February has 29 days, 1900 is a century
            // not divisible by 400 so 28, and 2000 divides by 400 so 29.
            Assert.Equal(29, DateTimeCom.GetLastDay("2", "2024"));
            Assert.Equal(28, DateTimeCom.GetLastDay("2", "1900"));
            Assert.Equal(29, DateTimeCom.GetLastDay("2", "2000"));
        }

        [Fact]
        public void LongKeysAreCutTheSameWayBothWays()
        {
            string key = "a key that is longer than thirty-two characters";
            Assert.Equal("秘密 text", "秘密 text".ToAES(key).FromAES(key));
            Assert.Equal("秘密 text", "秘密 text".ToDES(key).FromDES(key));
            // Equal ciphertexts for these two keys show that DES uses only the first eight
            // characters of the key.
            Assert.Equal("secret".ToDES("12345678"), "secret".ToDES("12345678 and more"));
            Assert.Equal("秘密 text", "秘密 text".ToAES("中文的钥匙").FromAES("中文的钥匙"));
            Assert.Equal("秘密 text", "秘密 text".ToDES("中文的钥匙").FromDES("中文的钥匙"));
        }

        [Fact]
        public void LeftCutsAndAddsAnEllipsisOnlyWhenAsked()
        {
            Assert.Equal("abc", "abcdef".Left(3));
            Assert.Equal("abc...", "abcdef".Left(3, true));
            Assert.Equal("ab", "ab".Left(3, true));
        }

        [Fact]
        public void IsValidDecimalTakesPlainNumbersOnly()
        {
            Assert.True(ValidationUtil.isValidDecimal("12.50", false));
            Assert.True(ValidationUtil.isValidDecimal("7", false));
            Assert.False(ValidationUtil.isValidDecimal("-7", false));
            Assert.True(ValidationUtil.isValidDecimal("-7", true));
            Assert.False(ValidationUtil.isValidDecimal("1 or 1=1", false));
            Assert.False(ValidationUtil.isValidDecimal("1.2.3", true));
            Assert.False(ValidationUtil.isValidDecimal("", false));
        }
    }
}
