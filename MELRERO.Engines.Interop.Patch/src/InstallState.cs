using System.Linq;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Indicates the final results from Patch Scanning.
    /// <para>If no tests are specified in the DAT Format for a patch,</para>
    /// <para>by default, the install state will be NotMissing or Missing</para>
    /// </summary>
    /// <remarks>
    /// <para>In a quick scan, we might reach the conclusion that a patch is not missing, but</para>
    /// <para>that doesn't say for certain that the patch has been installed, it just indicates that</para>
    /// <para>the tests we ran could not confirm that the patch is missing. However in a full</para>
    /// <para>scan where we run all the tests, we might see a result of NotMissing which does</para>
    /// <para> inform us that the patch is installed</para>
    /// </remarks>
    public enum InstallState
    {
        /// <summary>
        /// State is unknown because there are no tests for the patch.
        /// </summary>
        InstallStateNoTestsDone, 
        /// <summary>
        /// Tests confirmed that the patch is installed.
        /// </summary>
        Installed,
        /// <summary>
        /// Tests indicate that one or more files have been modified (not necessarily installed).
        /// </summary>
        NotMissing,
        /// <summary>
        /// Tests indicate that no files have been modified.
        /// </summary>
        Missing,
        NoTestExecuted = InstallStateNoTestsDone,
    }
}
