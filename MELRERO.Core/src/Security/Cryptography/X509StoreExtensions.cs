using Microsoft.Win32;
using MELRERO.Core.Win32;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace MELRERO.Core.Security.Cryptography
{
    /// <summary>
    ///   Extensions for the System.Security.Cryptography.X509Certificates.X509Store class.
    /// </summary>
    public static class X509StoreExtensions
    {
        // X509_ASN_ENCODING | PKCS_7_ASN_ENCODING
        private const uint AsnEncoding = 0x00010001;

        // CERT_STORE_READONLY_FLAG | CERT_STORE_OPEN_EXISTING_FLAG
        private const uint ReadOnlyOpenExistingFlags = 0xC000;

        /// <summary>
        /// The default mode to open or create a store file with read-write access.
        /// </summary>
        private const uint ReadWriteFlags = 0x10000;

        // CERT_STORE_OPEN_EXISTING_FLAG
        private const uint OpenExistingFlag = 0x4000;

        /// <summary>
        ///   Imports an X509 certificate store from a file.
        /// </summary>
        /// <param name="filePath">
        ///   Path of the file to open.
        /// </param>
        /// <param name="openMode">
        ///   A bitwise combination of the enumeration values.
        /// </param>
        /// <returns>
        ///   The imported <see cref="System.Security.Cryptography.X509Certificates.X509Store"/>.
        /// </returns>
        public static X509Store FromFile(string filePath, OpenFlags openMode)
        {
            Argument.NotNullOrEmpty(filePath, nameof(filePath));

            uint flags = 0;
            // ReadOnly, alone or with OpenExistingOnly or IncludeArchived, maps to read-only
            // open-existing; any other mode without ReadWrite leaves the flags at zero.
            if ((openMode & ~(OpenFlags.OpenExistingOnly | OpenFlags.IncludeArchived)) == OpenFlags.ReadOnly)
                flags = ReadOnlyOpenExistingFlags;

            // ReadWrite overrides the flags set above; the open-existing bit is added only when
            // the caller asks for it.
            if ((openMode & OpenFlags.ReadWrite) == OpenFlags.ReadWrite)
            {
                flags = ReadWriteFlags;
                if ((openMode & OpenFlags.OpenExistingOnly) == OpenFlags.OpenExistingOnly)
                    flags |= OpenExistingFlag;
            }

            using (var store = NativeMethods.CryptoApi.CertOpenStore(new System.IntPtr(NativeMethods.CERT_STORE_PROV_FILENAME),
                                                                     AsnEncoding,
                                                                     System.IntPtr.Zero,
                                                                     flags,
                                                                     filePath))
            {
                // The native store handle is disposed after conversion, which relies on
                // ToX509Store taking its own reference to the store.
                if (store == null || store.IsInvalid)
                    throw new CryptographicException(Marshal.GetLastWin32Error());

                return store.ToX509Store();
            }
        }

        /// <summary>
        ///   Imports an X509 certificate store from a registry key.
        /// </summary>
        /// <param name="key">
        ///   The registry key.
        /// </param>
        /// <param name="writable">
        ///   <c>true</c> to set the store to writable; otherwise, <c>false</c>.
        /// </param>
        /// <returns>
        ///   The imported <see cref="System.Security.Cryptography.X509Certificates.X509Store"/>.
        /// </returns>
        public static X509Store FromRegistryKey(RegistryKey key, bool writable)
        {
            Argument.NotNull(key, nameof(key));

            // A writable store is opened with no flags; otherwise it is read-only.
            var flags = writable ? 0 : NativeMethods.CERT_STORE_READONLY_FLAG;

            using (var store = NativeMethods.CryptoApi.CertOpenStore(new System.IntPtr(NativeMethods.CERT_STORE_PROV_REG),
                                                                     0,
                                                                     System.IntPtr.Zero,
                                                                     flags,
                                                                     key.Handle))
            {
                if (store == null || store.IsInvalid)
                    throw new CryptographicException(Marshal.GetLastWin32Error());

                // Auto-resync keeps the store in step with later changes to the registry key; a
                // failure here is reported instead of returning a store that would go stale.
                if (!NativeMethods.CryptoApi.CertControlStore(store,
                                                              0,
                                                              NativeMethods.CERT_STORE_CTRL_AUTO_RESYNC,
                                                              System.IntPtr.Zero))
                {
                    throw new CryptographicException(Marshal.GetLastWin32Error());
                }

                return store.ToX509Store();
            }
        }
    }
}
