/*
 * Declares an IUnknown-based COM interface whose methods return HRESULTs as Int32 because of
 * PreserveSig. The runtime maps the methods to vtable slots in declaration order. The
 * pointer-based Initialize and Scan therefore come first and their IStream overloads come last.
 * Reordering the methods would call the wrong native entry.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace MELRERO.Engines.Interop.Patch
{
    [Guid("125A3987-8DA9-4B72-BF83-093C31F6DC3D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDocBasedScanner
    {
        [PreserveSig]
        Int32 Initialize(IntPtr scanInitParameters);

        [PreserveSig]
        Int32 Scan(IntPtr scanRunParameters, Int32 scanId, IntPtr scanResult, out IntPtr scanResultHandle);

        [PreserveSig]
        Int32 FreeScanResult(IntPtr scanResultHandle);

        [PreserveSig]
        Int32 Cancel(Int32 scanId);

        [PreserveSig]
        Int32 RemoveCancellation(Int32 cancellationId);

        [PreserveSig]
        Int32 Initialize(IStream scanInitParameters);

        [PreserveSig]
        Int32 Scan(IStream scanRunParameters, Int32 scanId, IntPtr scanResult, out IntPtr scanResultHandle);

    }
}
