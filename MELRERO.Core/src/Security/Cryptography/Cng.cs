using System;
using System.Security.Cryptography;

namespace MELRERO.Core.Security.Cryptography
{
    /// <summary>
    /// Helpers over CNG keys, always held in the Microsoft software key storage provider.
    /// </summary>
    public static class Cng
    {
        /// <summary>
        /// Creates a temporary RSA key.
        /// </summary>
        /// <param name="keyLength">The length of the key to create. Pass <c>0</c> for the default 
        /// value.</param>
        /// <returns>The new key.</returns>
        public static RSACng CreateRsaKey(short keyLength)
        {
            Argument.Nonnegative(keyLength, nameof(keyLength));
            // Zero selects RSACng's own default size; the key is ephemeral and never named.
            return (keyLength == 0) ? new RSACng() : new RSACng(keyLength);
        }

        /// <summary>
        /// Creates a persistent RSA key.
        /// </summary>
        /// <param name="keyLength">The length of the key to create.</param>
        /// <param name="keyName">The name of the key to create.</param>
        /// <param name="machineKey">Set to <c>true</c> to create the key for all users; <c>false</c> to create the key for the current user only.</param>
        /// <returns>The new key.</returns>
        public static RSACng CreateRsaKey(short keyLength, string keyName, bool machineKey)
        {
            Argument.Nonnegative(keyLength, nameof(keyLength));
            Argument.NotNullOrEmpty(keyName, nameof(keyName));

            CngKeyCreationParameters creationParams = new CngKeyCreationParameters
            {
                ExportPolicy = CngExportPolicies.AllowExport | CngExportPolicies.AllowPlaintextExport,
                KeyCreationOptions = machineKey ? CngKeyCreationOptions.MachineKey : CngKeyCreationOptions.None,
                Provider = CngProvider.MicrosoftSoftwareKeyStorageProvider
            };

            // Zero becomes 2048 bits here because the Length property needs an explicit value,
            // e.g. 0 gives bytes 00 08 00 00 in little-endian.
            uint length = (keyLength != 0) ? (uint)keyLength : 2048u;
            CngProperty keyLengthProperty =
                new CngProperty("Length", BitConverter.GetBytes(length),
                CngPropertyOptions.None);
            creationParams.Parameters.Add(keyLengthProperty);

            // RSACng takes its own handle to the key, so disposing this CngKey does not invalidate
            // the returned object.
            using (CngKey key = CngKey.Create(CngAlgorithm.Rsa, keyName, creationParams))
            {
                return new RSACng(key);
            }
        }

        /// <summary>
        /// Deletes an RSA key.
        /// </summary>
        /// <param name="keyName">The name of the key to delete.</param>
        /// <param name="machineKey">Set to <c>true</c> if the key was created for all users; <c>false</c> if the key was created for the current user only.</param>
        public static void DeleteKey(string keyName, bool machineKey)
        {
            DeleteKey(keyName, machineKey, true);
        }

        /// <summary>
        /// Deletes an RSA key.
        /// </summary>
        /// <param name="keyName">The name of the key to delete.</param>
        /// <param name="machineKey">Set to <c>true</c> if the key was created for all users; <c>false</c> if the key was created for the current user only.</param>
        /// <param name="throwIfMissing">Set to <c>true</c> to throw an exception if the key does not exist; <c>false</c> to return <c>false</c> if the key does not exist.</param>
        /// <returns><c>true</c> if the key was successfully deleted; otherwise, <c>false</c>.</returns>
        public static bool DeleteKey(string keyName, bool machineKey, bool throwIfMissing)
        {
            Argument.NotNullOrEmpty(keyName, nameof(keyName));

            // Checking existence first avoids relying on the exception from Open to detect a
            // missing key; with throwIfMissing true, Open throws for a missing key.
            if (!throwIfMissing)
            {
                bool exists = CngKey.Exists(keyName, CngProvider.MicrosoftSoftwareKeyStorageProvider, machineKey ? CngKeyOpenOptions.MachineKey : CngKeyOpenOptions.None);
                if (!exists)
                {
                    return false;
                }
            }

            using (CngKey key = CngKey.Open(keyName, CngProvider.MicrosoftSoftwareKeyStorageProvider, machineKey ? CngKeyOpenOptions.MachineKey : CngKeyOpenOptions.None))
            {
                // Delete removes the key from storage permanently, not just this handle.
                key.Delete();
            }

            return true;
        }

        /// <summary>
        /// Opens an RSA key.
        /// </summary>
        /// <param name="keyName">The name of the key to open.</param>
        /// <param name="machineKey">Set to <c>true</c> if the key was created for all users; <c>false</c> if the key was created for the current user only.</param>
        /// <returns>The new key.</returns>
        public static RSACng OpenRsaKey(string keyName, bool machineKey)
        {
            Argument.NotNullOrEmpty(keyName, nameof(keyName));

            // Throws if no key of that name exists in the chosen user or machine scope.
            using (CngKey key = CngKey.Open(keyName, CngProvider.MicrosoftSoftwareKeyStorageProvider, machineKey ? CngKeyOpenOptions.MachineKey : CngKeyOpenOptions.None))
            {
                return new RSACng(key);
            }
        }
    }
}
