// Stand-in for the native patch scan engine, a COM server that cannot be had here. It answers
// like an engine whose licence cannot be validated: initialization is refused, so no scan runs.
using System;

namespace MELRERO.Engines.Interop.Patch
{
    internal sealed class ScanEngineStandIn : IScanner7
    {
        private const int E_ACCESSDENIED = unchecked((int)0x80070005);
        private const int E_UNEXPECTED = unchecked((int)0x8000FFFF);

        public int Initialize(IntPtr scanInitParameters) => E_ACCESSDENIED;

        public int Scan(IntPtr scanRunParameters, int scanId, IntPtr scanResult, out IntPtr scanResultHandle)
        {
            scanResultHandle = IntPtr.Zero;
            return E_UNEXPECTED;
        }

        public int FreeScanResult(IntPtr scanResultHandle) => 0;

        public int Cancel(int scanId) => E_UNEXPECTED;

        public int RemoveCancellation(int cancellationId) => 0;
    }
}
