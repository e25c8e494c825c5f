/*
 * Declares the entry points of the native Calvavex library through platform invoke. Every string
 * crosses as UTF-16 because of CharSet.Unicode. Each call except ReleasePackager fills a
 * caller-supplied StringBuilder and returns an int. Arrays are passed with a separate count, since
 * the native side receives only a pointer. InitCachedDownloadInformation writes a packager handle
 * through its ref parameter, and that handle is then passed by value to
 * GetCachedDownloadInformation and ReleasePackager.
 */
using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Dalrotia.SoftwareUpdater.CalvavexNetWrapper.Native
{
    /// <summary>
    /// The native Calvavex engine. Each call writes its XML answer into the caller's buffer of the
    /// given size (in characters).
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// The runtime resolves this name through its native library search and loads it on the
        /// first call to any import, so a missing DLL surfaces at that call rather than at startup.
        /// </summary>
        private const string CalvavexDll = "Calvavex.dll";

        /// <summary>
        /// The native code sees the StringBuilder only as a raw buffer, so resultSize must not
        /// exceed the builder's Capacity. Each severity count must match its array's length. The
        /// bool is marshalled as a four-byte Win32 BOOL by default.
        /// </summary>
        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int StartPatchScanner(string catalogPath, string licensingPassword, StringBuilder result, int resultSize,
            bool traceEnabled, string traceLogPath, SeverityLevelEnum[] securityPatchesSeverity, int securityPatchesSeverityCount,
            SeverityLevelEnum[] nonSecurityPatchesSeverity, int nonSecurityPatchesSeverityCount);

        /// <summary>
        /// The trace level enum crosses as its underlying integer value.
        /// </summary>
        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int ReadManifestFiles(string manifestFilename, StringBuilder result, int resultSize, string downloadDirectory,
            PatchTraceLevelEnum traceLevel, string traceFilePath);

        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int CheckComponentSignature(string componentId, string pathToLocalFile, string manifestFilename,
            StringBuilder result, int resultSize, string downloadDirectory, PatchTraceLevelEnum traceLevel, string traceFilePath);

        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int GetComponentSyncInfo(string componentId, string pathToLocalFile, string manifestFilename,
            StringBuilder result, int resultSize, string downloadDirectory, PatchTraceLevelEnum traceLevel, string traceFilePath);

        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int SynchronizeComponent(string componentId, string pathToLocalFile, string manifestFilename,
            StringBuilder result, int resultSize, string downloadDirectory, PatchTraceLevelEnum traceLevel, string traceFilePath);

        /// <summary>
        /// Unlike the manifest calls, traceLevel here is a plain int, and modifiedSince is passed
        /// as a string rather than a date type.
        /// </summary>
        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int ReadMetadata(StringBuilder result, int resultSize, bool showBulletins, bool showPatches, bool showProducts,
            string catalogPath, string licensingPassword, int traceLevel, string traceLogPath, string modifiedSince);

        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int GetPatchDetails(StringBuilder result, int resultSize, string catalogPath, string licensingPassword,
            string patchId, int traceLevel, string traceLogPath);

        /// <summary>
        /// patchIds is marshalled as an array of UTF-16 string pointers, so patchCount must equal
        /// patchIds.Length.
        /// </summary>
        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int GetPatchDetailsEx(StringBuilder result, int resultSize, string catalogPath, string licensingPassword,
            string[] patchIds, int patchCount, int traceLevel, string traceLogPath);

        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int GetCatalogReleaseDetails(StringBuilder result, int resultSize, string catalogPath, string licensingPassword,
            int traceLevel, string traceLogPath);

        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int GetCalvavexIdentifier(StringBuilder result, int resultSize, string[] productIds, int productCount,
            string catalogPath, string licensingPassword, int traceLevel, string traceLogPath);

        /// <summary>
        /// Single-patch form: one patch id and one language id, with no count parameter.
        /// </summary>
        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int ExecutePackager(StringBuilder result, int resultSize, string patchId, string languageId, string catalogPath,
            string onlineTrackingServiceUri, string packagezipFilename, string eventHandler, PatchTraceLevelEnum traceLevel,
            string traceFilePath, string deployTraceFilePath);

        /// <summary>
        /// Unlike GetDownloadInformationEx, this takes patchIds and regions as single strings
        /// alongside patchCount, so the caller packs several values into each string.
        /// </summary>
        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int ExecutePackagerEx(StringBuilder result, int resultSize, int patchCount, string patchIds, string regions,
            string catalogPath, string onlineTrackingServiceUri, string packagezipFilename, string eventHandler, PatchTraceLevelEnum traceLevel,
            string traceFilePath, string deployTraceFilePath);

        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int IsPatchSignatureValid(StringBuilder result, int resultSize, string patchId, string languageId,
            string installerFilePath, string catalogPath, PatchTraceLevelEnum traceLevel, string traceFilePath);

        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int GetDownloadInformation(StringBuilder result, int resultSize, string patchId, string region,
            string catalogPath, PatchTraceLevelEnum traceLevel, string traceFilePath);

        /// <summary>
        /// Both patchIds and regions are read using patchCount, so each array needs at least that
        /// many elements.
        /// </summary>
        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int GetDownloadInformationEx(StringBuilder result, int resultSize, int patchCount, string[] patchIds,
            int[] regions, string catalogPath, PatchTraceLevelEnum traceLevel, string traceFilePath);

        /// <summary>
        /// The native side writes a handle into packager, and the caller must keep it for the later
        /// cached lookups.
        /// </summary>
        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int InitCachedDownloadInformation(StringBuilder result, int resultSize, int patchCount, string patchIds,
            string regions, string catalogPath, PatchTraceLevelEnum traceLevel, string traceFilePath, ref IntPtr packager);

        /// <summary>
        /// The packager handle is passed by value, so this call cannot replace the caller's handle.
        /// </summary>
        [DllImport(CalvavexDll, CharSet = CharSet.Unicode)]
        internal static extern int GetCachedDownloadInformation(StringBuilder result, int resultSize, string patchId,
            PatchTraceLevelEnum traceLevel, string traceFilePath, IntPtr packager);

        /// <summary>
        /// No CharSet is given because no strings cross this call.
        /// </summary>
        [DllImport(CalvavexDll)]
        internal static extern int ReleasePackager(IntPtr packager);
    }
}
