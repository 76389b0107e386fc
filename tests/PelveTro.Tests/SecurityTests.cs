/*
 * Checks the Security key cipher: a 32-character key round-trips unchanged and a short key comes
 * back padded with F.
 */
using PelveTro;
using Xunit;

namespace PelveTro.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void Key_RoundTrips_ShortKeyIsPaddedWithF_WrongLengthDecryptsToEmpty()
        {
            Security security = new Security();

            Assert.Equal("0123456789ABCDEF0123456789ABCDEF", security.GetDecryptData(security.SetEncryptData("0123456789ABCDEF0123456789ABCDEF")));
            Assert.Equal("1234FFFFFFFFFFFFFFFFFFFFFFFFFFFF", security.GetDecryptData(security.SetEncryptData("1234")));
            // Text that was never encrypted, here 1234, decrypts to an empty string.
            Assert.Equal(string.Empty, security.GetDecryptData("1234"));
        }
    }
}
