/*
 * Closes the held handle with CloseServiceHandle on release; the private constructor leaves the
 * handle to be supplied by interop marshaling.
 */
namespace MELRERO.Core.Win32
{
    using System.Runtime.ConstrainedExecution;
    using Microsoft.Win32.SafeHandles;

    /// <summary>
    /// Represents a wrapper class for service handles.
    /// </summary>
    internal sealed class SafeServiceHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeServiceHandle()
            : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.CloseServiceHandle(handle);
        }
    }
}
