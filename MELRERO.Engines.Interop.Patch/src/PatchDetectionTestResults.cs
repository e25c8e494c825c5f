/*
 * Copies the engine's record of how one patch's install state was detected into managed form:
 * summary outcomes of the file and registry tests, the script test's status and notes, and each
 * file test as a FileTestResult. ReportablePatch builds one of these for each patch it reports.
 */
using MELRERO.Engines.Patch;
using System.Collections.Generic;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// The file, registry and script tests that decided a patch's install state.
    /// </summary>
    public sealed class PatchDetectionTestResults
    {
        internal unsafe PatchDetectionTestResults(ST_PatchDetectionTestResults native)
        {
            // The summaries and the script status arrive as single bytes cast straight to the
            // enums, so a byte the enum does not name is kept as an unnamed value rather than
            // rejected.
            SummaryFileTestsResult = (CollectiveTestResult)native.SummaryFileTestsResult;
            SummaryRegistryTestsResult = (CollectiveTestResult)native.SummaryRegistryTestsResult;
            ScriptTestResult = (PatchScriptStatus)native.ScriptTestResult;
            ScriptTestNote = PatchScanner.ToString(native.ScriptTestNote);
            RegistryTestNote = PatchScanner.ToString(native.RegistryTestNote);
            FileTestResults = native.FileTestResults.ToList(test => new FileTestResult(test));
        }

        public CollectiveTestResult SummaryFileTestsResult { get; }

        public CollectiveTestResult SummaryRegistryTestsResult { get; }

        public PatchScriptStatus ScriptTestResult { get; }

        public string ScriptTestNote { get; }

        public string RegistryTestNote { get; }

        public IReadOnlyList<FileTestResult> FileTestResults { get; }
    }
}
