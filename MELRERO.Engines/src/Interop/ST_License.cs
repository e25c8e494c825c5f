using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop
{
    /// <summary>
    /// A licence, as its raw bytes, handed to a native engine, which checks it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct ST_License
    {
        public NativeBlob Content;

        public static ST_License Create(GCHandleHolder handles, byte[] license)
        {
            return new ST_License { Content = NativeBlob.Create(handles, license) };
        }
    }
}
