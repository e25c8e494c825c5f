/*
 * Declares a native scanner COM interface whose five methods mirror IScanner6 under a different
 * interface ID; failures come back as HRESULT ints rather than exceptions.
 */
using System;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop.Patch
{
    [Guid("7E6C0E2F-5B4A-4D91-A8C7-3F2B9E614C58")]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    interface IScanner7
    {
        /// <summary>
        /// Declaration order sets vtable slots; keep it.
        /// </summary>
        [PreserveSig]
        int Initialize(IntPtr scanInitParameters);
        [PreserveSig]
        int Scan(IntPtr scanRunParameters, int scanId, IntPtr scanResult, out IntPtr scanResultHandle);
        [PreserveSig]
        int FreeScanResult(IntPtr scanResultHandle);
        [PreserveSig]
        int Cancel(int scanId);
        [PreserveSig]
        int RemoveCancellation(int cancellationId);
    }
}
