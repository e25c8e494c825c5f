namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Determines which products and patches are included in the output of the patch scan.
    /// </summary>
    public enum PatchScanHistoryFilter
    {
        /// <summary>
        /// Include only patches reported as missing, whether the determination was explicit or not.
        /// </summary>
        MissingOnly = -1,

        /// <summary>
        /// Include only patches reported as missing as the result of an explicit test.
        /// </summary>
        MissingExplicit = 0,

        /// <summary>
        /// Include only patches NOT reported as missing as the result of an explicit test.
        /// </summary>
        ExplicitOnly = 1,

        /// <summary>
        /// Include patches reported as missing, whether the determination was explicit or not,
        /// and whether the patch merely appears to be superseded by another patch.
        /// </summary>
        MissingWithReplaced = 2,

        /// <summary>
        /// Include patches reported as missing as the result of an explicit test,
        /// and whether or not the patch merely appears to be superseded by another patch.
        /// </summary>
        MissingExplicitWithReplaced = 3,

        /// <summary>
        /// Include any patches that are NOT missing as the result of an explicit test or
        /// if they were missing patched.
        /// </summary>
        NotMissing = 4,

        /// <summary>
        /// Include all patches that were tested.
        /// </summary>
        Everything = 5,
    }
}
