using System;
using System.Runtime.InteropServices;
using System.Security;

namespace MELRERO.Core.Security
{
    /// <summary>
    /// Moves secrets between <see cref="SecureString"/> and <see cref="SecureData"/> as UTF-16 bytes; a
    /// <see langword="null"/> stays <see langword="null"/>.
    /// </summary>
    public static class SecureStringExtensions
    {
        public static SecureData ToSecureData(this SecureString value)
        {
            if (value == null) return null;
            IntPtr chars = Marshal.SecureStringToGlobalAllocUnicode(value);
            try
            {
                var bytes = new byte[value.Length * 2];
                Marshal.Copy(chars, bytes, 0, bytes.Length);
                return SecureData.FromByteArray(bytes);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(chars);
            }
        }

        public static SecureString FromSecureData(this SecureData value)
        {
            if (value == null) return null;
            using (var plain = value.Unprotect())
                return ToSecureString(plain.Value);
        }

        /// <summary>
        /// Whether the two secrets differ: in length or in any character. Two <see langword="null"/>
        /// secrets do not differ.
        /// </summary>
        public static bool Compare(SecureString first, SecureString second)
        {
            if (first == null || second == null) return !ReferenceEquals(first, second);
            if (first.Length != second.Length) return true;
            IntPtr chars1 = Marshal.SecureStringToGlobalAllocUnicode(first);
            IntPtr chars2 = Marshal.SecureStringToGlobalAllocUnicode(second);
            try
            {
                for (int i = 0; i < first.Length * 2; i += 2)
                    if (Marshal.ReadInt16(chars1, i) != Marshal.ReadInt16(chars2, i)) return true;
                return false;
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(chars1);
                Marshal.ZeroFreeGlobalAllocUnicode(chars2);
            }
        }

        /// <summary>
        /// A <see cref="SecureString"/> holding the characters, which are then cleared.
        /// </summary>
        public static unsafe SecureString FromClearTextCharArray(this char[] value)
        {
            if (value == null) return null;
            try
            {
                fixed (char* chars = value)
                    return new SecureString(chars, value.Length);
            }
            finally
            {
                Array.Clear(value, 0, value.Length);
            }
        }

        /// <summary>
        /// The secret of <see cref="SecureData.ToProtectedByteArray"/> as a <see cref="SecureString"/>.
        /// </summary>
        public static SecureString FromProtectedByteArray(this byte[] protectedData)
        {
            return SecureData.FromProtectedByteArray(protectedData).FromSecureData();
        }

        private static unsafe SecureString ToSecureString(byte[] utf16)
        {
            // An empty array is fixed as a null pointer, which SecureString refuses.
            if (utf16.Length == 0) return new SecureString();
            fixed (byte* chars = utf16)
            {
                return new SecureString((char*)chars, utf16.Length / 2);
            }
        }
    }
}
