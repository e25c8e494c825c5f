namespace MELRERO.Core.Win32
{
    using System;
    using System.Runtime.InteropServices;
    using Microsoft.Win32.SafeHandles;

    /// <summary>
    /// Owns a block of global (local) heap memory, whether allocated here or handed back by a native
    /// call, and frees it on release.
    /// </summary>
    public sealed class SafeHGlobalHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeHGlobalHandle()
            : base(true)
        {
        }

        private SafeHGlobalHandle(IntPtr preexistingHandle)
            : base(true)
        {
            SetHandle(preexistingHandle);
        }

        public static SafeHGlobalHandle Allocate(int size)
        {
            return new SafeHGlobalHandle(Marshal.AllocHGlobal(size));
        }

        [CLSCompliant(false)]
        public static SafeHGlobalHandle Allocate(uint size)
        {
            return Allocate(checked((int)size));
        }

        /// <summary>
        /// Copies the first <paramref name="count"/> bytes of the block.
        /// </summary>
        public byte[] ToArray(int count)
        {
            var data = new byte[count];
            Marshal.Copy(handle, data, 0, count);
            return data;
        }

        /// <summary>
        /// Reads the block as an array of <paramref name="count"/> pointers to zero-terminated
        /// UTF-16 strings.
        /// </summary>
        public string[] ToStringArrayUnicode(int count)
        {
            var strings = new string[count];
            for (int i = 0; i < count; i++)
                strings[i] = Marshal.PtrToStringUni(Marshal.ReadIntPtr(handle, i * IntPtr.Size));
            return strings;
        }

        protected override bool ReleaseHandle()
        {
            Marshal.FreeHGlobal(handle);
            return true;
        }
    }
}
