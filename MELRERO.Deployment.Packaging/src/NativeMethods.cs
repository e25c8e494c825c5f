using System;
using System.Runtime.InteropServices;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// The export of the packager DLL that hands out its packager object.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// The return value is a native status code (an HRESULT); the packager is returned through the out parameter.
        /// </summary>
        [DllImport("STPackager.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern int CreatePackager(
            [In] ref Guid iid,
            [Out, MarshalAs(UnmanagedType.Interface)] out IPackager packager);
    }
}
