/*
 * Round-trip and edge-case tests for CryptoUtil: Encode and Decode of text and bytes, XSCrypt
 * applied twice, hex conversion both ways, and AES with a fixed key and IV.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Launcher.src.utils;
using Xunit;

namespace Tests.Launcher
{
    public class CryptoUtilTests
    {
        /// <summary>
        /// Key and IV are 16 ASCII bytes each, the size of an AES-128 key and of one AES block.
        /// </summary>
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("0123456789abcdef");
        private static readonly byte[] Iv = Encoding.ASCII.GetBytes("fedcba9876543210");

        [Fact]
        public void DecodeRestoresEncodedText()
        {
            Assert.Equal("게임 launcher", CryptoUtil.Decode(CryptoUtil.Encode("게임 launcher")));
        }

        [Fact]
        public void DecodeRestoresEncodedBytes()
        {
            // The bytes include 0, 0x7F and 0xFF, so the round trip is shown to keep byte values
            // exactly and not only printable text.
            Assert.Equal(new byte[] { 0, 1, 0x7F, 0xFF }, CryptoUtil.Decode(CryptoUtil.Encode(new byte[] { 0, 1, 0x7F, 0xFF })));
        }

        [Fact]
        public void XSCryptIsItsOwnInverse()
        {
            Assert.Equal("{\"data\": []}", CryptoUtil.XSCrypt(CryptoUtil.XSCrypt("{\"data\": []}")));
        }

        [Fact]
        public void HexConversionRoundTrips()
        {
            Assert.Equal("0AFF00", CryptoUtil.ConvertHexString(new byte[] { 0x0A, 0xFF, 0x00 }));
            Assert.Equal(new byte[] { 0x0A, 0xFF, 0x00 }, CryptoUtil.ConvertByteArray("0AFF00"));
        }

        [Fact]
        public void ConvertByteArrayThrowsOnOddLength()
        {
            // An odd-length hex string cannot be split into byte pairs; the test expects
            // ArgumentOutOfRangeException for it.
            Assert.Throws<ArgumentOutOfRangeException>(() => CryptoUtil.ConvertByteArray("0AF"));
        }

        [Fact]
        public void AesDecryptRestoresAesEncryptAndFailsWithWrongKey()
        {
            var encrypted = CryptoUtil.AESEncrypt("hello", Key, Iv);
            Assert.Equal(32, encrypted.Length);
            Assert.Equal("hello", CryptoUtil.AESDecrypt(encrypted, Key, Iv));
            // Decrypting with the IV used as the key must fail, and any CryptographicException
            // subtype satisfies the test.
            Assert.ThrowsAny<CryptographicException>(() => CryptoUtil.AESDecrypt(encrypted, Iv, Iv));
        }
    }
}
