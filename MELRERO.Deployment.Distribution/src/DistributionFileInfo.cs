using System.IO;

namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// Represents information about a file in a <see cref="DistributionDirectoryInfo"/>.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to refactor.")]
    public sealed class DistributionFileInfo
    {
        /// <summary>
        /// Captured at construction, so later changes to the file on disk do not alter the status
        /// reported here.
        /// </summary>
        private readonly DistributionFileStatus _fileStatus;
        private readonly string _name;
        private readonly string _sourceDirectory;

        internal DistributionFileInfo(FileInfo fileInfo, DistributionFileStatus fileStatus)
        {
            _fileStatus = fileStatus;

            // The filenames are cached locally as a workaround for what appears to be a bug when looking up filenames
            // that contain non-ASCII characters.
            _name = fileInfo.Name;
            // DirectoryName is null for a root path, so SourceDirectory can be null; Name is never
            // null for a FileInfo.
            _sourceDirectory = fileInfo.DirectoryName;
        }

        /// <summary>
        /// Gets the status of the file.
        /// </summary>
        public DistributionFileStatus DistributionFileStatus => _fileStatus;

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// Gets the directory containing the source file.
        /// </summary>
        public string SourceDirectory => _sourceDirectory;
    }
}
