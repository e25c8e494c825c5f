using System;
using System.Collections.Generic;
using MELRERO.Core;

namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// Resolves target file paths on a target machine and copies files to it.
    /// </summary>
    public static class MachineDeployment
    {
        /// <summary>
        /// Resolves a target file to a path on the target machine.
        /// </summary>
        /// <param name="connection">The open connection to the target machine.</param>
        /// <param name="targetFile">The target file.</param>
        /// <param name="accessType"><see cref="PathAccessType.Local"/> for the path as the target machine sees it; any other value for the
        /// path by which this machine reaches the file.</param>
        /// <returns>The resolved path.</returns>
        public static string ResolveTargetFile(TargetMachineConnection connection, TargetFile targetFile, PathAccessType accessType = PathAccessType.Local)
        {
            Argument.NotNull(connection, nameof(connection));
            Argument.NotNull(targetFile, nameof(targetFile));

            return accessType == PathAccessType.Local || connection.TargetMachine.IsLocal
                ? targetFile.PathFromRoot
                : connection.TargetMachine.GetRemotePath(targetFile.PathFromRoot);
        }

        /// <summary>
        /// Copies files to the target machine. Files that are already there with the same size and time stamp are skipped
        /// unless they must always be copied; a non-critical file that fails to copy is skipped. If a critical file fails,
        /// every change made so far is rolled back.
        /// </summary>
        /// <param name="connection">The open connection to the target machine.</param>
        /// <param name="context">The deployment context.</param>
        /// <param name="filesToCopy">The files to copy.</param>
        public static void CopyFiles(TargetMachineConnection connection, DeploymentContext context, IEnumerable<FileToCopy> filesToCopy)
        {
            Argument.NotNull(connection, nameof(connection));
            Argument.NotNull(context, nameof(context));
            Argument.NotNull(filesToCopy, nameof(filesToCopy));

            var operations = new DeploymentFileOperations();
            try
            {
                foreach (FileToCopy file in filesToCopy)
                {
                    string destination = ResolveTargetFile(connection, file.Destination, PathAccessType.Remote);
                    if (!file.AlwaysCopyFile && operations.AreFilesEqual(file.Source, destination))
                        continue;

                    try
                    {
                        operations.CopyFileWithTracking(file.Source, destination);
                    }
                    catch (Exception e) when (!file.Critical && !e.IsCritical())
                    {
                        Trace.Out().Warning("Non-critical file '{0}' not copied: {1}", file.Source, e.Message);
                    }
                }

                operations.CommitTrackedChanges();
            }
            catch
            {
                operations.UndoTrackedChanges();
                throw;
            }
        }
    }
}
