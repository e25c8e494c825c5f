namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Indicates what action was performed to test for an image file's presence on the target machine.
    /// </summary>
    public enum PatchScriptStatus
    {
        /// <summary>
        /// An image file that should be tested did not have any related tests.
        /// </summary>
        NoScript, 

        /// <summary>
        /// The tests were evaluated successfully but the related product was not detected.
        /// For example, the product may not have been installed on the target machine.
        /// </summary>
        DoesNotApply, 

        /// <summary>
        /// The test actions were evaluated successfully but the result is unknown.
        /// Examples, image file could not be located, could not be read, could not be checked, could
        /// not be recognized because of version problems, checksum failed.
        /// </summary>
        Applies, 

        /// <summary>
        /// A file did not exist on the target machine.
        /// </summary>
        Missing,
		/// <summary>
		/// A file existed on the target machine, but the test was not conclusive enough to presume that the patch was installed.
		/// </summary>
		NotMissing,

		/// <summary>
		/// A file existed on the target machine with a version matching the patched state of the file.
		/// <see cref="InstallState"/>
		/// </summary>
		Installed,

		/// <summary>
		/// Left without a description; it is the last member, so its value is one more than
		/// Installed. Inserting a member before it shifts the numeric values that the native side
		/// may rely on.
		/// </summary>
		ReplaceRegTests
	}
}
