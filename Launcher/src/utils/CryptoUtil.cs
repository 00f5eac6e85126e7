/*
 * Provides a repeating-key XOR for strings and byte arrays, hex conversion between bytes and text,
 * and AES-CBC encryption of strings. Every XOR method cycles through the shared xorVars key by
 * index, so running the same call twice restores the input. AESEncrypt outputs hex through
 * ConvertHexString, and AESDecrypt reads it back through ConvertByteArray, so the two must keep
 * the same format.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

namespace Launcher.src.utils
{
    static public class CryptoUtil
    {
        // placeholder: XOR key
        private static int[] xorVars = { 0x00 };

        /// <summary>
        /// XOR 변수값들을 이용한 텍스트 인코딩
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string Encode(string text)
        {
            // Character i is XORed with key entry i % key length, and the int result is cast back
            // to char, keeping its low 16 bits; Decode(string) and XSCrypt run the same transform,
            // so any of them undoes the others. The key array must not be empty, since i % 0
            // throws DivideByZeroException.
            StringBuilder buffer = new StringBuilder(text.Length);
            char[] chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                char c = (char)(chars[i] ^ xorVars[i % xorVars.Length]);
                buffer.Append(c);
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Overwrites the caller's array in place and returns that same array; each key entry is
        /// cut to its low 8 bits before the XOR.
        /// </summary>
        public static byte[] Encode(byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] ^= (byte)xorVars[i % xorVars.Length];
            }
            return data;
        }

        /// <summary>
        /// Same XOR as Encode(byte[]), which is why it restores the data; the passed array is
        /// changed too.
        /// </summary>
        public static byte[] Decode(byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] ^= (byte)xorVars[i % xorVars.Length];
            }
            return data;
        }

        /// <summary>
        /// XOR 변수값들을 이용한 텍스트 디코딩
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string Decode(string text)
        {
            char[] chars = text.ToCharArray();
            StringBuilder buffer = new StringBuilder(chars.Length);

            for (int i = 0; i < chars.Length; i++)
            {
                char c = (char)(chars[i] ^ xorVars[i % xorVars.Length]);
                buffer.Append(c);
            }
            return buffer.ToString();
        }

        public static string XSCrypt(string text)
        {
            StringBuilder buffer = new StringBuilder(text.Length);
            char[] chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                char c = (char)(chars[i] ^ xorVars[i % xorVars.Length]);
                buffer.Append(c);
            }
            return buffer.ToString();
        }

        public static string ConvertHexString(byte[] buffer)
        {
            StringBuilder stringBuilder = new StringBuilder(buffer.Length);
            foreach (byte x in buffer)
            {
                // Each byte becomes two uppercase hex digits, so {0x0A, 0xFF} gives "0AFF".
                stringBuilder.Append(x.ToString("X2"));
            }

            return stringBuilder.ToString();
        }

        public static byte[] ConvertByteArray(string hexStr)
        {
            // Reads the characters at even indexes in pairs as base 16, so "0AFF" gives {0x0A,
            // 0xFF}; an odd-length string throws on its last one-character Substring.
            return Enumerable.Range(0, hexStr.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hexStr.Substring(x, 2), 16)).ToArray();
        }

        public static string AESEncrypt(string plainText ,byte[] key, byte[] iv)
        {
                // The key must be 16, 24 or 32 bytes and the IV 16 bytes, or the setters throw.
                // PKCS7 pads up to the next multiple of 16 bytes, adding a full block when the
                // length already fits: 5 UTF-8 bytes give 32 hex characters, and 16 bytes give 64.
                using (Aes aes = Aes.Create())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Key = key;
                    aes.IV = iv;
                    aes.Padding = PaddingMode.PKCS7;
                    using (ICryptoTransform encryptor = aes.CreateEncryptor())
                    {
                        byte[] array = Encoding.UTF8.GetBytes(plainText);
                        return ConvertHexString(encryptor.TransformFinalBlock(array, 0, array.Length));
                    }
                }
        }
        
        public static string AESDecrypt(string encryptStr, byte[] key, byte[] iv)
        {
                // Needs the same key, IV, mode and padding as AESEncrypt. A wrong key or damaged
                // input usually fails the padding check and throws CryptographicException.
                using (Aes aes = Aes.Create())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Key = key;
                    aes.IV = iv;
                    aes.Padding = PaddingMode.PKCS7;
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        byte[] encryptBytes = ConvertByteArray(encryptStr);                        
                        return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(encryptBytes, 0, encryptBytes.Length));
                    }
                }
        }
    }
}
