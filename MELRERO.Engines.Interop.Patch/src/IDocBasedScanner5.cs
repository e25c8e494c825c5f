/*
 * Declares a COM interface for a native scanner; PreserveSig leaves failure codes as returned
 * ints, and a handle written out by Scan is passed to FreeScanResult.
 */
using System;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// The native object is queried for this Guid; casting fails if it doesn't support it.
    /// </summary>
    [Guid("C4E7F9B3-2D8A-4F1C-9E3B-7A6D5C8E4F2A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IDocBasedScanner5
    {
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
        [PreserveSig]
        int Initialize(System.Runtime.InteropServices.ComTypes.IStream scanInitParameters);
        [PreserveSig]
        int Scan(System.Runtime.InteropServices.ComTypes.IStream scanRunParameters, int scanId, IntPtr scanResult, out IntPtr scanResultHandle);
    }
}
