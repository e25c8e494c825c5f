/*
 * Console interop declarations: AttachConsole with ATTACH_PARENT_PROCESS (-1) attaches to the
 * parent process's console, and FreeConsole detaches from it.
 */
using System.Runtime.InteropServices;

namespace SYVIRIO.DataMigrationTool
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "User",
        Justification = "Used for consistency with corresponding managed type.")]
    internal static class NativeMethods
    {
        internal const int ATTACH_PARENT_PROCESS = -1;

        [DllImport("kernel32.dll")]
        internal static extern bool AttachConsole(int dwProcessId);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern int FreeConsole();
    }
}
