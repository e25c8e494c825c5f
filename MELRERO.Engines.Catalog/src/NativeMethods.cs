/*
 * Declares the native engine library's cabinet-extraction and delta-download entry points, and
 * wraps two lookups. One is the free space of a volume, read through DriveInfo rather than a
 * native call. The other is a file's version, read through Windows Installer: the first call uses
 * 64-character buffers, and a single retry uses larger ones when the buffers are reported too
 * small. The space query reports failure as false, while the version reader throws.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using MELRERO.Core.Win32;

namespace MELRERO.Engines.Catalog
{
    internal static class NativeMethods
    {
        private const int ERROR_SUCCESS = 0;
        /// <summary>
        /// The Win32 code for a buffer that is too small; it triggers the one retry in
        /// GetWindowsInstallerFileVersion.
        /// </summary>
        private const int ERROR_MORE_DATA = 234;

        // STLib: cabinet extraction and delta downloads of the native engine library.
        [DllImport("STLib.dll", EntryPoint = "STCabExtract", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern uint STCabExtract(string cabinetPath, string fileToExtract, string targetDirectory);

        [DllImport("STLib.dll", EntryPoint = "STSelectedDeltaDownloadUris", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern uint STSelectedDeltaDownloadUris(string coreFileKey, string protectManifestPath, string targetFilePath, out SafeHGlobalHandle uris, out UIntPtr count, out DeltaResult downloadDesignation);

        [DllImport("STLib.dll", EntryPoint = "STDeltaFileSyncToLatestVersion", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern uint STDeltaFileSyncToLatestVersion(string coreFileKey, string manifestPath, string targetFilePath, string workingDirectoryPath, out DeltaResult result);

        [DllImport("msi.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern int MsiGetFileVersionW(string filePath, StringBuilder version, ref int versionLength, StringBuilder language, ref int languageLength);

        /// <summary>
        /// Gets the space of the volume that holds <paramref name="directoryName"/>, in bytes.
        /// </summary>
        internal static bool GetDiskFreeSpaceEx(string directoryName, out long freeBytesAvailable, out long totalNumberOfBytes, out long totalNumberOfFreeBytes)
        {
            try
            {
                var drive = new DriveInfo(directoryName);
                freeBytesAvailable = drive.AvailableFreeSpace;
                totalNumberOfBytes = drive.TotalSize;
                totalNumberOfFreeBytes = drive.TotalFreeSpace;
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is ArgumentException || ex is UnauthorizedAccessException)
            {
                // All three out values must be assigned on every path, so failure also zeroes
                // them.
                freeBytesAvailable = totalNumberOfBytes = totalNumberOfFreeBytes = 0;
                return false;
            }
        }

        /// <summary>
        /// Reads the product version of a Windows Installer package or a versioned file.
        /// </summary>
        internal static Version GetWindowsInstallerFileVersion(string filePath)
        {
            int versionLength = 64, languageLength = 64;
            var version = new StringBuilder(versionLength);
            var language = new StringBuilder(languageLength);
            // On ERROR_MORE_DATA, the two length arguments come back holding the sizes needed.
            int rc = MsiGetFileVersionW(filePath, version, ref versionLength, language, ref languageLength);
            if (rc == ERROR_MORE_DATA)
            {
                // Windows Installer counts lengths without the terminating null, so one is added:
                // a reported 70 gives a 71-character buffer.
                version = new StringBuilder(++versionLength);
                language = new StringBuilder(++languageLength);
                rc = MsiGetFileVersionW(filePath, version, ref versionLength, language, ref languageLength);
            }

            // A failed retry also ends here and surfaces its own error code.
            if (rc != ERROR_SUCCESS)
                throw new System.ComponentModel.Win32Exception(rc);
            // Version.Parse throws on text that is not two to four dot-separated numbers.
            return Version.Parse(version.ToString());
        }
    }
}
