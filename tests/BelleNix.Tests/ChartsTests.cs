/*
 * Pins EncryptString's output for one input with non-ASCII letters to a fixed string.
 */
using BelleNix.Charts.Helper;
using Xunit;

namespace BelleNix.Tests
{
    public class ChartsTests
    {
        [Fact]
        public void EncryptStringEncodesTheUtf8BytesOfNonAsciiText()
        {
            Assert.Equal("R3LDvMOfZSwgWm/Dqw==", EncryptionHelper.EncryptString("Grüße, Zoë"));
        }
    }
}
