/*
 * Declares another native scanner COM interface with the same method layout; each call returns a
 * raw HRESULT int, and Initialize and Scan accept parameters either as a pointer or as an IStream.
 */
using System;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop.Patch
{
    [Guid("B9F3E8A2-4D7C-4E9B-A1F2-8C3D5E6F7A8B")]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    interface IDocBasedScanner4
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
        /// Vtable slots follow declaration order, so moving this IStream overload breaks every
        /// later call.
        /// </summary>
        [PreserveSig]
        int Initialize(System.Runtime.InteropServices.ComTypes.IStream scanInitParameters);
        [PreserveSig]
        int Scan(System.Runtime.InteropServices.ComTypes.IStream scanRunParameters, int scanId, IntPtr scanResult, out IntPtr scanResultHandle);
    }
}
