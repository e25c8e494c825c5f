/*
 * Copies one credential, as encrypted by EncryptedCredentialsPackageBuilder, into its native form.
 * The id string and the five byte arrays are passed to the holder, and the struct keeps the
 * resulting pointer and blobs.
 */
using System.Runtime.InteropServices;
using MELRERO.Engines.Crypto;
using MELRERO.Engines.Interop;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// A distribution server's credential, encrypted for the package; built from <see cref="EncryptedCredentials"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    unsafe internal struct ST_EncryptedCredentials
    {
        internal char* Id;
        /// <summary>
        /// The AES session key, encrypted with the certificate's RSA public key; it has to be
        /// decrypted first, because both ciphertexts below are encrypted under it.
        /// </summary>
        internal NativeBlob EncryptedKey;
        internal NativeBlob EncryptedUserName;
        /// <summary>
        /// The user name and the password each have their own IV, so each IV has to stay paired
        /// with its own ciphertext.
        /// </summary>
        internal NativeBlob UserNameIV;
        internal NativeBlob EncryptedPassword;
        internal NativeBlob PasswordIV;

        internal static ST_EncryptedCredentials Create(GCHandleHolder handles, EncryptedCredentials credentials)
        {
            return new ST_EncryptedCredentials
            {
                Id = handles.Alloc(credentials.Id),
                EncryptedKey = NativeBlob.Create(handles, credentials.GetEncryptedKey()),
                EncryptedUserName = NativeBlob.Create(handles, credentials.GetEncryptedUserName()),
                UserNameIV = NativeBlob.Create(handles, credentials.GetUserNameIV()),
                EncryptedPassword = NativeBlob.Create(handles, credentials.GetEncryptedPassword()),
                PasswordIV = NativeBlob.Create(handles, credentials.GetPasswordIV())
            };
        }
    }
}
