/*
 * Checks that a known key returns its stored message, while an unknown key throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void KnownKeyGivesItsMessageAndUnknownKeyThrows()
        {
            var strings = new Utilities.Strings();
            Assert.Equal("Sorry, your company file is too large to upload.", strings.GetString("FILE_TOO_BIG"));
            // This key differs from the known one only in case, so the lookup must be
            // case-sensitive.
            Assert.Throws<KeyNotFoundException>(() => strings.GetString("file_too_big"));
        }
    }
}
