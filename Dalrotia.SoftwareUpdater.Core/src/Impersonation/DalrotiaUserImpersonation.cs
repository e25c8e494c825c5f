/*
 * Finds the user of the active console session, impersonates them on the current thread and can
 * start a program under their token. The constructor enables SeTcbPrivilege on the process token,
 * then queries the user token, retrying once after 30 seconds, and keeps both handles.
 * CreateProcessAsUser reads that stored token, so it follows construction with impersonate true.
 * Dispose closes the child handles, reverts impersonation and closes the tokens.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;

namespace Dalrotia.SoftwareUpdater.Core.Impersonation
{
    public partial class DalrotiaUserImpersonation : IDisposable
    {
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct LUID_AND_ATTRIBUTES
        {
            public LUID Luid;
            public UInt32 Attributes;
        }

        public struct LUID
        {
            public uint LowPart;

            public int HighPart;
        }

        /// <summary>
        /// Marshalled with room for exactly one entry (SizeConst = 1), so one privilege can be
        /// passed per adjustment call.
        /// </summary>
        public struct TOKEN_PRIVILEGES
        {
            public UInt32 PrivilegeCount;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
            public LUID_AND_ATTRIBUTES[] Privileges;
        }

        /// <summary>
        /// Access right requested when opening the process token, and the attribute flag that turns
        /// a privilege on.
        /// </summary>
        private const Int32 TokenAdjustPrivileges = 0x0020;
        private const Int32 SE_PRIVILEGE_ENABLED = 0x00000002;

        private ProcessUtility.PROCESS_INFORMATION _pi;

        /// <summary>
        /// Set through the out parameter of WTSQueryUserToken; stays zero when impersonate is
        /// false.
        /// </summary>
        private readonly IntPtr _token = IntPtr.Zero;
        private readonly IntPtr _tokenDuplicate = IntPtr.Zero;
        private readonly WindowsImpersonationContext _impersonationContext;
        /// <summary>
        /// Opened by SetAccessPriviledge and closed in Dispose.
        /// </summary>
        private IntPtr _procToken;

        [DllImport("Kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        static extern int WTSGetActiveConsoleSessionId();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr Token);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool ImpersonateLoggedOnUser(IntPtr hToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool RevertToSelf();

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int DuplicateToken(IntPtr hToken, int impersonationLevel, ref IntPtr hNewToken);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool CloseHandle(IntPtr handle);

        [DllImport("Advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool OpenProcessToken(IntPtr pid, int accessMask, out IntPtr token);

        [DllImport("advapi32.dll", PreserveSig = true)]
        static extern bool LookupPrivilegeValue(
            string lpSystemName,
            string lpName,
            out LUID lpLuid);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool AdjustTokenPrivileges(
            [In] IntPtr TokenHandle,
            [In] bool DisableAllPrivileges,
            [In, Optional] ref TOKEN_PRIVILEGES NewState,
            [In] UInt32 Zero,
            [Out, Optional] IntPtr Null1,
            [Out, Optional] IntPtr Null2);

        /// <summary>
        /// With impersonate false nothing is acquired. Otherwise a session id of -1 or 0 counts as
        /// no logged-on console user and throws.
        /// </summary>
        public DalrotiaUserImpersonation(bool impersonate)
        {
            if (!impersonate)
            {
                return;
            }

            // The result is only reported in exception messages; a failure here does not stop the
            // token query.
            var privilegeSet = SetAccessPriviledge("SeTcbPrivilege");
            var sessionId = WTSGetActiveConsoleSessionId();
            if (sessionId == -1 || sessionId == 0)
            {
                throw new Exception(
                    $"No user session found. sessionId = {sessionId}, PrivilegeSet = {privilegeSet}, LastError = {Marshal.GetLastWin32Error()}");
            }

            if (WTSQueryUserToken((uint)sessionId, out _token))
            {
                // Impersonation lasts until Dispose calls RevertToSelf and disposes the context.
                var identity = new WindowsIdentity(_token);
                // now impersonate the identity
                _impersonationContext = identity.Impersonate();
            }
            else
            {
                // wait 30 seconds and try again, because all actions are asynchronous so logon may have taken place but
                // we were too early catching it
                Thread.Sleep(30000);
                // The session id is read again because the console session may have changed during
                // the wait.
                sessionId = WTSGetActiveConsoleSessionId();
                if (WTSQueryUserToken((uint)sessionId, out _token))
                {
                    var identity = new WindowsIdentity(_token);
                    // now impersonate the identity
                    _impersonationContext = identity.Impersonate();
                }
                else
                {
                    throw new Exception(
                        $"WTSQueryUserToken returned false. No user token found. SessionId = {sessionId}, PrivilegeSet = {privilegeSet}, LastError = {Marshal.GetLastWin32Error()}");
                }
            }
        }

        /// <summary>
        /// Opens the current process token with adjust rights and enables the named privilege in
        /// it; returns false if the token cannot be opened.
        /// </summary>
        private bool SetAccessPriviledge(string privilegeName)
        {
            if (!OpenProcessToken(Process.GetCurrentProcess().Handle, TokenAdjustPrivileges, out _procToken))
            {
                return false;
            }

            return SetPrivilege(_procToken, privilegeName, true);
        }

        /// <summary>
        /// Launches workingDir\appName as the impersonated user, with an empty command line and
        /// workingDir as its current directory; the process and thread handles stay in _pi until
        /// Dispose closes them.
        /// </summary>
        public void CreateProcessAsUser(string appName, string workingDir)
        {
            _pi = new ProcessUtility.PROCESS_INFORMATION();
            var saProc = new ProcessUtility.SECURITY_ATTRIBUTES();
            saProc.Length = Marshal.SizeOf(saProc);
            var si = new ProcessUtility.STARTUPINFO();
            si.cb = Marshal.SizeOf(si);
            si.lpDesktop = string.Empty;

            if (!ProcessUtility.CreateProcessAsUser(_token, Path.Combine(workingDir, appName),
                    string.Empty, ref saProc, ref saProc, false,
                    0x01000000, IntPtr.Zero,
                    workingDir, ref si, ref _pi))
            {
                // The Win32 error is read right after the failed call, before another API call can
                // overwrite it.
                var error = Marshal.GetLastWin32Error();
                throw new ApplicationException($"CreateProcessAsUser Error: {error}");
            }
        }

        /// <summary>
        /// Each handle is closed only when set, so Dispose also works for an instance built with
        /// impersonate false or one that never launched a process.
        /// </summary>
        public void Dispose()
        {
            if (_pi.hProcess != IntPtr.Zero)
            {
                ProcessUtility.CloseHandle(_pi.hProcess);
            }

            if (_pi.hThread != IntPtr.Zero)
            {
                ProcessUtility.CloseHandle(_pi.hThread);
            }

            // Ends the thread's impersonation before the token it relies on is closed.
            RevertToSelf();
            if (_token != IntPtr.Zero)
            {
                CloseHandle(_token);
            }

            if (_procToken != IntPtr.Zero)
            {
                CloseHandle(_procToken);
            }

            _impersonationContext?.Dispose();
        }
    }
}
