/*
 * Declares a native scanner's COM interface; with PreserveSig each method returns its HRESULT as
 * an int instead of throwing, and Scan writes out a result handle that FreeScanResult takes back.
 */
using System;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop.Patch
{
    [Guid("27A3BAA7-2767-417D-85EA-C9330F0E71BA")]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    interface IDocBasedScanner3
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
        /// <summary>
        /// Overloads occupy separate vtable slots, so declaration order must match the native
        /// interface.
        /// </summary>
        [PreserveSig]
        int Initialize(System.Runtime.InteropServices.ComTypes.IStream scanInitParameters);
        [PreserveSig]
        int Scan(System.Runtime.InteropServices.ComTypes.IStream scanRunParameters, int scanId, IntPtr scanResult, out IntPtr scanResultHandle);
    }
}
