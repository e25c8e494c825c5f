namespace MELRERO.Engines.Catalog
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using MELRERO.Core;
    using MELRERO.Core.Win32;
    using MELRERO.Engines.Catalog.Properties;

    /// <summary>
    /// A static class for calculating delta downloads.
    /// </summary>
    public static class DeltaFile
    {
        /// <summary>
        /// Returns instructions for downloading missing pieces of an update.
        /// </summary>
        /// <param name="coreFileKey">The SHA1 key of the base update being updated</param>
        /// <param name="protectManifestPath">The path to the prot file of the base update</param>
        /// <param name="targetFilePath">The path to the bits of the update</param>
        /// <returns>The download without referencing the files already downloaded</returns>
        public static DeltaDownload SelectedDeltaDownloadUris(string coreFileKey, string protectManifestPath, string targetFilePath)
        {
            // The native call hands back an unmanaged buffer of strings, a count and a
            // designation; the buffer is owned here once the call returns.
            uint status = NativeMethods.STSelectedDeltaDownloadUris(
                coreFileKey,
                protectManifestPath,
                targetFilePath,
                out SafeHGlobalHandle buffer,
                out UIntPtr count,
                out DeltaResult downloadDesignation);
            // Any nonzero status is treated as a Win32 error code and surfaces as a Win32Exception
            // before the buffer or designation is read.
            if (status != 0u)
            {
                throw new Win32Exception((int)status);
            }

            // Disposing the handle frees the native buffer on every path, including the default
            // case that throws.
            using (buffer)
            {
                // The mapping of designations to isUpToDate is not one-to-one with the names:
                // NoUpdateFromDelta yields isUpToDate true with the returned URIs, while
                // VersionUpToDate yields false with no URIs.
                switch (downloadDesignation)
                {
                    case DeltaResult.NoUpdateFromDelta:
                        return new DeltaDownload(
                            fullVersionUpdate: true,
                            deltaDownloadUris: buffer.ToStringArrayUnicode((int)(uint)count).Select(uri => new Uri(uri)).ToArray());
                    case DeltaResult.VersionUpToDate:
                        return new DeltaDownload(
                            fullVersionUpdate: false,
                            deltaDownloadUris: Array.Empty<Uri>());
                    case DeltaResult.DeltaPresent:
                        return new DeltaDownload(
                            fullVersionUpdate: false,
                            deltaDownloadUris: buffer.ToStringArrayUnicode((int)(uint)count).Select(uri => new Uri(uri)).ToArray());
                    // Any other designation, including Error, is rejected as unexpected data
                    // rather than returned to the caller.
                    default:
                        throw new InvalidDataException(Resources.InvalidDeltaResult);
                }
            }
        }

        /// <summary>
        /// Gets download instructions and rebuilds a manifest from the <paramref name="manifestPath"/>
        /// and <paramref name="targetFilePath"/> and calculates any missing deltas into
        /// <paramref name="workingDirectoryPath"/>. The manifest file will be replaced by a new manifest
        /// that is more reliable and compact.
        /// </summary>
        /// <param name="coreFileKey">The SHA1 key of the base update for deltas to update to.</param>
        /// <param name="manifestPath">The path to the prot manifest of the base update.</param>
        /// <param name="targetFilePath">The path to the bits of the target update.</param>
        /// <param name="workingDirectoryPath">The path to put missing deltas (which should be downloaded).</param>
        /// <returns>
        /// A status about the operation.
        /// Deltas or base-versions can be downloaded based on the return type.
        /// </returns>
        public static DeltaResult SyncToLatestFileVersion(string coreFileKey, string manifestPath, string targetFilePath, string workingDirectoryPath)
        {
            // The core file key and working directory are passed through unchecked; only the two
            // paths must be non-empty.
            Argument.NotNullOrEmpty(manifestPath, nameof(manifestPath));
            Argument.NotNullOrEmpty(targetFilePath, nameof(targetFilePath));

            uint status = NativeMethods.STDeltaFileSyncToLatestVersion(
                coreFileKey,
                manifestPath,
                targetFilePath,
                workingDirectoryPath,
                out DeltaResult deltas);
            if (status != 0u)
            {
                throw new Win32Exception((int)status);
            }

            // Only Error, NoUpdateFromDelta and VersionUpToDate are accepted here, so DeltaPresent
            // from the native side is treated as invalid data; callers must decide what to
            // download from these three values alone.
            if (deltas != DeltaResult.Error &&
                deltas != DeltaResult.NoUpdateFromDelta &&
                deltas != DeltaResult.VersionUpToDate)
            {
                throw new InvalidDataException(Resources.InvalidDeltaResult);
            }

            return deltas;
        }
    }
}
