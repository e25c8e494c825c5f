namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Controls whether detailed diagnostic information about the steps that the tool performed will be written
    /// to the log file (if one was configured).
    /// </summary>
    public enum DiagnosticTraceFilter
    {
        /// <summary>
        /// No diagnostic data will be collected.
        /// </summary>
        NoDiagnosticTrace,

        /// <summary>
        /// Records steps performed (scanning for domain data, installed patches) at a coarse level.
        /// </summary>
        DpdAndPatchDetection,

        /// <summary>
        /// Records steps performed (scanning for installed patches) at a workstation/server level,
        /// does not record steps performed to scan data (if any).
        /// </summary>
        PatchDetection,

        /// <summary>
        /// Records test results for file-level tests in patch detection logic for QFE installs.
        /// </summary>
        FileTests,

        /// <summary>
        /// Gathers all diagnostic trace.
        /// </summary>
        All
    }
}
