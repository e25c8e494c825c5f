using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// The scan's results as the engine writes them into the caller's buffer; times are UTC
    /// FILETIMEs and the machine results are <see cref="ST_MachineResult"/> items.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    internal unsafe struct ST_ScanResult
    {
        internal NativeBlob CompletionToken;
        internal char* ScanClientSecurityIdentifier;
        internal long ScanStartFileTimeUtc;
        internal long ScanEndFileTimeUtc;
        internal NativeVersion ScannerVersion;
        internal long ContentRevisionFileTimeUtc;
        internal NativeVersion ContentVersion;
        internal char* ScanHostDomainName;
        internal char* ScanHostMachineName;
        internal NativeArray MachineResults;
    }
}
