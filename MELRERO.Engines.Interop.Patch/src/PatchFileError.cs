namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// What happened while checking the existence of the specified file?
    /// </summary>
    public enum PatchFileError
    {
        /// <summary>
        /// File existed without problems.
        /// </summary>
        None, 

        /// <summary>
        /// File could not be located or was not a file.
        /// </summary>
        FileNotFound, 

        /// <summary>
        /// A file was located but it was not accessible due to an OS error.
        /// </summary>
        FileNotAccessible, 

        /// <summary>
        /// A file was located but the checksum was not what was expected.
        /// </summary>
        ChecksumInvalid,

        /// <summary>
        /// A file was located but the version numbers were not present or otherwise incompatible with
        /// what was expected.
        /// </summary>
        InvalidVersionData, 

        /// <summary>
        /// The file could not be checked due to an inconsistency in the patch database such as missing
        /// record keys.
        /// </summary>
        UnrecoverableError
    }
}
