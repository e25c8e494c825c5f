namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Indicates what the test is checking for, compare contents of a file or merely check for existence
    /// </summary>
    public enum FileTestAction
    {
        /// <summary>
        /// Delete the file
        /// </summary>
        Delete = 0,

        /// <summary>
        /// Change the file
        /// </summary>
        Change = 1,

        /// <summary>
        /// Ignore the file
        /// </summary>
        Ignore = 2,

        /// <summary>
        /// Add a file
        /// </summary>
        Add = 3,

        /// <summary>
        /// Indicates that the test is for only the existence of a file
        /// </summary>
        OnlyCheckExistence = 5
    }
}
