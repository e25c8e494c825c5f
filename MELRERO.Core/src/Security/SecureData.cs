using System;
using System.IO;
using System.Security.Cryptography;

namespace MELRERO.Core.Security
{
    /// <summary>
    /// A secret (a password's UTF-16 bytes) kept protected for the current user, so the plain bytes
    /// exist only while a caller holds the result of <see cref="Unprotect"/>.
    /// </summary>
    [Serializable]
    public sealed class SecureData
    {
        private readonly byte[] _protectedData;
        private readonly int _length;

        /// <summary>
        /// Protects a copy of the plain bytes; the caller still owns and clears <paramref name="data"/>.
        /// </summary>
        public SecureData(ZeroMemoryByteArray data)
        {
            Argument.NotNull(data, nameof(data));
            _protectedData = ProtectedData.Protect(data.Value, null, DataProtectionScope.CurrentUser);
            _length = data.Value.Length / 2;
        }

        private SecureData(byte[] protectedData, int length)
        {
            _protectedData = protectedData;
            _length = length;
        }

        /// <summary>
        /// The number of characters in the secret.
        /// </summary>
        public int Length => _length;

        /// <summary>
        /// Takes plain bytes and clears them once they are protected.
        /// </summary>
        public static SecureData FromByteArray(byte[] data)
        {
            using (var plain = new ZeroMemoryByteArray(data))
                return new SecureData(plain);
        }

        /// <summary>
        /// The reverse of <see cref="ToProtectedByteArray"/>.
        /// </summary>
        public static SecureData FromProtectedByteArray(byte[] protectedData)
        {
            Argument.NotNull(protectedData, nameof(protectedData));
            using (var plain = new ZeroMemoryByteArray(ProtectedData.Unprotect(protectedData, null, DataProtectionScope.CurrentUser)))
                return new SecureData((byte[])protectedData.Clone(), plain.Value.Length / 2);
        }

        /// <summary>
        /// The reverse of <see cref="ToEncryptedByteArray"/>: <paramref name="decryptor"/> turns the bytes back into plain ones.
        /// </summary>
        public static SecureData FromEncryptedByteArray(byte[] encryptedData, ICryptoTransform decryptor)
        {
            Argument.NotNull(encryptedData, nameof(encryptedData));
            Argument.NotNull(decryptor, nameof(decryptor));
            return FromByteArray(Transform(encryptedData, decryptor));
        }

        /// <summary>
        /// The plain bytes, to be disposed as soon as they have been used.
        /// </summary>
        public ZeroMemoryByteArray Unprotect()
        {
            return new ZeroMemoryByteArray(ProtectedData.Unprotect(_protectedData, null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// The bytes as protected for the current user, which only that user can turn back.
        /// </summary>
        public byte[] ToProtectedByteArray()
        {
            return (byte[])_protectedData.Clone();
        }

        /// <summary>
        /// The plain bytes passed through <paramref name="encryptor"/>, for another machine or user.
        /// </summary>
        public byte[] ToEncryptedByteArray(ICryptoTransform encryptor)
        {
            Argument.NotNull(encryptor, nameof(encryptor));
            using (var plain = Unprotect())
                return Transform(plain.Value, encryptor);
        }

        private static byte[] Transform(byte[] data, ICryptoTransform transform)
        {
            using (var output = new MemoryStream())
            {
                using (var stream = new CryptoStream(output, transform, CryptoStreamMode.Write))
                    stream.Write(data, 0, data.Length);
                return output.ToArray();
            }
        }
    }
}
