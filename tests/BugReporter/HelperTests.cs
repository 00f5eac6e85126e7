/*
 * Checks that Helper.Encode gives Base64 of a 16-byte IV followed by whole AES blocks, and that
 * two encodings of the same text differ.
 */
using System;
using Xunit;

namespace Tests.BugReporter
{
    public class HelperTests
    {
        /// <summary>
        /// With PKCS7 an empty or short text pads to one block (16 + 16 = 32), and an exact 16-byte
        /// text gains a whole padding block (16 + 32 = 48).
        /// </summary>
        [Theory]
        [InlineData("", 32)]
        [InlineData("hello", 32)]
        [InlineData("0123456789abcdef", 48)]
        public void EncodeGivesIvFollowedByWholeAesBlocks(string text, int length)
        {
            // 16-byte IV, then PKCS7-padded 16-byte blocks
            var bytes = Convert.FromBase64String(global::BugReporter.Helper.Encode(text));
            Assert.Equal(length, bytes.Length);
        }

        [Fact]
        public void EncodeDiffersBetweenCalls()
        {
            Assert.NotEqual(global::BugReporter.Helper.Encode("hello"), global::BugReporter.Helper.Encode("hello"));
        }
    }
}
