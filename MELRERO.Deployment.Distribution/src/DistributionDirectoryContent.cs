using System;
using System.Collections.Generic;
using System.IO;
using MELRERO.Core;

namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// A listing of the files of one distribution directory, by name, for comparing them with source files.
    /// </summary>
    internal sealed class DistributionDirectoryContent
    {
        private readonly string _directoryPath;
        private readonly Dictionary<string, FileInfo> _files = new Dictionary<string, FileInfo>(StringComparer.OrdinalIgnoreCase);

        private DistributionDirectoryContent(string directoryPath)
        {
            _directoryPath = directoryPath;
        }

        /// <summary>
        /// Gets the path of the directory.
        /// </summary>
        internal string DirectoryPath => _directoryPath;

        /// <summary>
        /// Lists the files of a directory; a directory that does not exist has no files.
        /// </summary>
        /// <param name="directoryPath">The directory.</param>
        /// <param name="recursive"><see langword="true"/> to list the files of the subdirectories too, by their path relative to <paramref name="directoryPath"/>.</param>
        internal static DistributionDirectoryContent CreateDistributionDirectoryContents(string directoryPath, bool recursive)
        {
            Argument.NotNullOrEmpty(directoryPath, nameof(directoryPath));

            var content = new DistributionDirectoryContent(directoryPath);
            var directory = new DirectoryInfo(directoryPath);
            if (directory.Exists)
            {
                foreach (FileInfo file in directory.GetFiles("*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                    content._files[file.FullName.Substring(directory.FullName.Length).TrimStart(Path.DirectorySeparatorChar)] = file;
            }

            return content;
        }

        /// <summary>
        /// Compares the directory's file of the same name with a source file, by size and last write time.
        /// </summary>
        /// <param name="sourceFile">The source file.</param>
        internal DistributionFileStatus GetDistributionFileStatus(FileInfo sourceFile)
        {
            Argument.NotNull(sourceFile, nameof(sourceFile));

            if (!_files.TryGetValue(sourceFile.Name, out FileInfo file))
                return DistributionFileStatus.Missing;

            return file.Length == sourceFile.Length && file.LastWriteTimeUtc == sourceFile.LastWriteTimeUtc
                ? DistributionFileStatus.Ok
                : DistributionFileStatus.Changed;
        }
    }
}
