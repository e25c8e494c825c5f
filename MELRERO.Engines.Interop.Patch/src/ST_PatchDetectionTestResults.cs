using MELRERO.Engines.Interop;
using MELRERO.Engines.Interop.Patch;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Patch
{
    /// <summary>
    /// The file, registry and script tests run to detect one patch.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    internal unsafe struct ST_PatchDetectionTestResults
    {
        internal byte SummaryFileTestsResult;
        internal byte SummaryRegistryTestsResult;
        internal byte ScriptTestResult;
        internal char* ScriptTestNote;
        internal char* RegistryTestNote;
        internal NativeArray<ST_FileTestResult> FileTestResults;
    }
}
