/*
 * Encrypt and Decrypt must stay in step: both derive the key from the pass phrase and the stored
 * salt with the same iteration count and key size. Changing KeySize, BlockSize or
 * DerivationIterations therefore leaves data written earlier unreadable. RandomBytes supplies salt
 * and IV to Encrypt only, and GetMD5Hash works apart from the pair.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace JW_Scheduler.Helpers
{
    /// <summary>
    /// Encrypts the program's data files with a pass phrase (AES-256, key derived with PBKDF2).
    /// The cipher text is Base64 of salt (16 bytes), IV (16 bytes) and the encrypted bytes, so
    /// Decrypt with the same pass phrase gives back the plain text.
    /// </summary>
    public static class StringCipher
    {
        /// <summary>
        /// KeySize is in bytes, so 32 bytes gives a 256-bit key, and BlockSize sets the length of
        /// both the salt and the IV.
        /// </summary>
        private const int KeySize = 32;
        private const int BlockSize = 16;
        private const int DerivationIterations = 1000;

        public static string Encrypt(string plainText, string passPhrase)
        {
            // A fresh salt and IV on every call means encrypting the same text twice gives
            // different cipher text.
            var salt = RandomBytes(BlockSize);
            var iv = RandomBytes(BlockSize);
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            using (var password = new Rfc2898DeriveBytes(passPhrase, salt, DerivationIterations))
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (var encryptor = aes.CreateEncryptor(password.GetBytes(KeySize), iv))
                using (var memoryStream = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                        // PKCS7 pads the data to whole 16-byte blocks, so 5 plain bytes become 16
                        // and 16 plain bytes become 32.
                        cryptoStream.FlushFinalBlock();
                    }
                    // For 5 plain bytes, 16 + 16 + 16 = 48 bytes are joined, which Base64 turns
                    // into 64 characters.
                    return Convert.ToBase64String(salt.Concat(iv).Concat(memoryStream.ToArray()).ToArray());
                }
            }
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
            // The offsets follow Encrypt's order of joining: salt first, then IV, then cipher
            // bytes.
            var salt = cipherTextBytesWithSaltAndIv.Take(BlockSize).ToArray();
            var iv = cipherTextBytesWithSaltAndIv.Skip(BlockSize).Take(BlockSize).ToArray();
            var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip(BlockSize * 2).ToArray();
            using (var password = new Rfc2898DeriveBytes(passPhrase, salt, DerivationIterations))
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (var decryptor = aes.CreateDecryptor(password.GetBytes(KeySize), iv))
                using (var memoryStream = new MemoryStream(cipherTextBytes))
                using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                using (var reader = new StreamReader(cryptoStream, Encoding.UTF8))
                {
                    // The bytes are decoded as UTF-8, the same encoding Encrypt used.
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// The MD5 hash of the UTF-8 text, as 32 lower-case hex digits.
        /// </summary>
        public static string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                // A null input makes Encoding.UTF8.GetBytes throw ArgumentNullException.
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        private static byte[] RandomBytes(int count)
        {
            var bytes = new byte[count];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return bytes;
        }
    }
}
