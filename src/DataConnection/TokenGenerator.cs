using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Builds the encrypted request tokens sent to the licence, sharing and diagnostics
    /// functions. The text is encrypted with AES under the SHA-256 hash of the code, and a fresh
    /// IV is put in front, so the same text gives a different token each time.
    /// </summary>
    public static class TokenGenerator
    {
        public static string Encrypt(string text, string code)
        {
            using (var aes = Aes.Create())
            using (var sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(code ?? ""));
                aes.GenerateIV();
                using (var memoryStream = new MemoryStream())
                {
                    memoryStream.Write(aes.IV, 0, aes.IV.Length);
                    using (var cryptoStream = new CryptoStream(memoryStream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var bytes = Encoding.UTF8.GetBytes(text ?? "");
                        cryptoStream.Write(bytes, 0, bytes.Length);
                    }
                    return Convert.ToBase64String(memoryStream.ToArray());
                }
            }
        }
    }
}
