using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using MELRERO.Core.Win32;

namespace MELRERO.Core.Security.Cryptography
{
    /// <summary>
    /// Static helpers over the legacy CryptoAPI provider; every key here lives in provider type 24
    /// under the Enhanced RSA and AES provider, so open and delete calls must name the same
    /// provider and store that creation used.
    /// </summary>
    public static class Capi
    {
        /// <summary>
        /// Creates a temporary RSA key.
        /// </summary>
        /// <param name="keyLength">The length of the key to create.</param>
        /// <returns>The new key.</returns>
        public static RSACryptoServiceProvider CreateRsaKey(short keyLength)
        {
            Argument.Nonnegative(keyLength, nameof(keyLength));

            // No container name is given and CreateEphemeralKey is set, so the key is held in
            // memory only and nothing persists once the object is disposed.
            CspParameters cspParams = new CspParameters(24, "Microsoft Enhanced RSA and AES Cryptographic Provider")
            {
                Flags = CspProviderFlags.CreateEphemeralKey
            };

            RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider(keyLength, cspParams);

            try
            {
                // Reading KeySize forces the provider to generate the key now, so a failure
                // surfaces here and the half-built object is disposed instead of being handed to
                // the caller.
                int size = rsaKey.KeySize;
                return rsaKey;
            }
            catch (Exception)
            {
                rsaKey.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Creates a persistent RSA key.
        /// </summary>
        /// <param name="keyLength">The length of the key to create.</param>
        /// <param name="keyContainerName">The key container to store the new key.</param>
        /// <param name="machineKey">Set to <c>true</c> to create the key for all users; <c>false</c> to create the key for the current user only.</param>
        /// <param name="keyNumber">The key pair to store the new key.</param>
        /// <returns>The new key.</returns>
        public static RSACryptoServiceProvider CreateRsaKey(short keyLength, string keyContainerName, bool machineKey, KeyNumber keyNumber)
        {
            // Zero passes this check and reaches the constructor unchanged, unlike the Cng helper,
            // which swaps zero for a default size.
            Argument.Nonnegative(keyLength, nameof(keyLength));
            Argument.NotNullOrEmpty(keyContainerName, nameof(keyContainerName));

            // UseArchivableKey allows the private key to be exported once from the new container;
            // the container itself stays on disk until deleted explicitly.
            CspProviderFlags flags = CspProviderFlags.UseArchivableKey;
            if (machineKey)
            {
                // Without this flag the key goes to the current user's store, and later open or
                // delete calls must pass the same store choice to find it.
                flags |= CspProviderFlags.UseMachineKeyStore;
            }

            CspParameters cspParams = new CspParameters(24, "Microsoft Enhanced RSA and AES Cryptographic Provider", keyContainerName)
            {
                KeyNumber = (int)keyNumber,
                Flags = flags
            };
            // The container is created or opened under keyContainerName; the returned object is
            // disposable, and the caller owns it.
            return new RSACryptoServiceProvider(keyLength, cspParams);
        }

        /// <summary>
        /// Deletes the specified key container.
        /// </summary>
        /// <param name="keyContainerInfo">The <see cref="CspKeyContainerInfo"/> describing the key container to delete.</param>
        public static void DeleteKeyContainer(CspKeyContainerInfo keyContainerInfo)
        {
            DeleteKeyContainer(keyContainerInfo, true);
        }

        /// <summary>
        /// Deletes the specified key container.
        /// </summary>
        /// <param name="keyContainerInfo">The <see cref="CspKeyContainerInfo"/> describing the key container to delete.</param>
        /// <param name="throwIfMissing">Set to <c>true</c> to throw an exception of the key container doesn't exist; <c>false</c> to return <c>false</c> if the key container doesn't exist.</param>
        /// <returns><c>true</c> if the key container was successfully deleted; otherwise, <c>false</c>.</returns>
        public static bool DeleteKeyContainer(CspKeyContainerInfo keyContainerInfo, bool throwIfMissing)
        {
            Argument.NotNull(keyContainerInfo, nameof(keyContainerInfo));
            return DeleteKeyContainer(keyContainerInfo.KeyContainerName, keyContainerInfo.ProviderName, keyContainerInfo.ProviderType, keyContainerInfo.MachineKeyStore, throwIfMissing);
        }

        /// <summary>
        /// Deletes a key container using CAPI.
        /// </summary>
        /// <param name="keyContainerName">The name of the key container to delete.</param>
        /// <param name="providerName">The name of the CSP holding the key container to delete.</param>
        /// <param name="providerType">The type of the CSP holding the key container to delete.</param>
        /// <param name="machineKeyStore">Set to <c>true</c> to delete a key container in the machine keystore; <c>false</c> otherwise.</param>
        public static void DeleteKeyContainer(string keyContainerName, string providerName, int providerType, bool machineKeyStore)
        {
            DeleteKeyContainer(keyContainerName, providerName, providerType, machineKeyStore, true);
        }

        /// <summary>
        /// Deletes a key container using CAPI.
        /// </summary>
        /// <param name="keyContainerName">The name of the key container to delete.</param>
        /// <param name="providerName">The name of the CSP holding the key container to delete.</param>
        /// <param name="providerType">The type of the CSP holding the key container to delete.</param>
        /// <param name="machineKeyStore">Set to <c>true</c> to delete a key container in the machine keystore; <c>false</c> otherwise.</param>
        /// <param name="throwIfMissing">Set to <c>true</c> to throw an exception of the key container doesn't exist; <c>false</c> to return <c>false</c> if the key container doesn't exist.</param>
        /// <returns><c>true</c> if the key container was successfully deleted; otherwise, <c>false</c>.</returns>
        public static bool DeleteKeyContainer(string keyContainerName, string providerName, int providerType, bool machineKeyStore, bool throwIfMissing)
        {
            // Provider name and type are passed through as given, so they must match the
            // container's real provider or the lookup fails.
            Argument.NotNullOrEmpty(keyContainerName, nameof(keyContainerName));

            // CRYPT_DELETEKEYSET
            uint dwFlags = 16u;
            if (machineKeyStore)
            {
                // CRYPT_MACHINE_KEYSET
                dwFlags |= 32u;
            }

            IntPtr hProv;
            bool success = NativeMethods.CryptoApi.CryptAcquireContext(out hProv, keyContainerName, providerName, (uint)providerType, dwFlags);
            if (success)
            {
                return true;
            }

            // Must be read straight after the native call, before any other call can overwrite the
            // last error.
            int hr = Marshal.GetLastWin32Error();
            // NTE_BAD_KEYSET
            if (!throwIfMissing && hr == -2146893802)
            {
                return false;
            }

            throw new CryptographicException(hr);
        }

        /// <summary>
        /// Opens an RSA key from the specified CSP key container.
        /// </summary>
        /// <param name="keyContainerName">The name of the key container holding the RSA key.</param>
        /// <param name="machineKey">Set to <c>true</c> to create the key for all users; <c>false</c> to create the key for the current user only.</param>
        /// <param name="keyNumber">The key pair to store the new key.</param>
        /// <returns>The new key.</returns>
        public static RSACryptoServiceProvider OpenRsaKey(string keyContainerName, bool machineKey, KeyNumber keyNumber)
        {
            Argument.NotNullOrEmpty(keyContainerName, nameof(keyContainerName));

            // UseExistingKey makes the constructor throw if the container is absent instead of
            // quietly creating a new key.
            CspProviderFlags flags = CspProviderFlags.UseExistingKey;
            if (machineKey)
            {
                flags |= CspProviderFlags.UseMachineKeyStore;
            }

            CspParameters cspParams = new CspParameters(24, "Microsoft Enhanced RSA and AES Cryptographic Provider", keyContainerName)
            {
                KeyNumber = (int)keyNumber,
                Flags = flags
            };

            // keyNumber must match the pair the key was stored under, or the lookup targets a
            // different key pair.
            return new RSACryptoServiceProvider(cspParams);
        }
    }
}
