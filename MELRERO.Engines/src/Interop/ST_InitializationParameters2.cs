using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop
{
    /// <summary>
    /// Starts a native catalog engine: the catalog to read, the licensing password and tracing.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    public unsafe struct ST_InitializationParameters2
    {
        public char* CatalogPath;
        public char* LicensingPassword;
        public NativeTraceParameters TraceParameters;
    }
}
