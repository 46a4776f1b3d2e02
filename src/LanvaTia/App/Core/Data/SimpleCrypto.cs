/*
 * Turns save text into Base64 AES-CBC cipher text and back with one fixed key. Encrypt draws a
 * fresh IV on each call and stores it in front of the cipher text. Decrypt reads the IV back from
 * there.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LanvaTia.App.Core.Data
{
    /// <summary>
    /// Encrypts saved data with AES, its key derived from the secret it is built with.
    /// </summary>
    public class SimpleCrypto
    {
        private byte[] m_Key;

        public SimpleCrypto(string secret)
        {
            // SHA-256 always yields 32 bytes, so AES runs with a 256-bit key whatever the secret's
            // length.
            m_Key = SHA256.HashData(Encoding.UTF8.GetBytes(secret));
        }

        /// <summary>
        /// Base64 of a random IV followed by the cipher text.
        /// </summary>
        public string Encrypt(string plainText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_Key;
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                // EncryptCbc pads with PKCS7 by default; e.g. 20 bytes of text give 32 bytes of
                // cipher, 48 with the IV.
                byte[] cipher = aes.EncryptCbc(plain, aes.IV);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public string Decrypt(string encrypted)
        {
            byte[] data = Convert.FromBase64String(encrypted);
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_Key;
                // BlockSize is 128 bits, so the IV is the first 16 bytes.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, iv.Length, data.Length - iv.Length), iv);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
