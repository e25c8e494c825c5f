/*
 * Builds the native parameter block for scanner initialization from a managed ScanInitParameters,
 * converting every string, string array and license through the shared GCHandleHolder. Create
 * first prepares the optional license, then the trace settings, and then fills every field of the
 * struct in one initializer.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// The sequential layout, Pack and field order must match the native definition, because native
    /// code reads the fields by position.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8
    )]
    internal unsafe struct ST_ScanInitParams2
    {
        internal char* STPatchCatalogPath;
        internal char* LicensingPassword;
        internal char* LicenseFilePath;
        internal NativeTraceParameters TraceLogParameters;
        internal NativeStringArray CustomScanSpecificationPaths;
        internal short CustomScanBuildWarningsAsErrors;
        internal short LowerPriorityClass;
        internal ST_License* License;

        internal static ST_ScanInitParams2 Create(GCHandleHolder handles, ScanInitParameters managedInitParameters)
        {
            ST_License* license;
            // A missing license becomes a null pointer. Otherwise the converted ST_License is
            // handed to the holder, and the pointer it returns is stored in License.
            if (managedInitParameters.License == null)
            {
                license = null;
            }
            else
            {
                ST_License nativeLicense = ST_License.Create(handles, managedInitParameters.License);
                license = (ST_License*)handles.Alloc(nativeLicense);
            }

            // When tracing is enabled, this selects the Error, Information and Verbose levels with
            // date-time stamps. When it is disabled, it gives Off with no options. The log path is
            // passed either way.
            var logParams = NativeTraceParameters.Create(handles, managedInitParameters.TraceEnabled
                ? SourceLevels.Error | SourceLevels.Information | SourceLevels.Verbose
                : SourceLevels.Off, managedInitParameters.TraceLogPath, (UInt32)(managedInitParameters.TraceEnabled
                    ? TraceOptions.DateTime
                    : TraceOptions.None), 5242880);

            return new ST_ScanInitParams2
            {
                STPatchCatalogPath = handles.Alloc(managedInitParameters.STPatchCatalogPath),
                LicensingPassword = handles.Alloc(managedInitParameters.LicensingPassword),
                LicenseFilePath = handles.Alloc(managedInitParameters.LicenseFilePath),
                TraceLogParameters = logParams,
                CustomScanSpecificationPaths =
                    NativeStringArray.Create(handles, managedInitParameters.CustomScanSpecificationPaths),
                CustomScanBuildWarningsAsErrors = managedInitParameters.CustomScanBuildWarningsAsErrors ? (short)1 : (short)0,
                LowerPriorityClass = managedInitParameters.LowerPriorityClass ? (short)1 : (short)0,
                License = license
            };
        }
    };
}
