using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using MELRERO.Core;
using MELRERO.Deployment.Distribution.Properties;

namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// Provides file copying, renaming, and roll back operations for deployment.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly", Justification = "Not intended for serialization.")]
    internal sealed class DeploymentFileOperations
    {
        /// <summary>
        /// Keyed case-insensitively, matching Windows paths, so one directory listing is reused for
        /// every file checked in that folder.
        /// </summary>
        private readonly Dictionary<string, DistributionDirectoryContent> _cache = new(StringComparer.OrdinalIgnoreCase); // cache DistributionDirectoryContent objects
        private readonly List<DirectoryInfo> _createdDirectories = new();
        private readonly List<string> _fileCopyRollback = new();
        private readonly List<Tuple<string, string>> _fileRenameRollback = new();

        /// <summary>
        /// <see langword="true"/> if there are changes to roll back; otherwise, <see langword="false"/>.
        /// </summary>
        internal bool ChangesToRollback
        {
            // Any tracked copy, rename or created directory means there is something to undo.
            get { return _fileCopyRollback.Count + _createdDirectories.Count + _fileRenameRollback.Count > 0; }
        }

        /// <summary>
        /// Determines if the two files are likely to be identical based on the timestamp and exact size.
        /// </summary>
        /// <param name="sourceFile">The source file to compare.</param>
        /// <param name="destinationFile">The destination file to compare. This file may not exist.</param>
        /// <returns><see langword="true"/> if the two files are likely identical; otherwise, <see langword="false"/>.</returns>
        internal bool AreFilesEqual(string sourceFile, string destinationFile)
        {
            string? targetDirectory = Path.GetDirectoryName(destinationFile);
            if (string.IsNullOrEmpty(targetDirectory))
                throw new InvalidDataException(Resources.ResolvedNameNoDirectory);

            // The cache is keyed by the content's own DirectoryPath, while lookup uses the path
            // taken from the destination; if the two forms differ, TryGetValue misses and Add
            // throws on the duplicate key.
            if (!_cache.TryGetValue(targetDirectory, out DistributionDirectoryContent? directoryContent))
            {
                directoryContent = DistributionDirectoryContent.CreateDistributionDirectoryContents(targetDirectory, false);
                _cache.Add(directoryContent.DirectoryPath, directoryContent);
            }

            // Only Ok counts as equal, so a missing destination file or any other status triggers
            // a copy.
            return directoryContent.GetDistributionFileStatus(new FileInfo(sourceFile)) == DistributionFileStatus.Ok;
        }

        /// <summary>
        /// Clears the list of roll back operations.
        /// </summary>
        internal void CommitTrackedChanges()
        {
            // After commit the renamed .old files stay on disk and can no longer be restored by
            // UndoTrackedChanges.
            _fileRenameRollback.Clear();
            _fileCopyRollback.Clear();
            _createdDirectories.Clear();
        }

        /// <summary>
        /// Copies a file from a source to a destination, creating the target directory and renaming existing
        /// files if necessary.
        /// </summary>
        /// <param name="sourceFile">The source.</param>
        /// <param name="destinationFile">The destination.</param>
        /// <remarks>
        /// Safe file operations are tracked for roll back.
        /// </remarks>
        internal void CopyFileWithTracking(string sourceFile, string destinationFile)
        {
            var newFileInfo = new FileInfo(destinationFile);
            // The existing file is moved aside first so File.Copy, which does not overwrite,
            // succeeds and the old file can be restored.
            if (newFileInfo.Exists)
                RenameExistingFile(destinationFile);

            // Create the path if necessary
            if (newFileInfo.DirectoryName != null && !Directory.Exists(newFileInfo.DirectoryName))
                _createdDirectories.Add(CreateDirectory(newFileInfo.DirectoryName));

            // A failed copy is not tracked, but the earlier rename and directory creation already
            // are, so they are still rolled back.
            File.Copy(sourceFile, destinationFile);
            _fileCopyRollback.Add(destinationFile);
        }

        /// <summary>
        /// Deletes a file, removing the read-only bit if necessary.
        /// </summary>
        /// <param name="fileInfo">The file to delete.</param>
        internal static void DeleteFileIgnoreReadOnly(FileInfo fileInfo)
        {
            if (fileInfo.IsReadOnly)
            {
                // XOR clears the bit only because the IsReadOnly check above proves it is set.
                fileInfo.Attributes ^= FileAttributes.ReadOnly;
                File.SetAttributes(fileInfo.FullName, fileInfo.Attributes);
            }

            File.Delete(fileInfo.FullName);
        }

        /// <summary>
        /// Undoes tracked changes.
        /// </summary>
        /// <returns><see langword="true"/> if there were changes to roll back; otherwise, <see langword="false"/>.</returns>
        internal bool UndoTrackedChanges()
        {
            // Returns false without logging when nothing was tracked.
            if (!ChangesToRollback)
                return false;

            int renameRollbacks = 0;
            int copyRollbacks = 0;
            int directoryRollbacks = 0;

            // Copies are deleted before renames are reversed, because File.Move fails if the
            // destination still exists. Directories are removed last because Delete without
            // recursion fails on a non-empty folder.
            foreach (string rollback in _fileCopyRollback)
                SafeFileRollbackOperation(() => DeleteFileIgnoreReadOnly(new FileInfo(rollback)), ref copyRollbacks);

            foreach (Tuple<string, string> rollback in _fileRenameRollback)
                SafeFileRollbackOperation(() => File.Move(rollback.Item2, rollback.Item1), ref renameRollbacks);

            foreach (DirectoryInfo createdDirectory in _createdDirectories)
                SafeFileRollbackOperation(createdDirectory.Delete, ref directoryRollbacks);

            Trace.Out().Information("Rolled back '{0}' file copies, '{1}' file renames, and '{2}' created directories.", copyRollbacks, renameRollbacks, directoryRollbacks);
            return true;
        }

        private static DirectoryInfo CreateDirectory(string directoryPath)
        {
            // The folder is created with an explicit ACL rather than inheriting the parent's
            // permissions.
            DirectoryInfo newDirectory = Directory.CreateDirectory(directoryPath, CreateStandardDirectorySecurity());
            Trace.Out().Verbose("Created remote directory '{0}'.", newDirectory.FullName);
            return newDirectory;
        }

        private static DirectorySecurity CreateStandardDirectorySecurity()
        {
            var security = new DirectorySecurity();

            // SYSTEM and Administrators get full control inherited by subfolders and files. No
            // other account is granted access.
            var systemFullControl = new FileSystemAccessRule(
                new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null),
                FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow);
            security.AddAccessRule(systemFullControl);

            var administratorsIdentity = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
            var administratorsFullControl = new FileSystemAccessRule(
                administratorsIdentity,
                FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow);
            security.AddAccessRule(administratorsFullControl);

            // Administrators also become owner and primary group, so ownership does not follow the
            // deploying account.
            security.SetOwner(administratorsIdentity);
            security.SetGroup(administratorsIdentity);

            return security;
        }

        private void RenameExistingFile(string destinationFile)
        {
            // For example, app.exe is moved aside to app.exe.old; only one backup is kept per
            // file.
            string oldFile = destinationFile + ".old";

            // Delete any existing file.
            var old = new FileInfo(oldFile);
            // A stale .old from an earlier run is deleted so File.Move can succeed, since Move
            // does not overwrite.
            if (old.Exists)
            {
                try
                {
                    DeleteFileIgnoreReadOnly(old);
                }
                catch (Exception deleteOldException)
                {
                    // Critical exceptions propagate unchanged; all others are wrapped with the
                    // .old path for the caller.
                    if (deleteOldException.IsCritical())
                        throw;

                    throw new DeploymentException(string.Format(CultureInfo.CurrentCulture, Resources.CopyFilesUnableToRenameOld_1, oldFile), deleteOldException);
                }
            }

            try
            {
                File.Move(destinationFile, oldFile);
            }
            catch (Exception moveFileException)
            {
                if (moveFileException.IsCritical())
                    throw;

                throw new DeploymentException(string.Format(CultureInfo.CurrentCulture, Resources.CopyFilesUnableToRenameOld_1, oldFile), moveFileException);
            }

            // Stored as (original, backup) so rollback moves Item2 back to Item1 and the pair is
            // reversed only in the undo step.
            _fileRenameRollback.Add(new Tuple<string, string>(destinationFile, oldFile));
        }

        /// <summary>
        /// Only IO and access errors are logged and skipped, so one failure does not stop the rest
        /// of the rollback. Other exceptions propagate, and the counter counts only successes.
        /// </summary>
        private static void SafeFileRollbackOperation(Action action, ref int counter)
        {
            try
            {
                action();
                counter++;
            }
            catch (IOException ex)
            {
                Trace.Out().Warning("Error during rollback operation: {0}", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                Trace.Out().Warning("Error during rollback operation: {0}", ex);
            }
        }
    }
}
