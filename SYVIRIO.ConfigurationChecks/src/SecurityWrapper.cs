namespace SYVIRIO.ConfigurationChecks
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.DirectoryServices.AccountManagement;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Principal;

    /// <summary>
    /// Class for calling LSA native methods.
    /// Usefull for verifying account rights.
    /// </summary>
    internal sealed class SecurityWrapper : IDisposable
    {
        /// <summary>
        /// These are NTSTATUS values that are compared with what the LSA calls return.
        /// </summary>
        private const uint ERROR_NO_MORE_ITEMS = 0x8000001AU;
        private const uint ERROR_PRIVILEGE_DOES_NOT_EXIST = 0xC0000060U;
        private const uint STATUS_ACCESS_DENIED = 0xC0000022U;
        private const uint STATUS_INSUFFICIENT_RESOURCES= 0xC000009AU;
        private const uint STATUS_NO_MEMORY = 0xC0000017U;
        private const uint STATUS_NO_MORE_ENTRIES = 0xC000001AU;
        private nint _lsaHandle;

        /// <summary>Encapsulates the privileges required to access an LSA policy object.</summary>
        private enum Access
        {
            /// <summary>Required to view the audit information of an LSA policy object.</summary>
            POLICY_VIEW_AUDIT_INFORMATION = 0x00000002,
            /// <summary>Required to query private information of an LSA policy object.</summary>
            POLICY_GET_PRIVATE_INFORMATION = 0x00000004,
            /// <summary>Includes the following. STANDARD_RIGHTS_READ POLICY_VIEW_AUDIT_INFORMATION POLICY_GET_PRIVATE_INFORMATION</summary>
            POLICY_READ = 0x00020006,
            /// <summary>Required to associate a security ID (SID) with an account name.</summary>
            POLICY_LOOKUP_NAMES = 0x00000800,

            /// <summary>Required to query the values of an LSA policy object.</summary>
            POLICY_VIEW_LOCAL_INFORMATION = 0x00000001,
            /// <summary>Required to execute an LSA policy object.</summary>
            POLICY_EXECUTE = 0x00020801,
            /// <summary>Required to update the values in an LSA policy object.</summary>
            POLICY_WRITE = 0x000207F8,
            /// <summary>Combines all possible access rights for an LSA policy object.</summary>
            POLICY_ALL_ACCESS = 0x000F0FFF,
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityWrapper"/> class.
        /// </summary>
        /// <param name="machineName">Machine name.</param>
        [SecurityCritical]
        public SecurityWrapper(string machineName)
        {
            LSA_OBJECT_ATTRIBUTES lsaAttr;
            lsaAttr.RootDirectory = IntPtr.Zero;
            lsaAttr.ObjectName = IntPtr.Zero;
            lsaAttr.Attributes = 0;
            lsaAttr.SecurityDescriptor = IntPtr.Zero;
            lsaAttr.SecurityQualityOfService = IntPtr.Zero;
            // Only Length is set; all other attribute fields stay zero.
            lsaAttr.Length = Marshal.SizeOf(typeof(LSA_OBJECT_ATTRIBUTES));
            _lsaHandle = IntPtr.Zero;

            LSA_UNICODE_STRING[] system = null;
            // A null machine name passes a null array, which opens the policy on the local system.
            if (machineName != null)
            {
                system = new LSA_UNICODE_STRING[1];
                system[0] = InitLsaString(machineName);
            }

            // Opens the policy with just name lookup and local-information access, and throws
            // through TestReturnValue if that fails.
            TestReturnValue(NativeMethods.LsaOpenPolicy(
                system,
                ref lsaAttr,
                (uint)(Access.POLICY_LOOKUP_NAMES | Access.POLICY_VIEW_LOCAL_INFORMATION),
                out _lsaHandle));
        }

        /// <summary>
        /// Gets a SID from an account name.
        /// </summary>
        /// <param name="userName">User account name.</param>
        /// <returns>The SID for specified user.</returns>
        public static SecurityIdentifier AccountToSid(string userName)
        {
            NTAccount account = new NTAccount(userName);
            // Translate throws IdentityNotMappedException when the name cannot be resolved.
            return (SecurityIdentifier)account.Translate(typeof(SecurityIdentifier));
        }

        /// <summary>
        /// Dispose of SecurityWrapper.
        /// </summary>
        ~SecurityWrapper()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                if (_lsaHandle != IntPtr.Zero)
                {
                    NativeMethods.LsaClose(_lsaHandle);
                    // Clearing the handle makes a second Dispose do nothing.
                    _lsaHandle = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Reads a privilege and returns the accounts that have it.
        /// </summary>
        /// <param name="privilege">Privilege name.</param>
        /// <returns>List of security IDs that has the specified privilege.</returns>
        [System.Security.SecurityCritical]
        public IList<SecurityIdentifier> ReadPrivilege(string privilege)
        {
            LSA_UNICODE_STRING[] lsaPrivilege = new LSA_UNICODE_STRING[1];
            lsaPrivilege[0] = InitLsaString(privilege);

            IntPtr buffer;
            uint count;

            List<SecurityIdentifier> accounts = new List<SecurityIdentifier>();
            uint error = NativeMethods.LsaEnumerateAccountsWithUserRight(
                _lsaHandle,
                lsaPrivilege,
                out buffer,
                out count);

            if (error == 0)
            {
                IntPtr structPtr = buffer;
                for (uint i = 0; i < count; ++i)
                {
                    LSA_ENUMERATION_INFORMATION info =
                        (LSA_ENUMERATION_INFORMATION)Marshal.PtrToStructure(
                        structPtr,
                        typeof(LSA_ENUMERATION_INFORMATION));
                    // The buffer holds count structures back to back, so the pointer moves one
                    // structure size per entry.
                    structPtr = (IntPtr)((long)structPtr + Marshal.SizeOf(typeof(LSA_ENUMERATION_INFORMATION)));

                    accounts.Add(new SecurityIdentifier(info.PSid));
                }

                // Every SID is wrapped in a SecurityIdentifier before this call frees the buffer,
                // so the loop has to finish first.
                NativeMethods.LsaFreeMemory(buffer);
                return accounts;
            }
            else
            {
                // TestReturnValue returns quietly for an unknown privilege and for the
                // no-more-items code, so those cases give an empty list instead of an exception.
                TestReturnValue(error);
                return accounts;
            }
        }

        /// <summary>
        /// Determine if a user has a specified privilege.
        /// </summary>
        /// <param name="isDomainAccount">True if domain account.</param>
        /// <param name="machineOrDomainName">The machine or domain name.</param>
        /// <param name="accountName">The account name with or without domain.</param>
        /// <param name="privilegeName">The privelege.</param>
        /// <returns>true if user has specified privelege.</returns>
        public bool UserHasPrivilege(bool isDomainAccount, string machineOrDomainName, string accountName, string privilegeName)
        {
            try
            {
                IList<SecurityIdentifier> accounts = this.ReadPrivilege(privilegeName);

                SecurityIdentifier sid = AccountToSid(accountName);

                // A right granted directly to the account is checked first, so the directory
                // lookup runs only when needed.
                if (accounts.Contains(sid) == true)
                {
                    return true;
                }

                using (PrincipalContext context =
                    new PrincipalContext(isDomainAccount ? ContextType.Domain : ContextType.Machine, machineOrDomainName))
                {
                    UserPrincipal user = UserPrincipal.FindByIdentity(context, accountName);

                    if (user == null)
                    {
                        // This exception is caught by the general handler below and rethrown with
                        // its type name in front of the message.
                        throw new InvalidOperationException("Cannot find account: " + accountName);
                    }

                    // When the account is not listed directly, it holds the right if the SID of
                    // any group returned by GetAuthorizationGroups is in the list.
                    return user.GetAuthorizationGroups().Any(groupPrincipal => accounts.Contains(groupPrincipal.Sid));
                }
            }
            catch (IdentityNotMappedException)
            {
                // Unknown account names from AccountToSid keep their own type so the caller can
                // tell them apart.
                throw;
            }
            catch (UnauthorizedAccessException)
            {
                // Access denied, whether from LSA or the directory lookup, keeps its own type for
                // the caller.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure becomes an InvalidOperationException whose message is "type:
                // message"; the original exception is not attached.
                throw new InvalidOperationException(
                  string.Format(
                      System.Globalization.CultureInfo.CurrentCulture,
                      "{0}: {1}",
                      e.GetType(),
                      e.Message));
            }
        }

        /// <summary>Initialize String.</summary>
        /// <param name="value">String to initialize.</param>
        /// <returns>The initialized string.</returns>
        private static LSA_UNICODE_STRING InitLsaString(string value)
        {
            // Unicode strings are max terminated by a NUL,
            // some function require that the NUL is not counted
            if (value.Length > 0x7ffe)
            {
                // Lengths are byte counts held in a ushort. 0x7ffe characters is 0xFFFC bytes,
                // plus 2 bytes for the NUL gives 0xFFFE, which still fits.
                throw new ArgumentException("String too long");
            }

            LSA_UNICODE_STRING lus = new LSA_UNICODE_STRING();
            lus.Buffer = value;
            // For example, "PC1" gives Length 6 and MaximumLength 8.
            lus.Length = (ushort)(value.Length * sizeof(char));
            lus.MaximumLength = (ushort)(lus.Length + sizeof(char));
            return lus;
        }

        /// <summary>
        /// ignores some known error codes, otherwise throws an exception.
        /// </summary>
        /// <param name="returnValue">Error code.</param>
        private static void TestReturnValue(uint returnValue)
        {
            if (returnValue == 0)
            {
                return;
            }

            // An unknown privilege name counts as success, so the caller sees no accounts for it.
            if (returnValue == ERROR_PRIVILEGE_DOES_NOT_EXIST)
            {
                return;
            }

            if (returnValue == ERROR_NO_MORE_ITEMS)
            {
                return;
            }

            if (returnValue == STATUS_ACCESS_DENIED)
            {
                throw new UnauthorizedAccessException();
            }

            // Resource and memory failures become a plain InvalidOperationException.
            if ((returnValue == STATUS_INSUFFICIENT_RESOURCES) || (returnValue == STATUS_NO_MEMORY))
            {
                throw new InvalidOperationException();
            }

            // Any other status is turned into a Win32 error code for the exception.
            throw new Win32Exception(NativeMethods.LsaNtStatusToWinError((int)returnValue));
        }
    }
}
