using System;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop
{
    /// <summary>
    /// A counted block of native bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public unsafe struct NativeBlob
    {
        public UIntPtr Size;
        public byte* Data;

        public static NativeBlob Create(GCHandleHolder handles, byte[] data)
        {
            var blob = NativeArray<byte>.Create(handles, data);
            return new NativeBlob { Size = blob.Count, Data = blob.Items };
        }

        /// <summary>
        /// Copies the bytes into a managed array; an empty blob gives an empty array.
        /// </summary>
        public byte[] ToArray()
        {
            var result = new byte[Data == null ? 0 : (int)Size];
            if (result.Length > 0)
                Marshal.Copy((IntPtr)Data, result, 0, result.Length);
            return result;
        }
    }
}
