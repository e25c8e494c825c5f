/*
 * Holds a buffer returned by native network API calls, freeing it with NetApiBufferFree on
 * release, and reads its contents as a Unicode string or a marshaled structure.
 */
namespace MELRERO.Core.Win32
{
    using System;
    using System.Runtime.ConstrainedExecution;
    using System.Runtime.InteropServices;
    using Microsoft.Win32.SafeHandles;

    public sealed class SafeNetApiBufferHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeNetApiBufferHandle()
            : base(true)
        {
        }

        public String ToStringUnicode()
        {
            return Marshal.PtrToStringUni(handle);
        }

        public T ToStructure<T>()
        {
            return (T)Marshal.PtrToStructure(handle, typeof(T));
        }

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            // Release counts as successful only when NetApiBufferFree returns zero.
            return NativeMethods.NetApiBufferFree(handle) == 0;
        }
    }
}
