/*
 * Maps a disk network resource, with optional credentials, through the Windows WNet API and
 * removes the mapping on disposal or finalization. The constructor calls AddConnection, which
 * throws on any nonzero WNet result, so _connected is set only after a successful connection.
 * Dispose and the finalizer then cancel it with the force flag set. A SecureString password is
 * wrapped in a SafeZeroBstrHandle that is disposed right after the WNetAddConnection3 call.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Security;
using MELRERO.Core.Win32;


namespace MELRERO.Core.Net
{
    /// <summary>
    /// Deriving from CriticalFinalizerObject makes the finalizer critical, so it still runs to
    /// cancel the connection when Dispose was never called.
    /// </summary>
    public sealed class WNetConnection : CriticalFinalizerObject, IDisposable
    {
        public WNetConnection(string resourceName, string userName, SecureString password)
        {
            this._resourceName = resourceName;
            AddConnection(this._resourceName, userName, password);
            this._connected = true;
        }


        ~WNetConnection()
        {
            if (this._connected)
            {
                NativeMethods.WNet.WNetCancelConnection2(this._resourceName, 0, true);
            }
        }


        public static void AddConnection(string resourceName, string userName, SecureString password)
        {
            NativeMethods.WNet.NETRESOURCE netResource = new NativeMethods.WNet.NETRESOURCE();
            netResource.Type = NativeMethods.WNet.ResourceType.RESOURCETYPE_DISK;
            netResource.lpRemoteName = resourceName;

            uint wNetError;

            if (password != null)
            {
                using (var safePassword = new SafeZeroBstrHandle(password))
                {
                    wNetError = NativeMethods.WNet.WNetAddConnection3(IntPtr.Zero, ref netResource, safePassword, userName, 0);
                }
            }
            else
            {
                // Without a password, the user name is dropped as well, so userName is ignored in
                // this branch.
                wNetError = NativeMethods.WNet.WNetAddConnection3(IntPtr.Zero, ref netResource, SafeZeroBstrHandle.InvalidHandle, null, 0);
            }

            if (wNetError != NativeMethods.WNet.NO_ERROR)
            {
                throw NativeMethods.WNet.GetExceptionForError(wNetError);
            }
        }


        public static void CancelConnection(string resourceName)
        {
            uint wNetError = NativeMethods.WNet.WNetCancelConnection2(resourceName, 0, true);
            if (wNetError != NativeMethods.WNet.NO_ERROR)
            {
                throw NativeMethods.WNet.GetExceptionForError(wNetError);
            }
        }


        public void Dispose()
        {
            if (this._connected)
            {
                uint error = NativeMethods.WNet.WNetCancelConnection2(this._resourceName, 0, true);
                // ERROR_NOT_CONNECTED also counts as done, since nothing is left to cancel; any
                // other error leaves the finalizer registered to try again.
                if ((error == NativeMethods.WNet.NO_ERROR) || (error == NativeMethods.WNet.ERROR_NOT_CONNECTED))
                {
                    GC.SuppressFinalize(this);
                }
            }
            else
            {
                GC.SuppressFinalize(this);
            }
        }


        private readonly string _resourceName;
        private readonly bool _connected;
    }
}
