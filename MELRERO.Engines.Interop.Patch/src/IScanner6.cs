/*
 * Declares a five-method native scanner COM interface with no IStream overloads; each method
 * returns its HRESULT as an int, so callers must check it.
 */
using System;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop.Patch
{
    [Guid("D858DAFE-1270-4948-AE11-36FE72556C89")]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    interface IScanner6
    {
        [PreserveSig]
        int Initialize(IntPtr scanInitParameters);
        [PreserveSig]
        int Scan(IntPtr scanRunParameters, int scanId, IntPtr scanResult, out IntPtr scanResultHandle);
        /// <summary>
        /// Takes the handle that Scan writes out.
        /// </summary>
        [PreserveSig]
        int FreeScanResult(IntPtr scanResultHandle);
        [PreserveSig]
        int Cancel(int scanId);
        [PreserveSig]
        int RemoveCancellation(int cancellationId);
    }
}
