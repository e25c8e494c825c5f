// Stand-in for the outside ILS.Common library: decrypts an AES-256-CBC text, Base64 of salt (16 bytes),
// IV (16 bytes) and cipher text, with a key derived from the password (PBKDF2, 10000 rounds).
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace ILS.Common.Security
{
    public static class Crypto
    {
        public static string DecryptStringAES(string cipherText, SecureString password)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            byte[] salt = new byte[16];
            byte[] iv = new byte[16];
            Buffer.BlockCopy(data, 0, salt, 0, 16);
            Buffer.BlockCopy(data, 16, iv, 0, 16);

            using (var keyBytes = new Rfc2898DeriveBytes(password.ConvertToUnsecureString(), salt, 10000))
            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(keyBytes.GetBytes(32), iv))
            using (var stream = new CryptoStream(new MemoryStream(data, 32, data.Length - 32), decryptor, CryptoStreamMode.Read))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
