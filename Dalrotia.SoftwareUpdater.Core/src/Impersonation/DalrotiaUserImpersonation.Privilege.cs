/*
 * Turns one named privilege on or off in an access token. It looks up the privilege's LUID, then
 * passes a one-entry TOKEN_PRIVILEGES to AdjustTokenPrivileges.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalrotia.SoftwareUpdater.Core.Impersonation
{
    public partial class DalrotiaUserImpersonation
    {
        /// <summary>
        /// Enables or disables one privilege on the token.
        /// </summary>
        private static bool SetPrivilege(IntPtr token, string privilegeName, bool enable)
        {
            // An unknown privilege name ends the method with false before the token is touched.
            if (!LookupPrivilegeValue(null, privilegeName, out LUID luid))
            {
                return false;
            }
            // Enabling sets SE_PRIVILEGE_ENABLED; disabling passes attribute 0.
            var privileges = new TOKEN_PRIVILEGES
            {
                PrivilegeCount = 1,
                Privileges = new[] { new LUID_AND_ATTRIBUTES { Luid = luid, Attributes = enable ? (uint)SE_PRIVILEGE_ENABLED : 0 } }
            };
            // AdjustTokenPrivileges can return true and still not assign the privilege, recording
            // ERROR_NOT_ALL_ASSIGNED as the last error, so success also needs a last error of
            // zero.
            return AdjustTokenPrivileges(token, false, ref privileges, 0, IntPtr.Zero, IntPtr.Zero)
                   && Marshal.GetLastWin32Error() == 0;
        }
    }
}
