/*
 * Stores a user's name, password and organization number as a generic Windows credential through
 * the CredRead, CredWrite and CredFree interop calls. WriteAsync puts the password into the blob
 * as UTF-16 bytes and the organization id into Comment as decimal text. ReadAsync reverses both
 * steps. Both methods work synchronously, return completed tasks and ignore their cancellation
 * tokens.
 */
namespace MILATEC.Client.Api
{
    using ILS.Common.Security;
    using ILS.Common.Utility;
    using MILATEC.Client.Api.DataModels;
    using MILATEC.Client.Api.Properties;
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Text;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Defines the <see cref="WindowsSecureCredentials" />.
    /// </summary>
    public sealed class WindowsSecureCredentials
        : ISecureCredentials
    {
        /// <summary>
        /// The ReadAsync.
        /// </summary>
        /// <param name="target">The target<see cref="string"/>.</param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task{User}"/>.</returns>
        public Task<User> ReadAsync(string target, CancellationToken cancellationToken)
        {
            Argument.NullOrEmpty(target, Resources.TargetMustNotBeNullOrEmpty);

            User user = null;

            try
            {
                // When CredRead returns false, user stays null and the task yields null instead of
                // throwing.
                if (NativeMethods.CredRead(target, NativeMethods.CRED_TYPE.GENERIC, 0, out IntPtr nCredPtr))
                {
                    NativeMethods.CREDENTIAL credential = (NativeMethods.CREDENTIAL)Marshal.PtrToStructure(nCredPtr, typeof(NativeMethods.CREDENTIAL));
                    byte[] passwordBytes = new byte[credential.CredentialBlobSize];
                    Marshal.Copy(credential.CredentialBlob, passwordBytes, 0, credential.CredentialBlobSize);
                    // The byte count from CredentialBlobSize is decoded as UTF-16, the encoding
                    // WriteAsync used; a 5-character password occupies 10 bytes.
                    SecureString password = Encoding.Unicode.GetChars(passwordBytes).FromClearTextCharArray();
                    // int.Parse throws when Comment is not an invariant-culture integer, and the
                    // catch rethrows that exception.
                    user = new User
                    {
                        UserName = credential.UserName,
                        Password = password,
                        OrganizationId = int.Parse(credential.Comment, CultureInfo.InvariantCulture)
                    };
                }

                // The structure has already been copied out of the pointer, so freeing it here
                // does not affect the values read into user.
                if (!nCredPtr.Equals(IntPtr.Zero))
                {
                    NativeMethods.CredFree(nCredPtr);
                }

                return Task.FromResult(user);
            }
            catch (Exception)
            {
                user?.Dispose();

                throw;
            }
        }

        /// <summary>
        /// The WriteAsync.
        /// </summary>
        /// <param name="target">The target<see cref="string"/>.</param>
        /// <param name="user">The user<see cref="User"/>.</param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        public Task WriteAsync(string target, User user, CancellationToken cancellationToken)
        {
            Argument.NullOrEmpty(target, Resources.TargetMustNotBeNullOrEmpty);
            Argument.Null(user, Resources.UserMustNotBeNull);

            // Type has to name the same credential type as CRED_TYPE.GENERIC in ReadAsync, or a
            // later read will not find this entry.
            NativeMethods.CREDENTIAL credential = new NativeMethods.CREDENTIAL
            {
                TargetName = target,
                Type = 1,
                UserName = user.UserName,
                AttributeCount = 0,
                Persist = 2,
                Comment = user.OrganizationId.ToString(CultureInfo.InvariantCulture)
            };

            string password = user.Password.ConvertToUnsecureString();
            byte[] passwordBytes = Encoding.Unicode.GetBytes(password);
            // The size is the UTF-16 byte length, twice the character count, which matches what
            // ReadAsync copies back.
            credential.CredentialBlobSize = passwordBytes.Length;
            credential.CredentialBlob = Marshal.StringToCoTaskMemUni(password);

            try
            {
                if (!NativeMethods.CredWrite(ref credential, 0u))
                {
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            finally
            {
                // The unmanaged password copy is zeroed and freed whether or not CredWrite
                // succeeds.
                Marshal.ZeroFreeCoTaskMemUnicode(credential.CredentialBlob);
            }

            return Task.CompletedTask;
        }
    }
}
