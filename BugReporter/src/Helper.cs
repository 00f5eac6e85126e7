/*
 * Encrypts a string with AES-256 in CBC mode and returns Base64 text: the first 16 decoded bytes
 * are the random IV, and the rest is the ciphertext. The key comes from a fixed passphrase, so
 * every call uses the same key and only the IV changes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BugReporter {
	public class Helper {
		const string DefaultKey = "YOUR_ENCRYPTION_KEY";
		const int KeySize = 256;
		const int IVSize = 16;
		public static string Encode(string data) {
			using (AesCryptoServiceProvider aesCryptoProvider = new AesCryptoServiceProvider
			{
				KeySize = Helper.KeySize,
				Mode = CipherMode.CBC,
				Padding = PaddingMode.PKCS7
			}) {
				byte[] key;
				#pragma warning disable CS0618
				key = new PasswordDeriveBytes(Helper.DefaultKey, null).GetBytes(Helper.KeySize / 8);
				#pragma warning restore CS0618

				aesCryptoProvider.Key = key;
				aesCryptoProvider.GenerateIV();

				ICryptoTransform encryptor = aesCryptoProvider.CreateEncryptor();
				byte[] encrypted;
				using (MemoryStream memory = new MemoryStream()) {
					using (CryptoStream stream = new CryptoStream(memory, encryptor, CryptoStreamMode.Write))
						stream.Write(Encoding.UTF8.GetBytes(data), 0, Encoding.UTF8.GetByteCount(data));
						// This runs after the CryptoStream is disposed, which writes the final
						// PKCS7-padded block. For example, 5 input bytes become 16 here, 32 with
						// the IV, and 44 Base64 characters.
						encrypted = memory.ToArray();
				}

				byte[] results = new byte[encrypted.Length + Helper.IVSize];
				Array.Copy(aesCryptoProvider.IV, 0, results, 0, Helper.IVSize);
				Array.Copy(encrypted, 0, results, Helper.IVSize, encrypted.Length);
				return Convert.ToBase64String(results);
			}
		}

	}

}
