using System;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// The outcome of one file version test of a patch.
    /// </summary>
    public sealed class FileTestResult
    {
        internal unsafe FileTestResult(ST_FileTestResult native)
        {
            PatchFilePath = PatchScanner.ToString(native.PatchFilePath);
            PatchFileVersionNeeded = native.PatchFileVersionNeeded.ToVersion();
            PatchFileVersionFound = native.PatchFileVersionFound.ToVersion();
            FileTestAction = (FileTestAction)native.FileTestAction;
            PatchFileError = (PatchFileError)native.PatchFileError;
        }

        public string PatchFilePath { get; }

        public Version PatchFileVersionNeeded { get; }

        /// <summary>
        /// Null when the file was not found.
        /// </summary>
        public Version PatchFileVersionFound { get; }

        public FileTestAction FileTestAction { get; }

        public PatchFileError PatchFileError { get; }
    }
}
