namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Indicates collective result of running all the applicable tests for a product in a patch scan.
    /// </summary>
    public enum CollectiveTestResult
    {
        /// <summary>
        /// No tests exist for the product or the result wasn't reported.
        /// </summary>
        NoTestsDefined,

        /// <summary>
        /// Product may be installed on target machine, but there are no tests to verify.
        /// </summary>
        NoTestsApplicable,

        /// <summary>
        /// All tests needed to detect product QFE installations were succesfull.
        /// </summary>
        AllTestsPassed,

        /// <summary>
        /// One or more tests needed to detect product QFE installations failed.
        /// </summary>
        TestFailed,

        NoTestsExecuted = NoTestsDefined
    };
}
